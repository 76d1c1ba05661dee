/*
 * Keeps four static lists of pending Subversion changes (files to add, images to add, files to
 * remove, folders to add) and also provides general helpers for HTML color strings, relative and
 * absolute paths, recursive folder copies, template-name comments and registry values. Callers
 * record changes through svnAddFile, svnDelFile, svnRenFile and svnAddImg, which cancel opposite
 * pending entries for the same path. svnProceed later swaps files in unversioned folders for those
 * folders, starts the Subversion client's add and remove commands (or only deletes files when
 * Subversion is off), then empties every list. The lists are shared static state that each of
 * these methods changes directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using System.Drawing;

namespace Squirrel {

  /// <summary>
  /// This class provides some general global functions.
  /// </summary>
  public class Utils {

    /// <summary>
    /// A path already pending or listed in its folder's .svn entries file is not queued again;
    /// either way a pending removal of the same path is cancelled, so deleting and then re-adding a
    /// path leaves it in neither list.
    /// </summary>
    public static void svnAddFile(string aPath) {
      if (!svnIsFileInSVN(aPath)) {
        m_svnFilesToAdd.Add(aPath);
        // The clean-up pass removes the path from both lists if it is also queued for removal.
        svnCleanUpFilesArrays();
      }
      if (m_svnFilesToDel.Contains(aPath)) {
        m_svnFilesToDel.Remove(aPath);
      } 
    }

    /// <summary>
    /// Queues the path for removal once and drops any pending add of it, so a path added and then
    /// deleted before svnProceed ends up in the removal list only.
    /// </summary>
    public static void svnDelFile(string aPath) {
      if (!m_svnFilesToDel.Contains(aPath)) {
        m_svnFilesToDel.Add(aPath);
      }
      if (m_svnFilesToAdd.Contains(aPath)) {
        m_svnFilesToAdd.Remove(aPath);
      }
      svnCleanUpFilesArrays();
    }

    /// <summary>
    /// Images go to their own list, which the removal list and the clean-up pass never touch.
    /// </summary>
    public static void svnAddImg(string aPath) {
      if (!svnIsFileInSVN(aPath)) {
        m_svnImgsToAdd.Add(aPath);
      }
    }

    /// <summary>
    /// Keeps only the pending images that also appear in the given list; an empty list leaves the
    /// pending images untouched.
    /// </summary>
    public static void syncImages(ArrayList imgPresentArray)
    {
      if (imgPresentArray.Count == 0)
      {
        return;
      }
      else
      {
        for(int i=0; i<m_svnImgsToAdd.Count; i++)
        {
          if (!imgPresentArray.Contains(m_svnImgsToAdd[i]))
          {
            m_svnImgsToAdd.RemoveAt(i);
             // Stepping back makes the element that shifted into slot i get checked on the next
             // pass.
             i--;
          }
         }
      }
    }

    /// <summary>
    /// Each folder is queued at most once.
    /// </summary>
    public static void svnAddFolder(string aPath) {
      if (!m_svnFoldersToAdd.Contains(aPath)) {
        m_svnFoldersToAdd.Add(aPath);
      }
    }

    /// <summary>
    /// A rename is an add of the new path followed by a removal of the old one.
    /// </summary>
    public static void svnRenFile(string aPathOld, string aPathNew) {
      svnAddFile(aPathNew);
      svnDelFile(aPathOld);
    }


    /// <summary>
    /// Folders are not counted, because svnProceed derives them from the pending files.
    /// </summary>
    private static int getTotalFilesCount() {
      return m_svnFilesToAdd.Count + m_svnImgsToAdd.Count + m_svnFilesToDel.Count;
    }

    /// <summary>
    /// True when any file or image is pending; queued folders alone do not make it true.
    /// </summary>
    public static bool svnNeedUpdate() {
      int cnt = getTotalFilesCount();
      return (cnt > 0) || (m_svnFilesToDel.Count > 0);
    }

    /// <summary>
    /// Does nothing when no file or image is pending; svn chooses between running the Subversion
    /// client and plain deletion.
    /// </summary>
    public static void svnProceed(bool svn) {
      int cnt = getTotalFilesCount();
      if (cnt > 0) {
        // This must run before the add list is built, because it moves files in unversioned
        // folders out of the file list and into the folder list.
        svnMakeFoldersArrays();
        if (svn) {
          string svnPath = @"C:\Program Files\TortoiseSVN\bin\TortoiseProc.exe";
          if (!File.Exists(svnPath)) {
            // if TortoiseSVN installed not in Program Files folder
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"software\classes\svn\shell\open\command");
            if (key != null) {
              // Uses the key's default value and keeps the text up to and including the first
              // ".exe" as the program path.
              string keyValue = (string)key.GetValue(null);
              int n = keyValue.IndexOf(".exe");
              if (n > 0) {
                svnPath = keyValue.Substring(0, n + 4);
              }
              key.Close();
            }
          }
          // Returning here leaves all lists intact, so the pending changes are still there for a
          // later call.
          if (!File.Exists(svnPath)) {
            MessageBox.Show("Can't find TortuseSVN installed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
          // Builds one "*"-separated path list: folders, then files, then images, with a separator
          // only between non-empty groups, e.g. folder C:\w\new and file C:\w\a.xml give
          // "C:\w\new*C:\w\a.xml".
          String filesToAdd = "";
          if (m_svnFoldersToAdd.Count > 0) {
            filesToAdd += svnMakePathString(m_svnFoldersToAdd, "*");
          }
          if (m_svnFilesToAdd.Count > 0) {
            if (filesToAdd.Length > 0) {
              filesToAdd += "*";
            }
            filesToAdd += svnMakePathString(m_svnFilesToAdd, "*");
          }
          if (m_svnImgsToAdd.Count > 0) {
            if (filesToAdd.Length > 0) {
              filesToAdd += "*";
            }
            filesToAdd += svnMakePathString(m_svnImgsToAdd, "*");
          }
          if (filesToAdd.Length > 0) {
            String pars = "/command:add /path:\"" + filesToAdd + "\" /quiet:1 /closeonend:1 /logmsg:\"Squirrel: Add file(s).\" /notempfile";
            ProcessStartInfo psi = new ProcessStartInfo(svnPath, pars);
            psi.UseShellExecute = false;
            Process p = Process.Start(psi);
            // The message loop is pumped while waiting so the window keeps repainting, and the
            // remove command only starts after the add process has exited.
            while (!p.HasExited) {
              Application.DoEvents();
            }
            p.Dispose();
          }
          if (m_svnFilesToDel.Count > 0) {
            String pars = "/command:remove /path:\"" + svnMakePathString(m_svnFilesToDel, "*") + "\" /quiet:1 /closeonend:1 /logmsg:\"DocumentEditor: Delete file(s).\" /notempfile";
            ProcessStartInfo psi = new ProcessStartInfo(svnPath, pars);
            psi.UseShellExecute = false;
            Process p = Process.Start(psi);
            while (!p.HasExited) {
              Application.DoEvents();
            }
            p.Dispose();
          }
        } else {
          // Without Subversion, pending additions need no action; only the files queued for
          // removal are deleted from disk.
          foreach (string s in m_svnFilesToDel) {
            File.Delete(s);
          }
        }
        // All four lists are cleared in both modes.
        m_svnFilesToAdd.Clear();
        m_svnImgsToAdd.Clear();
        m_svnFilesToDel.Clear();
        m_svnFoldersToAdd.Clear();
      }
    }

    /// <summary>
    /// Joins the entries with the delimiter and adds none after the last one, e.g. [a, b, c] with
    /// "*" gives "a*b*c"; an empty list gives "".
    /// </summary>
    static private string svnMakePathString(ArrayList arrFiles, string aDelimiter) {
      string s = "";
      int count = arrFiles.Count;
      for (int i = 0; i < count; i++) {
        s += arrFiles[i].ToString();
        if (i < count - 1) {
          s += aDelimiter;
        }
      }
      return s;
    }

    /// <summary>
    /// Removes every path found in both the add and the removal lists from both; it walks the
    /// shorter list and searches the longer one.
    /// </summary>
    static private void svnCleanUpFilesArrays() {
      ArrayList smallFilesArray;
      ArrayList bigFilesArray;
      if (m_svnFilesToAdd.Count < m_svnFilesToDel.Count) {
        smallFilesArray = m_svnFilesToAdd;
        bigFilesArray = m_svnFilesToDel;
      } else {
        smallFilesArray = m_svnFilesToDel;
        bigFilesArray = m_svnFilesToAdd;
      }

      int count = smallFilesArray.Count;
      for (int i = 0; i < count; i++) {
        string path = smallFilesArray[i].ToString();
        int index = bigFilesArray.IndexOf(path);
        if (index != -1) {
          // After one occurrence is removed from each list, count and i are reduced so the element
          // shifted into slot i is checked next.
          smallFilesArray.RemoveAt(i);
          bigFilesArray.RemoveAt(index);
          count--;
          i--;
        }
      }
    }

    /// <summary>
    /// For each pending file whose direct parent folder is neither queued nor holds a .svn or _svn
    /// folder, queues that folder and drops every pending file under it. E.g. C:\w\new\a.xml and
    /// C:\w\new\b.xml in an unversioned C:\w\new: the first pass queues C:\w\new, removes both
    /// files and the loop ends with cnt 0.
    /// </summary>
    static private void svnMakeFoldersArrays() {
      int cnt = m_svnFilesToAdd.Count;
      for (int i = 0; i < cnt; i++) {
        string path = m_svnFilesToAdd[i].ToString();
        string dir = Path.GetDirectoryName(path);
        if (!svnIsDirInSVN(dir)) {
          svnAddFolder(dir);
          // remove all files from dir
          cnt = svnRemoveFiles(dir);
          // The list shrank, so slot i is checked again with the element now there.
          i--;
        }
      }
    }

    static private int svnRemoveFiles(string dir) {
      int cnt = m_svnFilesToAdd.Count;
      for (int i = 0; i < cnt; i++) {
        string path = m_svnFilesToAdd[i].ToString();
        // Matching on the folder plus a backslash keeps C:\w\new2\x.xml from being taken for a
        // file under C:\w\new.
        if (path.StartsWith(dir + "\\")) {
          m_svnFilesToAdd.RemoveAt(i);
          i--;
          cnt--;
        }
      }
      // The new list length is returned so the caller's loop bound stays in step.
      return cnt;
    }

    /// <summary>
    /// A folder counts as versioned if it is already queued or contains a .svn or _svn subfolder.
    /// </summary>
    static private bool svnIsDirInSVN(string path) {
      bool bDirInSVN = m_svnFoldersToAdd.Contains(path);
      if (!bDirInSVN) {
        bDirInSVN = Directory.Exists(path + "\\.svn");
      }
      if (!bDirInSVN) {
        bDirInSVN = Directory.Exists(path + "\\_svn");
      }
      return bDirInSVN;
    }

    /// <summary>
    /// A file counts as versioned if it is already pending as a file or image, or if its name
    /// appears as a whole line in its folder's .svn\entries file; _svn folders are not searched
    /// here.
    /// </summary>
    static private bool svnIsFileInSVN(string path) {
      string dir = Path.GetDirectoryName(path);
      string f = Path.GetFileName(path);
      bool bFileInSVN = m_svnFilesToAdd.Contains(path) || m_svnImgsToAdd.Contains(path);
      if (!bFileInSVN && Directory.Exists(dir + "\\.svn")) {
        string entriesFile = dir + "\\.svn\\entries";
        if (File.Exists(entriesFile)) {
          using (StreamReader sr = new StreamReader(entriesFile)) {
            string entry = sr.ReadLine();
            while (entry != null) {
              // Matches the bare file name against a whole line, case-sensitively.
              if (entry == f) {
                bFileInSVN = true;
                break;
              }
              entry = sr.ReadLine();
            }
          }
        }
      }
      return bFileInSVN;
    }

    /// <summary>
    /// Convert color object to color string in HTML color format #RRGGBB
    /// </summary>
    /// <param name="cl">Color object</param>
    /// <returns>Color in HTML format (#RRGGBB)</returns>
    static public string colorToHtml(Color cl) {
      // Each channel is written in base 16 and padded to two digits, e.g. R=255, G=8, B=0 gives
      // "#ff0800"; the alpha channel is dropped.
      string sr = Convert.ToString(cl.R, 16);
      if (sr.Length == 1) {
        sr = "0" + sr;
      }
      string sg = Convert.ToString(cl.G, 16);
      if (sg.Length == 1) {
        sg = "0" + sg;
      }
      string sb = Convert.ToString(cl.B, 16);
      if (sb.Length == 1) {
        sb = "0" + sb;
      }
      return "#" + sr + sg + sb;
    }

    /// <summary>
    /// Convert color string in HTML color format to Color
    /// </summary>
    /// <param name="aColorStr">Color in HTML format (#RRGGBB)</param>
    /// <returns>Color object</returns>
    static public Color htmlToColor(string aColorStr) {
      // Trim removes every leading and trailing '#', and short input is padded with zeros, e.g.
      // "#f0" becomes "f00000", giving R=240, G=0, B=0; characters after the sixth are ignored,
      // and non-hex text makes Convert.ToByte throw.
      aColorStr = aColorStr.Trim('#');
      if (aColorStr.Length < 6) {
        aColorStr = aColorStr.PadRight(6, '0');
      }
      byte r = Convert.ToByte(aColorStr.Substring(0, 2), 16);
      byte g = Convert.ToByte(aColorStr.Substring(2, 2), 16);
      byte b = Convert.ToByte(aColorStr.Substring(4, 2), 16);
      return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Drops the leading segments the two paths share, then adds one "..\" for each segment left in
    /// the base. E.g. base C:\a\b and file C:\a\c\d.xml: "C:" and "a" are dropped, "b" differs from
    /// "c", so the result is "..\c\d.xml".
    /// </summary>
    public static string MakeRelPath(string folderBase, string filePath) {
      folderBase = folderBase.Replace('/', '\\');
      filePath = filePath.Replace('/', '\\');
      if (!folderBase.EndsWith("\\")) {
        folderBase += "\\";
      }
      int n1 = folderBase.IndexOf('\\');
      int n2 = filePath.IndexOf('\\');
      // The loop ends when separators fall at different positions (segments of different length)
      // or when neither path has a separator left; segment comparison is case-sensitive.
      while ((n1 == n2) && ((n1 + n2) != -2)) {
        string s1 = folderBase.Substring(0, n1);
        string s2 = filePath.Substring(0, n2);
        if (s1 == s2) {
          folderBase = folderBase.Substring(n1 + 1);
          filePath = filePath.Substring(n2 + 1);
          n1 = folderBase.IndexOf('\\');
          n2 = filePath.IndexOf('\\');
        } else {
          n1 = n2 = -1;
        }

      }
      string s3 = "";
      string[] a = folderBase.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < a.Length; i++) {
        s3 += "..\\";
      }

      return s3 + filePath;
    }


    /// <summary>
    /// Starts from the base file's folder and moves up one level for each leading ".." in the
    /// relative folder. E.g. base C:\a\b\t.xml and "..\c\d.xml": destPath goes from C:\a\b to C:\a,
    /// giving C:\a\c\d.xml.
    /// </summary>
    public static string GetAbsPath(string baseFileAbsPath, string relPath) {
      relPath = relPath.Replace('/', '\\');
      if (relPath.StartsWith(".\\")) {
        relPath = relPath.Substring(2);
      }

      string destPath = Path.GetDirectoryName(baseFileAbsPath).Replace('/', '\\');
      string relFolder = Path.GetDirectoryName(relPath).Replace('/', '\\');
      string relFileName = Path.GetFileName(relPath);
      int n;
      while (relFolder.StartsWith("..")) {
        relFolder = relFolder.Substring(2).TrimStart('\\');
        n = destPath.LastIndexOf('\\');
        // Returns "" when the ".." steps run out of folders to climb.
        if (n == -1) {
          return "";
        }
        destPath = destPath.Substring(0, n);
      }

      string s = destPath + "\\" + relFolder;
      // This collapses a doubled separator, as after a root folder such as "C:\"; the leading
      // one of a network share path ("\\\\server") stays.
      s = s.Substring(0, 1) + s.Substring(1).Replace("\\\\", "\\");
      // With no relative folder, s already ends in a separator, e.g. "d.xml" gives C:\a\b\d.xml.
      if (!String.IsNullOrEmpty(relFolder)) {
        s += "\\";
      }
      s += relFileName;
      return s;
    }
      
 

    /// <summary>
    /// Creates the destination, copies the files, then recurses into subfolders; hidden entries are
    /// skipped unless bCopyHidden is set, and CopyTo does not overwrite, so an existing target file
    /// makes it throw.
    /// </summary>
    public static void CopyFolder(string src, string dest, bool bCopyHidden) {
      if (!Directory.Exists(dest)) {
        Directory.CreateDirectory(dest);
      }

      string[] filesList = Directory.GetFiles(src);
      foreach (string file in filesList) {
        FileInfo fi = new FileInfo(file);
        if (bCopyHidden || (fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden) {
          fi.CopyTo(dest + "\\" + fi.Name);
        }
      }

      string[] directoriesList = Directory.GetDirectories(src);
      foreach (string direct in directoriesList) {
        DirectoryInfo di = new DirectoryInfo(direct);
        if (bCopyHidden || (di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden) {
          // Skipping a subfolder equal to the destination keeps a copy made inside the source from
          // being copied into itself.
          if (di.FullName != dest) {
            CopyFolder(di.FullName, dest + "\\" + di.Name, bCopyHidden);
          }
        }
      }
    }

    /// <summary>
    /// Returns "Unnamed" unless a "&lt;!-- name:... --&gt;" comment directly follows the opening
    /// root tag (xsl:stylesheet, or html for .htm and .html). The lazy capture stops at the first
    /// whitespace followed by "--&gt;", and quotes and spaces are trimmed, e.g.
    /// &lt;html&gt;\n&lt;!-- name:"My Page" --&gt; gives My Page.
    /// </summary>
    public static string GetTemplateNameFromFile(string templatePath) {
      string templateName = "Unnamed";
      if (!String.IsNullOrEmpty(templatePath) && File.Exists(templatePath)) {
        using (StreamReader sr = new StreamReader(templatePath, Encoding.UTF8)) {
          string pattern = "xsl:stylesheet";
          if (templatePath.EndsWith(".htm") || templatePath.EndsWith(".html")) {
            pattern = "html";
          }
          string text = sr.ReadToEnd();
          sr.Close();
          System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(text, "<" + pattern + "[^>]*>\\s*<!--\\s+name:(.+?)\\s-->", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
          if (m.Success) {
            templateName = m.Groups[1].Value;
            templateName = templateName.Trim(new char[] { '\"', ' ' });
          }
        }
      }
      return templateName;
    }

    public static void SetTemplateNameInFile(string templatePath, string templateName) {
      // A name with a space is wrapped in quotes when neither its first nor its last character is
      // a quote, so it reads back whole through GetTemplateNameFromFile.
      if (templateName.Contains(" ") && (templateName[0] != '\"') && (templateName[templateName.Length - 1] != '\"')) {
        templateName = "\"" + templateName + "\"";
      }

      if (!String.IsNullOrEmpty(templatePath) && File.Exists(templatePath)) {
        // Extension checks are case-sensitive; files with other extensions are left unchanged.
        if (templatePath.EndsWith(".xsl") || templatePath.EndsWith(".xslt")) {
          setTemplateNameInXslFile(templatePath, templateName);
        } else {
          if (templatePath.EndsWith(".htm") || templatePath.EndsWith(".html")) {
            setTemplateNameInHtmlFile(templatePath, templateName);
          }
        }
      }
    }

    /// <summary>
    /// Replaces the text of an existing name comment in place; otherwise inserts a new comment line
    /// right after the &lt;html&gt; tag. With no &lt;html&gt; tag, newText stays empty and the file
    /// is not rewritten.
    /// </summary>
    static void setTemplateNameInHtmlFile(string templatePath, string templateName) {
      string newText = "";
      using (StreamReader sr = new StreamReader(templatePath)) {
        string text = sr.ReadToEnd();
        sr.Close();
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(text, "<html[^>]*>\\s*<!--\\s+name:(.+?)\\s-->", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        if (m.Success) {
          int p = m.Groups[1].Index;
          int l = m.Groups[1].Value.Length;
          newText = text.Substring(0, p) + templateName + text.Substring(p + l);
        } else {
          m = System.Text.RegularExpressions.Regex.Match(text, "<html[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
          if (m.Success) {
            int p = m.Groups[0].Index;
            int l = m.Groups[0].Length;
            newText = text.Substring(0, p + l) + "\n<!-- name:" + templateName + " -->\n" + text.Substring(p + l);
          }
        }

        // The file is overwritten as UTF-8; a permission error shows a warning instead of
        // propagating.
        if (newText.Length > 0) {
          try {
            using (StreamWriter sw = new StreamWriter(templatePath, false, Encoding.UTF8)) {
              sw.Write(newText);
              sw.Close();
            }
          } catch (UnauthorizedAccessException) {
            string s = string.Format("Can't save file\n\"{0}\"\n\nYou have no permissions to do that.", templatePath);
            MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
      }
    }

    private static void setTemplateNameInXslFile(string templatePath, string templateName) {
      string newText = "";
      using (StreamReader sr = new StreamReader(templatePath)) {
        string text = sr.ReadToEnd();
        sr.Close();
        // Same steps as the HTML variant, but [^>]+ needs at least one character after
        // "xsl:stylesheet" before the closing '>'.
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(text, "<xsl:stylesheet[^>]+>\\s*<!--\\s+name:(.+?)\\s-->", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        if (m.Success) {
          int p = m.Groups[1].Index;
          int l = m.Groups[1].Value.Length;
          newText = text.Substring(0, p) + templateName + text.Substring(p + l);
        } else {
          m = System.Text.RegularExpressions.Regex.Match(text, "<xsl:stylesheet[^>]+>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
          if (m.Success) {
            int p = m.Groups[0].Index;
            int l = m.Groups[0].Length;
            newText = text.Substring(0, p + l) + "\n<!-- name:" + templateName + " -->\n" + text.Substring(p + l);
          }
        }

        if (newText.Length > 0) {
          try {
            using (StreamWriter sw = new StreamWriter(templatePath, false, Encoding.UTF8)) {
              sw.Write(newText);
              sw.Close();
            }
          } catch (UnauthorizedAccessException) {
            string s = string.Format("Can't save file\n\"{0}\"\n\nYou have no permissions to do that.", templatePath);
            MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
      }
    }

    /// <summary>
    /// Prefers a dic folder beside the executable; otherwise it returns a path relative to the
    /// working directory.
    /// </summary>
    public static string GetDictionariesFolder() {
      string d = Path.GetDirectoryName(Application.ExecutablePath);
      d = Path.Combine(d, "dic");
      if (Directory.Exists(d)) {
        return d;
      }
      // else is debug dictionary
      return "..\\..\\..\\NetSpell.SpellChecker\\dic";
    }

    public static string RegRead(string folder, string varName, string defVal) {
      // Registry.GetValue yields null when the key itself is absent, so the default also applies
      // then; a non-string value makes the cast throw.
      string val = (string) Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Fabrikam Soft\\" + folder, varName, defVal);
      return val ?? defVal;
    }

    public static void RegWrite(string folder, string varName, string val) {
      // Registry.SetValue creates the key if it is missing and stores val as a string value.
      Registry.SetValue("HKEY_LOCAL_MACHINE\\Software\\Fabrikam Soft\\" + folder, varName, val);
    }

    /// <summary>
    /// Files queued for Subversion add; the clean-up pass keeps it free of paths also queued for
    /// removal.
    /// </summary>
    static ArrayList m_svnFilesToAdd = new ArrayList();
    /// <summary>
    /// Images queued for Subversion add, pruned only by syncImages.
    /// </summary>
    static ArrayList m_svnImgsToAdd = new ArrayList();
    /// <summary>
    /// Files queued for Subversion remove, or for plain deletion when svnProceed runs without
    /// Subversion.
    /// </summary>
    static ArrayList m_svnFilesToDel = new ArrayList();
    /// <summary>
    /// Unversioned folders queued for add, filled mostly by svnMakeFoldersArrays.
    /// </summary>
    static ArrayList m_svnFoldersToAdd = new ArrayList();
  }

}
