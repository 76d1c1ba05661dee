/*
 * Converts a folder of XML documentation pages into either a compiled HTML Help (CHM) file or a
 * plain HTML site, driven by a _Menu.xml tree that lists the pages. Main parses the mode and paths
 * into static fields. getFilesList then mirrors the source folder into a temporary or output
 * folder, running menu-listed XML files through an XSLT and copying everything else, while
 * replaceLinks rewrites .xml links to .html. cleanupFiles deletes copies nothing links to; in CHM
 * mode it also writes the surviving names into the .hhp project, after which HHC and HHK files are
 * built from the menu and hhc.exe is run. Much state lives in static fields, including lazily
 * built caches and m_fileRoot, which every regex evaluator reads, so these calls must run in this
 * order. Fatal errors go through showError, which deletes the temporary folder and ends the
 * process with a numeric exit code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using System.Diagnostics;
using System.IO;
using System.Xml.XPath;
using Microsoft.Win32;
using Squirrel;

namespace doc2chm
{
    /// <summary>
    /// All members are static. Main sets most fields once and the rest of the code reads them; the
    /// caches and m_fileRoot are the exception and change while files are processed.
    /// </summary>
    class Program
    {
        #region Variables
        /// <summary>
        /// Used as the registry key name, as both name arguments of the code check, and in the
        /// trial banner text.
        /// </summary>
        static string constProgrName = "Squirrel";
        /// <summary>
        /// Main requires this file inside the documentation folder; it decides which pages are
        /// transformed and feeds the contents tree, the index and the page menu.
        /// </summary>
        static string constMenuXmlFileName = "_Menu.xml";
        /// <summary>
        /// A file with this name in the documentation folder root is skipped by isFileSubservient
        /// and never copied.
        /// </summary>
        static string constTypesXmlFileName = "_Types.xml";
        /// <summary>
        /// Default compiler location; findHHCPath replaces it from the registry when no file exists
        /// here.
        /// </summary>
        static string strHtmlHelpCompiler = @"C:\Program Files\HTML Help Workshop\hhc.exe"; // path to compiler
        /// <summary>
        /// Folder of the file currently being rewritten, relative to the output root, with
        /// backslashes and no trailing separator (empty for files at the root). replaceLinks and
        /// makeXml2HtmlCopy set it just before their Regex.Replace calls, and linkEvaluator,
        /// menuLinkEvaluator and srcEvaluator read it, so it must be current when those run.
        /// </summary>
        static string m_fileRoot;

        // chm and html
        static string m_docFolderPath = "";
        /// <summary>
        /// Goes into the Title option and the mainWnd caption of the .hhp file.
        /// </summary>
        static string m_docTitle = ""; // title for help project

        /// <summary>
        /// makeXml2HtmlCopy loads this stylesheet again for each menu-listed XML page, and
        /// getAllCssFiles scans it for stylesheet links.
        /// </summary>
        static string m_xslFilePath = ""; // path to xsl for transform
        /// <summary>
        /// Set only in -h mode; makeXml2HtmlCopy also computes m_fileRoot relative to this folder.
        /// </summary>
        static string m_htmlOutFolderPath = "";
        /// <summary>
        /// Its file name without extension becomes the base name of the .hhp, .hhc, .hhk and
        /// compiled .chm in the temporary folder.
        /// </summary>
        static string m_chmOutFilePath = ""; // output path for chm help file


        /// <summary>
        /// Full path of _Menu.xml inside the documentation folder, set by Main after the trailing
        /// separator is removed.
        /// </summary>
        static string m_xmlFileMenu = "";
        /// <summary>
        /// Set only in -h mode; when empty, makeXml2HtmlCopy leaves the transformed page as is
        /// instead of merging it into the template.
        /// </summary>
        static string m_htmlTemplateFile = "";
        /// <summary>
        /// XSLT that turns the menu XML into the menu HTML merged into each page in -h mode.
        /// </summary>
        static string m_xslForMenuPath = "";
        /// <summary>
        /// Set by the -cm switch; makes readMenuContentAsHtml cut the menu down to the branch
        /// around the current page.
        /// </summary>
        static bool m_bCropMenu = false;
        /// <summary>
        /// replaceLinks strips this folder from each file path to get m_fileRoot; Main and
        /// makeHhpFile set it to the copy target before calling getFilesList.
        /// </summary>
        static string _pathToCrop = "";

        /// <summary>
        /// Unique working folder for the CHM build, created by createTmpFolder and removed by
        /// deleteTmpFolder and showError.
        /// </summary>
        static string m_tmpFolder = "";


        /// <summary>
        /// Lowercased file attribute values of every menu node, filled on the first inMenu call and
        /// kept for the rest of the run.
        /// </summary>
        private static ArrayList m_filesInMenu = null;
        /// <summary>
        /// Cache of absolute stylesheet paths found in link tags of the XSLT and template files;
        /// built by getAllCssFiles and reset to null at the end of cleanupFiles.
        /// </summary>
        static ArrayList m_allCssFiles = null;
        /// <summary>
        /// Cache of .htm and .html paths under the copy target, built once per cleanupFiles pass;
        /// files that pass deletes are taken out, so their links stop counting.
        /// </summary>
        static ArrayList m_allHtmlFiles = null;
        #endregion

        /// <summary>
        /// Created once when the class is initialised; isDemo uses it to check the registration
        /// code read from the registry.
        /// </summary>
        static KeyGen1 keygen = KeyGen1.Create();
        #region Check activation
        /// <summary>
        /// Set by the -cheat switch; when true, isDemo returns false without reading the registry.
        /// </summary>
        static bool m_bCheat = false;
        /// <summary>
        /// Returns true when the RegCode registry value under HKEY_LOCAL_MACHINE is missing or
        /// empty, or when the code check reports it incorrect; an exception from the check gives
        /// false. makeXml2HtmlCopy calls it once per transformed page and adds the trial banner
        /// when it returns true.
        /// </summary>
        static bool isDemo()
        {
            if (!m_bCheat)
            {
                // GetValue yields the empty default when the value is absent and null when the key
                // is absent; IsNullOrEmpty below treats both as unregistered.
                string value = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Two Pilots\" + constProgrName, "RegCode", "");
                if (string.IsNullOrEmpty(value))
                    return true;
                try
                {
                    return !keygen.CheckCode(constProgrName, constProgrName, value).IsCodeCorrect;
                }
                catch
                {
                    return false;
                }

            }
            else
                return false;
        }
        #endregion

        // code page
        static int m_chmCodePage = 1252; // 1252 (US), 1251 (RU) -- "-c" parameter
        /// <summary>
        /// Written to the Language option of the .hhp file; setCodePage changes it only for 1251
        /// and 1252.
        /// </summary>
        static string m_chmLangId = "0x409 English (United States)";


        /// <summary>
        /// Returns 0 on success, 4 when hhc.exe does not report success and 5 when copying the .chm
        /// fails; other errors end the process earlier through showError or usage with their own
        /// codes.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            bool bMakeChm = true;
            string projectFile = "";

            // usage ends the process, so the code below may index args[0] without another check.
            if (args.Length < 1)
                usage();

            // Builds an echo of the arguments: the mode switch unquoted, each later argument in
            // quotes, separated by spaces, e.g. -c, docs, My Title gives -c "docs" "My Title".
            string cmdLine = "";
            for (int i = 0; i < args.Length; i++)
            {
                if (i < 1)
                    cmdLine += args[i] + " ";
                else
                {
                    cmdLine += "\"" + args[i] + "\"";
                    if (i < args.Length - 1)
                        cmdLine += " ";
                }
            }
            Console.WriteLine("[cmdline is: {0}]", cmdLine);

            // -c expects the doc folder, title, page XSLT, default topic relative to the doc
            // folder, output .chm path and code page; extra switches may follow.
            if (args[0].ToLower() == "-c")
            {
                if (args.Length < 7)
                    usage();

                m_docFolderPath = args[1];
                m_docTitle = args[2];
                m_xslFilePath = args[3];
                projectFile = args[4];
                m_chmOutFilePath = args[5];
                // A code page that is not a number stays 1252, because ToInt32 throws on such text
                // and the empty catch ignores the exception.
                int cp = 1252;
                try
                {
                    cp = Convert.ToInt32(args[6]);
                }
                catch { }
                setCodePage(cp);
            }
            else if (args[0].ToLower() == "-h")
            {
                // -h expects the doc folder, title, page XSLT, default page, output folder, HTML
                // template and menu XSLT, and never builds a CHM.
                if (args.Length < 8)
                    usage();

                bMakeChm = false;
                m_docFolderPath = args[1];
                m_docTitle = args[2];
                m_xslFilePath = args[3];
                projectFile = args[4];
                m_htmlOutFolderPath = args[5];
                m_htmlTemplateFile = args[6];
                m_xslForMenuPath = args[7];
            }
            else
                usage();

            // The switches are matched exactly and case-sensitively anywhere in args, including
            // the positional slots.
            if (inArray(args, "-cm"))
                m_bCropMenu = true;


            if (inArray(args, "-cheat"))
                m_bCheat = true;


            // checkFolder and checkFile end the process with code 404 when a path is missing.
            checkFolder(m_docFolderPath);
            // The trailing backslash is removed because later code appends one itself and strips
            // m_docFolderPath plus a separator from full paths with string Replace; a doubled
            // separator would make those replacements miss.
            if (m_docFolderPath.EndsWith("\\"))
                m_docFolderPath = m_docFolderPath.Substring(0, m_docFolderPath.Length - 1);


            checkFile(m_xslFilePath);
            // The project file argument is relative to the documentation folder.
            checkFile(m_docFolderPath + "\\" + projectFile);
            if (!bMakeChm)
            {
                checkFile(m_htmlTemplateFile);
                checkFile(m_xslForMenuPath);
            }

            // The menu file is required in both modes, since inMenu, the HHC and HHK builders and
            // readMenuContentAsHtml all read it.
            m_xmlFileMenu = m_docFolderPath + "\\" + constMenuXmlFileName;
            checkFile(m_xmlFileMenu);
            Console.WriteLine("File \"{0}\" is found...", m_xmlFileMenu);

            int retCode = 0;
            try
            {
                if (bMakeChm)
                {
                    Console.WriteLine("Building CHM file...");
                    // The temporary folder must exist before makeChm, which writes the project
                    // files and the copied pages into it.
                    createTmpFolder();
                    retCode = makeChm(m_xmlFileMenu, projectFile);
                    if (retCode == 0)
                    {
                        Console.WriteLine("Building CHM succeeded.");
                        // The temporary folder is removed whether compilation succeeds or fails;
                        // on success the .chm has already been copied out by then.
                        deleteTmpFolder();
                    }
                    else
                    {
                        Console.WriteLine("Building CHM failed.");
                        deleteTmpFolder();
                    }
                }
                else
                {
                    Console.WriteLine("Building HTML file set...");
                    if (!Directory.Exists(m_htmlOutFolderPath))
                        safeCreateDir(m_htmlOutFolderPath);
                    // _pathToCrop must be set before getFilesList because replaceLinks, called
                    // from it, derives m_fileRoot from it.
                    _pathToCrop = m_htmlOutFolderPath;
                    // Copies and transforms every page first; cleanupFiles then deletes copies
                    // nothing refers to, with no project writer because this mode has no [FILES]
                    // list.
                    object[] allFilesList = getFilesList(m_docFolderPath, m_htmlOutFolderPath);
                    cleanupFiles(allFilesList, m_htmlOutFolderPath, null);
                    Console.WriteLine("Building HTML file set succeeded.");
                }
            }
            catch (Exception e)
            {
                 // Exceptions that escape the calls above end here and exit with code 500, so
                 // retCode is not returned in that case.
                 string msg = "Unknown exception occurred:\n \"" + e.Message + "\"";
                 if (e.InnerException != null)
                     msg += "\n\nInner exception:\n \"" + e.InnerException.Message + "\"";

                 showError(msg, 500);
            }
            return retCode;
        }

        /// <summary>
        /// Stores the code page used to encode the .hhp, .hhc and .hhk files and their charset
        /// meta. Only 1251 and 1252 also change the language id, so for example 1250 writes text in
        /// code page 1250 with the English id.
        /// </summary>
        private static void setCodePage(int cp)
        {
            m_chmCodePage = cp;
            switch (m_chmCodePage)
            {
                case 1251:
                    m_chmLangId = "0x419 Russian";
                    break;
                case 1252:
                    m_chmLangId = "0x409 English (United States)";
                    break;
            }
        }


        /// <summary>
        /// Exact, case-sensitive membership test.
        /// </summary>
        private static bool inArray(string[] arr, string v)
        {
            foreach (string s in arr)
                if (s == v)
                    return true;
            return false;
        }

        /// <summary>
        /// Creates the folder and any missing parents; any failure ends the process with code 4.
        /// </summary>
        static void safeCreateDir(string aPath)
        {
            try
            {
                Directory.CreateDirectory(aPath);
            }
            catch (Exception e)
            {
                showError("Can't create folder \"" + aPath + "\". Exception message:" + Environment.NewLine + e.Message, 4);
            }
        }

        /// <summary>
        /// Deletes a file when the path is non-empty and the file exists; a failed delete is only
        /// logged, so callers continue.
        /// </summary>
        static void safeDeleteFile(string aPath)
        {
            if (aPath.Length > 0)
                if (File.Exists(aPath))
                    try
                    {
                        File.Delete(aPath);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Can't delete file \"" + aPath + "\". Exception message:" + Environment.NewLine + e.Message);
                    }
        }

        /// <summary>
        /// Recursively deletes a folder; like safeDeleteFile it only logs failures and never stops
        /// the run, which lets showError call it during shutdown.
        /// </summary>
        static void safeDeleteDir(string aPath)
        {
            if (aPath.Length > 0)
                if (Directory.Exists(aPath))
                    try
                    {
                        Directory.Delete(aPath, true);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Can't delete folder \"" + aPath + "\". Exception message:" + Environment.NewLine + e.Message);
                    }
        }

        /// <summary>
        /// GetTempFileName creates a zero-byte file with a unique name; deleting it and creating a
        /// folder at the same path gives a working folder with a name no other temp file holds. Any
        /// earlier working folder is removed first.
        /// </summary>
        static void createTmpFolder()
        {
            deleteTmpFolder();

            m_tmpFolder = Path.GetTempFileName();
            File.Delete(m_tmpFolder);
            safeCreateDir(m_tmpFolder);
        }

        static void deleteTmpFolder()
        {
            safeDeleteDir(m_tmpFolder);
        }

        /// <summary>
        /// Builds the three project files in the temporary folder, runs the compiler on the .hhp
        /// and copies the resulting .chm to m_chmOutFilePath. Returns 0, 4 when the compiler exit
        /// code is not 1, or 5 when the copy throws. The .hhp step must come first because it also
        /// copies and transforms the pages the compiler needs.
        /// </summary>
        static int makeChm(string aXmlFileMenu, string aDefFile)
        {
            Console.WriteLine("Building HHP file...");
            // E.g. an output path C:\out\Help.chm gives Help, so the temporary folder gets
            // Help.hhp, Help.hhc, Help.hhk and, after compiling, Help.chm.
            string docName = Path.GetFileNameWithoutExtension(m_chmOutFilePath);
            string compilerArgs = makeHhpFile(docName, m_docTitle, aDefFile);
            Console.WriteLine("Building HHP file succeeded.");

            Console.WriteLine("Building HHC file...");
            makeHhcFile(docName, aXmlFileMenu);
            Console.WriteLine("Building HHC file succeeded.");

            Console.WriteLine("Building HHK file...");
            makeHhkFile(docName, aXmlFileMenu);
            Console.WriteLine("Building HHK file succeeded.");

            Console.WriteLine("Compiling help project...");

            // Ends the process with code 6 when no compiler is found, before any process is
            // started.
            findHHCPath(); // find hhc here

            #region Exec HTMLHelp Compiler
            // compilerArgs is the quoted .hhp path returned by makeHhpFile, so folder names with
            // spaces survive the command line.
            ProcessStartInfo psi = new ProcessStartInfo(strHtmlHelpCompiler, compilerArgs);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            // Output is redirected so it can be echoed here; all of it is read before WaitForExit
            // so the compiler never stalls on a full output pipe.
            psi.RedirectStandardOutput = true;


            Process p = Process.Start(psi);
            Console.WriteLine("----------------------");
            string strOutLine;
            while ((strOutLine = p.StandardOutput.ReadLine()) != null)
            {
                if (strOutLine.Length > 0)
                    Console.WriteLine(strOutLine);
            }
            Console.WriteLine("----------------------");
            p.WaitForExit();

            int ret = 0;
            // Only exit code 1 from hhc.exe counts as success; any other value makes the method
            // return 4.
            if (p.ExitCode == 1)
            {
                Console.WriteLine("Compiling help project succeeded.");
            }
            else
            {
                Console.WriteLine("Compiling help project failed.");
                ret = 4;
            }
            p.Dispose();
            #endregion

            // The .chm is copied only when compilation succeeded and a file exists under the name
            // set in the .hhp.
            if (ret == 0)
                if (File.Exists(m_tmpFolder + "\\" + docName + ".chm"))
                {
                    string fileToCopy = m_tmpFolder + "\\" + docName + ".chm";
                    Console.WriteLine("Copying \"{0}\" to \"{1}\"...", fileToCopy, m_chmOutFilePath);
                    try
                    {
                        // Overwrites an existing output file.
                        File.Copy(fileToCopy, m_chmOutFilePath, true);
                        Console.WriteLine("Copying succeeded.");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception occurred while copying \"{0}\" to \"{1}\".", fileToCopy, m_chmOutFilePath);
                        Console.WriteLine("Exception message:{0}{1}.", Environment.NewLine, e.Message);
                        ret = 5;
                    }
                }

            return ret;
        }

        /// <summary>
        /// Keeps the default compiler path if that file exists; otherwise builds the path from the
        /// InstallDir value under the current user's HTML Help Workshop registry key. A missing
        /// value or a missing hhc.exe there throws into the catch, which ends the process with code
        /// 6.
        /// </summary>
        private static void findHHCPath()
        {
            try
            {
                if (!File.Exists(strHtmlHelpCompiler))
                {
                    strHtmlHelpCompiler = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\HTML Help Workshop", "InstallDir", "");
                    if (!string.IsNullOrEmpty(strHtmlHelpCompiler))
                    {
                        strHtmlHelpCompiler += "\\hhc.exe";
                        if (!File.Exists(strHtmlHelpCompiler))
                            throw new Exception();
                    }
                    else throw new Exception();
                }
            }
            catch
            {
                showError("Can't find \"hhc.exe\". HTML Help Workshow need to be installed.", 6);
            }

        }

        /// <summary>
        /// Writes the .hhp project into the temporary folder in the chosen code page. While writing
        /// its [FILES] section it runs the whole page copy and cleanup pass, so after it returns
        /// the temporary folder holds every page the project lists. Returns the project path in
        /// quotes for use as the compiler argument.
        /// </summary>
        static string makeHhpFile(string aName, string aTitle, string aDefFile)
        {
            // The default topic names the source XML page, e.g. api\index.xml, which exists in the
            // build as api\index.html.
            aDefFile = makeNewExt(aDefFile, ".html");

            string CopyToFName = m_tmpFolder + "\\" + aName + ".hhp";


            // codepage
            using (StreamWriter sw = new StreamWriter(CopyToFName, false, Encoding.GetEncoding(m_chmCodePage)))
            {
                sw.WriteLine(@"[OPTIONS]");
                sw.WriteLine(@"Compatibility=1.1 or later");
                sw.WriteLine(@"Compiled file=" + aName + ".chm");
                sw.WriteLine(@"Contents file=" + aName + ".hhc");
                sw.WriteLine(@"Index file=" + aName + ".hhk");
                sw.WriteLine(@"Default Window=mainWnd");
                sw.WriteLine(@"Default topic=" + aDefFile);
                sw.WriteLine(@"Display compile progress=Yes");
                sw.WriteLine(@"Full-text search=Yes");
                sw.WriteLine(@"Language=" + m_chmLangId);
                sw.WriteLine(@"Title=" + aTitle);
                sw.WriteLine();
                sw.WriteLine(@"[WINDOWS]");
                // The window definition refers to the same contents file, index file and default
                // topic as the options above; its numeric fields are written as they stand.
                sw.WriteLine("mainWnd=\"" + aTitle + "\",\"" + aName + ".hhc\",\"" + aName + ".hhk\",\"" + aDefFile + "\",,,,,,0x23520,,0x3006,,,,,,,,0");
                sw.WriteLine();
                sw.WriteLine(@"[FILES]");

                // _pathToCrop must point at the temporary folder before getFilesList, because
                // replaceLinks computes each file's folder relative to it.
                _pathToCrop = m_tmpFolder;
                object[] allFilesList = getFilesList(m_docFolderPath, m_tmpFolder);
                // cleanupFiles writes each kept file's path, relative to the temporary folder
                // where the .hhp lives, one per line into [FILES].
                cleanupFiles(allFilesList, m_tmpFolder, sw);

                sw.WriteLine(); // don't remove this
                sw.WriteLine(@"[INFOTYPES]");
                sw.WriteLine();
                sw.Close();
            }
            return "\"" + CopyToFName + "\"";
        }


        /// <summary>
        /// Replaces the extension of a path and keeps its folder: sub\page.xml with .html gives
        /// sub\page.html, and page.xml gives page.html. A newExt without a leading dot gets one, so
        /// html works as well; the folder is always rejoined with a backslash.
        /// </summary>
        static string makeNewExt(string file, string newExt)
        {
            string path = Path.GetDirectoryName(file);
            string name = Path.GetFileNameWithoutExtension(file);

            if (!string.IsNullOrEmpty(path))
                path += "\\";

            if (newExt[0] != '.')
                newExt = "." + newExt;

            return path + name + newExt;
        }

        /// <summary>
        /// For each relative path in files, decides whether the copy under rootFolder is still
        /// needed, writes kept paths to sw when one is given and deletes the rest, then removes
        /// empty folders. Order matters: a file deleted earlier is taken out of the HTML cache, so
        /// its links no longer keep later files. The CSS and HTML caches are dropped at the end, so
        /// a later pass over another folder rebuilds them.
        /// </summary>
        static void cleanupFiles(object[] files, string rootFolder, StreamWriter sw)
        {
            Console.WriteLine("Cleaning up files...");
            foreach (object s in files)
            {
                string f = s as string;
                bool found = needToImport(rootFolder + "\\" + f, rootFolder);

                if (found)
                {
                    if (sw != null)
                        sw.WriteLine(f);
                }
                else
                {
                    safeDeleteFile(rootFolder + "\\" + f);
                    // Cache entries are compared as stored: CSS paths in the form makeAbsPath
                    // built them, HTML paths in the full form returned by GetFullPath.
                    if (m_allCssFiles.Contains(rootFolder + "\\" + f))
                        m_allCssFiles.Remove(rootFolder + "\\" + f);
                    if (m_allHtmlFiles.Contains(Path.GetFullPath(rootFolder + "\\" + f)))
                        m_allHtmlFiles.Remove(Path.GetFullPath(rootFolder + "\\" + f));
                    Console.WriteLine("File \"" + f + "\" is removed. No links to this file found.");
                }
            }

            cleanupFolders(rootFolder);
            Console.WriteLine("...done.");

            m_allCssFiles?.Clear();
            m_allCssFiles = null;
            m_allHtmlFiles?.Clear();
            m_allHtmlFiles = null;
        }

        /// <summary>
        /// Removes each empty folder below rootFolder, never rootFolder itself. The list is sorted
        /// with DirComparer before deletion; a folder that becomes empty only after its subfolders
        /// go is deleted only if it is checked after them.
        /// </summary>
        private static void cleanupFolders(string rootFolder)
        {
            string[] dirs = Directory.GetDirectories(rootFolder, "*", SearchOption.AllDirectories);
            Array.Sort(dirs, new DirComparer());

            foreach (string dir in dirs)
                if (isDirectoryEmpty(dir))
                    safeDeleteDir(dir);
        }

        /// <summary>
        /// A folder counts as empty when its top level has no files and no subfolders.
        /// </summary>
        private static bool isDirectoryEmpty(string dir)
        {
            int files = Directory.GetFiles(dir, "*.*", SearchOption.TopDirectoryOnly).Length;
            int dirs = Directory.GetDirectories(dir, "*", SearchOption.TopDirectoryOnly).Length;

            return files == 0 && dirs == 0;
        }

        /// <summary>
        /// Keeps a file when it is an .html page whose XML source is listed in the menu, when any
        /// HTML file under rootFolder links to it through href or src, or when any stylesheet found
        /// in the XSLT and template files refers to it with url(). Example: for rootFolder C:\t and
        /// C:\t\api\a.html, the menu lookup uses api\a.xml. Otherwise it returns false and the
        /// caller deletes the file.
        /// </summary>
        static bool needToImport(string checkedFilePath, string rootFolder)
        {
            // The extension test is case-sensitive, so .HTML or .htm pages skip the menu check and
            // are kept only through links.
            if (checkedFilePath.EndsWith(".html"))
            {
                string xmlFilePath = makeNewExt(checkedFilePath, ".xml");
                xmlFilePath = xmlFilePath.Replace('/', '\\');

                // Removing the root plus separator leaves the path relative to the copy folder,
                // which has the same form as the documentation-relative paths in the menu.
                if (inMenu(xmlFilePath.Replace(rootFolder.Replace('/', '\\') + "\\", "")))
                    return true;
            }


            // Both lists come from the caches, so each is built at most once per cleanupFiles
            // pass.
            string[] htmlFiles = getAllHtmlFiles(rootFolder);
            string[] cssFiles = getAllCssFiles(rootFolder);

            foreach (string curHtmlFile in htmlFiles)
                if (fileHasLinkTo(curHtmlFile, checkedFilePath))
                    return true;

            foreach (string curCssFile in cssFiles)
                if (cssFileHasLinkTo(curCssFile, checkedFilePath))
                    return true;


            return false;
        }

        /// <summary>
        /// On first use, lists every file matching *.htm? below rootFolder, which covers .htm and
        /// .html; later calls return the cached list minus any files cleanupFiles removed.
        /// </summary>
        private static string[] getAllHtmlFiles(string rootFolder)
        {
            if (m_allHtmlFiles == null)
            {
                m_allHtmlFiles = new ArrayList();
                m_allHtmlFiles.AddRange(Directory.GetFiles(rootFolder, "*.htm?", SearchOption.AllDirectories));
            }

            return (string[])m_allHtmlFiles.ToArray(typeof(string));
        }
        /// <summary>
        /// On first use, collects stylesheet paths from the link tags of the page XSLT, the HTML
        /// template and the menu XSLT, skipping any of them whose setting is empty. Stylesheets are
        /// not searched for links to other stylesheets.
        /// </summary>
        private static string[] getAllCssFiles(string rootFolder)
        {
            if (m_allCssFiles == null)
            {
                m_allCssFiles = new ArrayList();

                if (!string.IsNullOrEmpty(m_xslFilePath))
                    m_allCssFiles.AddRange(getAllCssFilesFromFile(Path.GetFullPath(m_xslFilePath), rootFolder));

                if (!string.IsNullOrEmpty(m_htmlTemplateFile))
                    m_allCssFiles.AddRange(getAllCssFilesFromFile(Path.GetFullPath(m_htmlTemplateFile), rootFolder));

                if (!string.IsNullOrEmpty(m_xslForMenuPath))
                    m_allCssFiles.AddRange(getAllCssFilesFromFile(Path.GetFullPath(m_xslForMenuPath), rootFolder));
            }

            return (string[])m_allCssFiles.ToArray(typeof(string));

        }

        /// <summary>
        /// Reads the whole file and, for each link tag, takes the first href ending in .css that
        /// does not start with / and turns it into an absolute path. The base folder is the file's
        /// own folder with m_docFolderPath replaced by rootFolder, so a template inside the
        /// documentation folder resolves against its copy. Example: a template at C:\doc\t.html
        /// with href="css/a.css" and rootFolder C:\out gives C:\out\css\a.css. Values are
        /// lowercased.
        /// </summary>
        private static ICollection getAllCssFilesFromFile(string file, string rootFolder)
        {
            string content = "";
            using (StreamReader sr = new StreamReader(file))
            {
                content = sr.ReadToEnd();
                sr.Close();
            }

            ArrayList cssFiles = new ArrayList();

            // Group 1 repeats once per attribute, so its Captures hold each name=value pair of the
            // tag.
            string pattern = @"<link(\s+\w+\s*=\s*""?.*?""?)*\s*/?>";
            
            foreach (Match m in Regex.Matches(content, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
                foreach (Capture att in m.Groups[1].Captures)
                {
                    // Each capture is split on '=', and the value is taken as the second part.
                    string[] nameVal = att.Value.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    string att_name = nameVal[0].ToLower().Trim();
                    string att_val = nameVal[1].ToLower().Trim(new char[] { ' ', '"' });

                    if (att_name == "href" && att_val.EndsWith(".css") && att_val[0] != '/') // skip first '/'
                    {
                        // makeAbsPath takes the folder part of its first argument, so a file name
                        // is appended to make baseDir itself the base.
                        string baseDir = Path.GetDirectoryName(file).Replace(m_docFolderPath, rootFolder);
                        cssFiles.Add(makeAbsPath(baseDir + "\\q.q", att_val));
                        // Only the first stylesheet href of each link tag is taken.
                        break;
                    }
                }

            return cssFiles.ToArray(typeof(string));
        }

        /// <summary>
        /// Resolves relPath against the folder of baseFileAbsPath; each leading .. segment drops
        /// one folder from the base. With base C:\out\css\q.q and ../style/main.css, relPath
        /// becomes ..\style\main.css, the base folder goes from C:\out\css to C:\out, and the
        /// result is C:\out\style\main.css. Returns an empty string when there are more .. segments
        /// than base folders. A leading .\ is dropped, and .. segments count only at the start.
        /// </summary>
        private static string makeAbsPath(string baseFileAbsPath, string relPath)
        {
            relPath = relPath.Replace('/', '\\');
            if (relPath.StartsWith(@".\"))
                relPath = relPath.Substring(2);

            string basePath = Path.GetDirectoryName(baseFileAbsPath);
            string basePath_file = Path.GetFileName(baseFileAbsPath);

            string relPath_path = Path.GetDirectoryName(relPath);
            string relPath_file = Path.GetFileName(relPath);

            while (relPath_path.StartsWith(".."))
            {
                relPath_path = relPath_path.Substring(2).TrimStart('\\');
                int ind = basePath.LastIndexOf('\\');
                if (ind == -1)
                    return "";
                basePath = basePath.Substring(0, ind);
            }

            // With no folder part left, e.g. relPath main.css, the trailing backslash added here
            // separates base and file name directly.
            string retVal = basePath + "\\" + relPath_path;
            if (!string.IsNullOrEmpty(relPath_path))
                retVal += "\\";
            retVal += relPath_file;


            return retVal;
        }

        /// <summary>
        /// Returns true when the stylesheet contains ': url(path)' with optional double quotes,
        /// where path is checkedFilePath relative to the stylesheet's folder, tried first with
        /// forward slashes and then with backslashes. A stylesheet path that no longer exists gives
        /// false. Matching ignores case but is otherwise exact, so single quotes or a different but
        /// equal relative form do not count.
        /// </summary>
        private static bool cssFileHasLinkTo(string cssFile, string checkedFilePath)
        {
            string fileText = "";
            if (!File.Exists(cssFile))
                return false;

            using (StreamReader sr = new StreamReader(cssFile))
            {
                fileText = sr.ReadToEnd();
                sr.Close();
            }

            string relPath = makeRelPath(Path.GetDirectoryName(cssFile), checkedFilePath);

            string pattern = @":\s*url\s*\(""?" + Regex.Escape(relPath.Replace(@"\", "/")) + @"""?\)\s*";
            Match m = Regex.Match(fileText, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
                return true;


            pattern = @":\s*url\s*\(""?" + Regex.Escape(relPath) + @"""?\)\s*";
            m = Regex.Match(fileText, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success;
        }

        /// <summary>
        /// Checks whether an HTML file has an href or src attribute whose value is exactly the path
        /// from the file's folder to checkedFilePath, tried with forward slashes and then with
        /// backslashes. Example: for C:\t\a\index.html and C:\t\img\x.png the path is ../img/x.png,
        /// which matches src="../img/x.png"&gt;. After the value come optional quotes and spaces
        /// and then whitespace, '&gt;' or '|', so a value with a query or #fragment after it does
        /// not count.
        /// </summary>
        private static bool fileHasLinkTo(string file, string checkedFilePath)
        {
            string fileText = "";
            using (StreamReader sr = new StreamReader(file))
            {
                fileText = sr.ReadToEnd();
                sr.Close();
            }

            string relPath = makeRelPath(Path.GetDirectoryName(file), checkedFilePath);

            string pattern = @"(href|src)\s*=\s*""*" + Regex.Escape(relPath.Replace(@"\", "/")) + @"""*\s*[\s|>]";
            Match m = Regex.Match(fileText, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
                return true;


            pattern = @"(href|src)\s*=\s*""*" + Regex.Escape(relPath) + @"""*\s*[\s|>]";
            m = Regex.Match(fileText, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success;
        }

        /// <summary>
        /// Mirrors aRoot into copyToFolder recursively and returns the paths of the produced files
        /// relative to m_docFolderPath, which are also their paths relative to the top copy folder.
        /// XML files listed in the menu are transformed to .html with the page XSLT and listed
        /// under the .html name; all other files are copied byte for byte. Hidden folders, .svn or
        /// _svn folders and the files isFileSubservient names are skipped.
        /// </summary>
        static object[] getFilesList(string aRoot, string copyToFolder)
        {
            ArrayList arr = new ArrayList();


            if (!Directory.Exists(copyToFolder))
                Directory.CreateDirectory(copyToFolder);


            foreach (string f in Directory.GetFiles(aRoot))
            {
                // fFile is the name relative to the current folder and docRelPath the path
                // relative to the documentation root; e.g. C:\doc\api\a.xml gives a.xml and
                // api\a.xml.
                string fFile = f.Replace(aRoot + Path.DirectorySeparatorChar, "");
                if (!isFileSubservient(f))
                {
                    string docRelPath = f.Replace(m_docFolderPath + Path.DirectorySeparatorChar, "");
                    string docCopyPath = copyToFolder + "\\" + fFile;

                    // The extension is taken from the copy path before any renaming and compared
                    // case-sensitively, so only lowercase .xml files are transformed.
                    string fileExt = Path.GetExtension(docCopyPath);
                    // The menu stores paths relative to the documentation folder, so inMenu is
                    // given docRelPath.
                    if (fileExt == ".xml" && inMenu(docRelPath))
                    {
                        arr.Add(makeNewExt(docRelPath, ".html"));
                        docCopyPath = makeNewExt(docCopyPath, ".html");
                        Console.WriteLine("Applying XSLT to {0}", f.Replace(m_docFolderPath + "\\", ""));
                        makeXml2HtmlCopy(f, docCopyPath);
                    }
                    else
                    {
                        arr.Add(docRelPath);
                        File.Copy(f, docCopyPath, true);
                    }

                    // A transformed page is rewritten again at its new .html path; copied .xml,
                    // .htm and .html files get the same pass, so their .xml links to menu pages
                    // point at .html.
                    if (fileExt == ".xml" || fileExt == ".htm" || fileExt == ".html")
                        replaceLinks(docCopyPath);
                }
            }

            foreach (string d in Directory.GetDirectories(aRoot))
            {
                FileAttributes attributes = System.IO.File.GetAttributes(d);
                bool bHidden = ((attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden);
                if (!bHidden && !isSVNFolder(d))
                {
                    string dir_level = @"\" + Path.GetFileName(d);
                    // The recursion extends the target path by the folder name, keeping the same
                    // layout under copyToFolder.
                    arr.AddRange(getFilesList(d, copyToFolder + dir_level));
                }
            }
            return arr.ToArray();

        }

        /// <summary>
        /// Matches by name ending only, so any folder whose name ends in .svn or _svn is skipped.
        /// </summary>
        static bool isSVNFolder(string dirPath)
        {
            if (dirPath.EndsWith(".svn") || dirPath.EndsWith("_svn"))
                return true;
            return false;
        }

        /// <summary>
        /// Returns true when filePath is one of the program's own inputs or outputs: the page XSLT,
        /// the output .chm, the HTML template, the menu XSLT, or _Menu.xml or _Types.xml in the
        /// documentation root. Paths are compared in full, lowercased form. Empty settings are
        /// skipped because Path.GetFullPath throws on an empty string.
        /// </summary>
        static bool isFileSubservient(string filePath)
        {
            filePath = Path.GetFullPath(filePath).ToLower();
            string[] subservientFiles = { m_xslFilePath, m_chmOutFilePath, m_htmlTemplateFile, m_xslForMenuPath, m_docFolderPath + "\\" + constMenuXmlFileName, m_docFolderPath + "\\" + constTypesXmlFileName };
            foreach (string s in subservientFiles)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    string sFull = Path.GetFullPath(s).ToLower();
                    if (sFull == filePath)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Transforms one XML page into htmlDst with the page XSLT, then adds the trial banner when
        /// isDemo is true. In -h mode it reads the result back and merges it into the template:
        /// page head plus menu head replace &lt;!-- head --&gt;, the menu body replaces &lt;!--
        /// menu --&gt; and the page body replaces &lt;!-- file --&gt;. Any exception ends the
        /// process with code 5.
        /// </summary>
        static void makeXml2HtmlCopy(string xmlSrc, string htmlDst)
        {
            try
            {
                string sXslFile = Path.GetFullPath(m_xslFilePath);
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(sXslFile);
                xslt.Transform(xmlSrc, htmlDst);

                // insert string here
                if (isDemo())
                    insertDemoStringToFile(htmlDst);

                if (m_htmlTemplateFile.Length > 0)
                {
                    // create content;
                    string strMenu = readMenuContentAsHtml(xmlSrc);
                    string strPage = readFileContent(htmlDst);

                    // file common for pages in folder
                    string strTemplate = readFileContent(m_htmlTemplateFile);

                    // Head (or has none?)
                    m_fileRoot = Path.GetFullPath(htmlDst);
                    // m_fileRoot is the folder of the output page relative to the output folder:
                    // C:\out\api\a.html with output C:\out gives api, and a page at the top gives
                    // an empty string.
                    m_fileRoot = m_fileRoot.Replace(Path.GetFullPath(m_htmlOutFolderPath) + Path.DirectorySeparatorChar, "").Replace('/', '\\');
                    int pathEndInd = m_fileRoot.LastIndexOf("\\");
                    if (pathEndInd == -1)
                        m_fileRoot = "";
                    else
                        m_fileRoot = m_fileRoot.Substring(0, pathEndInd);

                    string strPageHead = "";
                    // The lookbehind and lookahead take only the text between <head ...> and
                    // </head>, without the tags; with no head element the value is empty.
                    Match match = Regex.Match(strPage, @"(?<=<head[^>]*>).*?(?=</head>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (match != null)
                        strPageHead = match.Value;


                    string strMenuHead = "";
                    match = Regex.Match(strMenu, @"(?<=<head[^>]*>).*?(?=</head>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (match != null)
                    {
                        strMenuHead = match.Value;
                        strPageHead = strPageHead + "\n" + strMenuHead;
                    }


                    string strMenuBody = "";
                    match = Regex.Match(strMenu, @"(?<=<body[^>]*>).*?(?=</body>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (match != null)
                    {
                        strMenuBody = match.Value;
                        // Menu anchors are rewritten here because the template-wide pass below
                        // changes href only inside link tags.
                        strMenuBody = Regex.Replace(strMenuBody, @"href\s*=\s*""[^""]+""", new MatchEvaluator(menuLinkEvaluator));
                    }

                    string strPageBody = "";
                    match = Regex.Match(strPage, @"(?<=<body[^>]*>).*?(?=</body>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (match != null)
                        strPageBody = match.Value;

                    // The page's Content-Type meta tag is removed before the head goes into the
                    // template.
                    removeContentType(ref strPageHead);

                    // replace Head and Menu
                    strTemplate = strTemplate.Replace("<!-- head -->", strPageHead);
                    strTemplate = strTemplate.Replace("<!-- menu -->", strMenuBody);
                    strTemplate = strTemplate.Replace("<!-- file -->", strPageBody);
                    

                    // src, href, url(""); put where href and src should exists
                    strTemplate = Regex.Replace(strTemplate, @"background\s*:\s*url\s*\(.*?\)|((?<=\s+)src|(?<=link\s+)href|background)\s*=\s*(([^""\s]+)(?=(\s|>))|(""[^""]+?""))", new MatchEvaluator(srcEvaluator), RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    using (StreamWriter sw = new StreamWriter(htmlDst, false))
                    {
                        sw.Write(strTemplate);
                        sw.Close();
                    }

                }
            }
            catch (Exception e)
            {
                showError("Exception occurred while processing \"" + xmlSrc + "\":\n" + e.Message, 5);
            }
        }



        /// <summary>
        /// Inserts the banner div right after the first &lt;body ...&gt; tag; a file without a body
        /// tag is written back unchanged.
        /// </summary>
        private static void insertDemoStringToFile(string filePath)
        {
            StreamReader sr = new StreamReader(filePath);
            string content = sr.ReadToEnd();
            sr.Close(); sr.Dispose();

            // get body tag
            Match m1 = Regex.Match(content, "<body[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m1.Success)
            {
                // IndexOf finds the first occurrence of the matched tag text, which is where the
                // match was found.
                int beginIndex = content.IndexOf(m1.Value);
                int bodyLen = m1.Value.Length;
                content = content.Substring(0, beginIndex + bodyLen) +
                    "<div class=\"\" style=\"border: #999999 1px solid; background-color: #cccccc; font-family: Verdana; font-size: 13px; color: #666666;\" align=\"center\">This help file was created with the Trial Version of " + constProgrName + "&trade;.</div>" +
                    content.Substring(beginIndex + bodyLen);
            }
            StreamWriter sw = new StreamWriter(filePath, false);
            sw.Write(content);
            sw.Close(); sw.Dispose();
        }


        /// <summary>
        /// Deletes meta http-equiv=Content-Type tags of type text/html with a charset, together
        /// with the whitespace after them, then turns each run of line breaks into one
        /// Environment.NewLine.
        /// </summary>
        private static void removeContentType(ref string headText)
        {
            headText = Regex.Replace(headText, @"<meta\s+http-equiv\s*=\s*""?Content-Type""?\s+content\s*=\s*(""|')?text/html;\s*charset\s*=\s*(.+?)(""|')?>\s*", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            headText = Regex.Replace(headText, @"(\r\n|\r|\n)+", Environment.NewLine, RegexOptions.Singleline);
        }

        private static string readFileContent(string sFilePath)
        {
            string retVal = "";
            using (StreamReader sr = new StreamReader(sFilePath))
            {
                retVal = sr.ReadToEnd();
                sr.Close();
            }
            return retVal;
        }
        /// <summary>
        /// Produces the menu HTML for one page: loads the menu XSLT and _Menu.xml, crops the menu
        /// for curXmlFile when -cm is set, transforms it into a temporary file and returns that
        /// file's text. Load failures end the process with code 7 for the stylesheet and 8 for the
        /// menu, a cropping failure included.
        /// </summary>
        private static string readMenuContentAsHtml(string curXmlFile)
        {
            string retVal = "";

            // read all body _Menu.xml
            string sXslFile = Path.GetFullPath(m_xslForMenuPath);
            XslCompiledTransform xslt = new XslCompiledTransform();
            try
            {
                xslt.Load(sXslFile);
            }
            catch (Exception e)
            {
                string msg = "Exception occurred while loading \"" + sXslFile + "\":\n" + e.Message;
                if (e.InnerException != null)
                    msg += " " + e.InnerException.Message;

                showError(msg, 7);
            }

            XmlDocument xmlMenu = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlMenu.XmlResolver = null;
            try
            {
                xmlMenu.Load(m_xmlFileMenu);

                // curXmlFile becomes relative to the documentation folder to match the menu's file
                // attributes, e.g. C:\doc\api\a.xml gives api\a.xml.
                curXmlFile = curXmlFile.Replace(m_docFolderPath + Path.DirectorySeparatorChar, "").Replace('/', '\\');
                if (m_bCropMenu)
                    cropMenuXml(ref xmlMenu, curXmlFile);
            }
            catch (Exception e)
            {
                string msg = "Exception occurred while loading \"" + m_xmlFileMenu + "\":\n" + e.Message;
                if (e.InnerException != null)
                    msg += " " + e.InnerException.Message;

                showError(msg, 8);
            }

            // The transform output goes through a temporary file that is deleted once read.
            string fileName = Path.GetTempFileName();

            XmlNodeReader xr = new XmlNodeReader(xmlMenu);
            using (StreamWriter sr = new StreamWriter(fileName))
            {
                xslt.Transform(xr, null, sr);
                sr.Close();
            }

            retVal = readFileContent(fileName);
            safeDeleteFile(fileName);
            return retVal;
        }

        /// <summary>
        /// Cuts the menu down to the area around curXmlFile: the page's node, its siblings without
        /// their subtrees, its children without theirs, and its parent. For a node directly under
        /// &lt;menu&gt; only that top level is trimmed. Otherwise &lt;menu&gt; is emptied and only
        /// the parent is put back, wrapped in a new node that copies the grandparent's attributes
        /// when the parent has no file attribute. If no node has the file, curNode is null and the
        /// exception reaches the catch in readMenuContentAsHtml.
        /// </summary>
        private static void cropMenuXml(ref XmlDocument xmlMenuDoc, string curXmlFile)
        {
            XmlNode menuElement = xmlMenuDoc.SelectSingleNode("//menu");
            XmlNode curNode = findNodeWithFile(xmlMenuDoc, curXmlFile);
            
            XmlNode parNode = curNode.ParentNode;
            if (parNode == menuElement)
            {
                parNode = curNode;
                removeChildNodes(menuElement, parNode);
            }
            else
            {
                // RemoveAll also clears the attributes of <menu>; parNode is still attached
                // further down the tree, and AppendChild moves it.
                menuElement.RemoveAll();
                if (parNode.Attributes["file"] != null)
                    menuElement.AppendChild(parNode);
                else
                {
                    XmlNode node_files = xmlMenuDoc.CreateNode(XmlNodeType.Element, "node", null);
                    foreach (XmlAttribute node_file_attr in parNode.ParentNode.Attributes)
                    {
                        XmlAttribute tmpAtr = xmlMenuDoc.CreateAttribute(node_file_attr.Name);
                        tmpAtr.Value = node_file_attr.Value;
                        node_files.Attributes.Append(tmpAtr);
                    }
                    node_files.AppendChild(parNode);

                    menuElement.AppendChild(node_files);
                }
            }
            
            if (parNode != curNode) // not <menu> element: level>0
                removeChildNodes(parNode, curNode);

            // Passing null keeps no child whole, so each child of the page node loses its
            // descendants.
            removeChildNodes(curNode, null);
        }

        /// <summary>
        /// For each child of parentNode other than curNode: a child with a file attribute loses all
        /// its children, while a child without one keeps its children but they lose theirs, so
        /// grouping nodes stay open one level.
        /// </summary>
        private static void removeChildNodes(XmlNode parentNode, XmlNode curNode)
        {
            foreach (XmlNode n in parentNode.ChildNodes)
                if (n != curNode)
                {
                    if (n.Attributes["file"] != null)
                    {
                        while (n.ChildNodes.Count > 0)
                            n.RemoveChild(n.ChildNodes[0]);
                    }
                    else
                    {
                        foreach (XmlNode nChild in n.ChildNodes)
                            while (nChild.ChildNodes.Count > 0)
                                nChild.RemoveChild(nChild.ChildNodes[0]);
                    }
                }
        }

        /// <summary>
        /// Returns the first &lt;node&gt; anywhere in the document whose file attribute equals
        /// sFile exactly, case and slashes included, or null.
        /// </summary>
        private static XmlNode findNodeWithFile(XmlDocument xmlDoc, string sFile)
        {
            XmlNodeList xnl = xmlDoc.SelectNodes("//node[@file]");
            if (xnl == null || xnl.Count == 0)
                return null;
            foreach (XmlNode n in xnl)
                if (n.Attributes["file"].Value == sFile)
                    return n;
            return null;
        }

        /// <summary>
        /// Puts the same banner as insertDemoStringToFile at the very start of content.
        /// </summary>
        static void insertDemoStringToBody(ref string content)
        {
            content = "<div class=\"\" style=\"border: #999999 1px solid; background-color: #cccccc; font-family: Verdana; font-size: 13px; color: #666666;\" align=\"center\">This help file was created with the Trial Version of " + constProgrName + "&trade;.</div>" + content;
        }

        /// <summary>
        /// Rewrites href values ending in .xml inside one copied file through linkEvaluator, with
        /// m_fileRoot set to the file's folder relative to _pathToCrop. The reader is closed before
        /// the writer opens the same path; a failed write is only logged.
        /// </summary>
        static void replaceLinks(string aFilePath)
        {
            using (StreamReader sr = new StreamReader(aFilePath))
            {
                string curText = sr.ReadToEnd();
                m_fileRoot = Path.GetFullPath(aFilePath);
                m_fileRoot = m_fileRoot.Replace(Path.GetFullPath(_pathToCrop) + Path.DirectorySeparatorChar, "").Replace('/', '\\');
                int pathEndInd = m_fileRoot.LastIndexOf("\\");
                if (pathEndInd == -1)
                    m_fileRoot = "";
                else
                    m_fileRoot = m_fileRoot.Substring(0, pathEndInd);

                curText = Regex.Replace(curText, @"href\s*=\s*""[^""]+""", new MatchEvaluator(linkEvaluator));
                sr.Close();

                try
                {
                    using (StreamWriter sw = new StreamWriter(aFilePath, false))
                    {
                        sw.Write(curText);
                        sw.Close();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Can't write file \"" + aFilePath + "\". Exception message:" + Environment.NewLine + e.Message);
                }
            }
        }

        static string srcEvaluator(Match m)
        {
            string s = m.Value;


            // href is tested first, so a match containing both words is handled as href;
            // background= applies only when the text is not the url() form.
            bool isHref = (s.IndexOf("href") != -1);
            Match m1 = Regex.Match(s, @"background\s*:\s*url\s*\((.*?)\)", RegexOptions.IgnoreCase);
            bool isUrl = m1.Success;
            bool isBackground = (s.IndexOf("background") != -1 && !isUrl);
            if (isHref)
                s = Regex.Replace(s, @"href\s*=\s*", "");
            else if (isBackground)
                s = Regex.Replace(s, @"background\s*=\s*", "");
            else if (isUrl)
                s = m1.Groups[1].Value;
            else
                s = Regex.Replace(s, @"src\s*=\s*", "");

            s = s.Trim(new char[] { '"' });


            if (s[0] == '/' || s.IndexOf(':') != -1) // site-absolute or external URL
                return m.Value;

            // A leading ./ or .\ is dropped so makeRelPath compares the first real folder name.
            if (s.StartsWith("./") || s.StartsWith(@".\"))
                s = s.Substring(2);
            s = makeRelPath(m_fileRoot, s);

            s = s.Replace(@"\", "/");
            if (isHref)
                s = "href=\"" + s + "\"";
            else if (isBackground)
                s = "background=\"" + s + "\"";
            else if (isUrl)
                s = "background: url(" + s + ")";
            else
                s = "src=\"" + s + "\"";

            return s;
        }

        /// <summary>
        /// Rewrites menu links to .xml pages, which are relative to the documentation root, into
        /// .html links relative to the current page: with m_fileRoot api, href="api/b.xml" gives
        /// href="b.html". Other hrefs come back unchanged. makeNewExt rejoins folders with
        /// backslashes, so results that keep a folder part contain backslashes.
        /// </summary>
        static string menuLinkEvaluator(Match m)
        {
            string s = m.Value;
            if (s.EndsWith(".xml\""))
            {
                s = Regex.Replace(s, @"href\s*=\s*", "");
                s = s.Trim(new char[] { '"' });
                s = makeRelPath(m_fileRoot, s);

                s = makeNewExt(s, ".html");
                s = "href=\"" + s + "\"";
            }
            return s;
        }



        /// <summary>
        /// Builds the path from folderBase to filePath, both relative to the same root. Leading
        /// segments equal in both, compared case-insensitively, are dropped, and each remaining
        /// folder of folderBase adds ..\. Example: folderBase a\b and filePath a\c\x.css drop a,
        /// leaving b and c\x.css, so the result is ..\c\x.css. An empty folderBase returns filePath
        /// with backslashes.
        /// </summary>
        static string makeRelPath(string folderBase, string filePath)
        {
            string sRetVal = "";
            folderBase = folderBase.Replace('/', '\\');
            if (!folderBase.EndsWith(@"\"))
                folderBase += @"\";

            filePath = filePath.Replace('/', '\\');
            // divide folderBase and filePath by tokens 
            int slashPos = folderBase.IndexOf('\\');
            int fileSlashPos = filePath.IndexOf('\\');

            // The loop ends when the segments differ (the else sets both positions to -1) or
            // neither side has a separator left, the only case where the sum is -2.
            while (slashPos == fileSlashPos && slashPos + fileSlashPos != -2)
            {
                string folder = folderBase.Substring(0, slashPos);
                string file = filePath.Substring(0, fileSlashPos);

                if (folder.ToLower() == file.ToLower())
                {
                    folderBase = folderBase.Substring(slashPos + 1);
                    filePath = filePath.Substring(fileSlashPos + 1);

                    slashPos = folderBase.IndexOf('\\');
                    fileSlashPos = filePath.IndexOf('\\');
                }
                else
                    slashPos = fileSlashPos = -1;
            }


            string str_up = "";
            string[] folderBaseParts = folderBase.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < folderBaseParts.Length; i++)
                str_up += "..\\";

            sRetVal = str_up + filePath;
            return sRetVal;
        }

        /// <summary>
        /// Rewrites one href ending in .xml" to .html when its target, resolved against m_fileRoot,
        /// is a menu page, and keeps the link relative as written. Each ..\ drops one folder from
        /// the file's root: with m_fileRoot api\sub and ..\x\b.xml the menu lookup uses api\x\b.xml
        /// and the link becomes ../x/b.html. Other links come back as matched; every result uses
        /// forward slashes.
        /// </summary>
        static string linkEvaluator(Match m)
        {
            string s = m.Value;
            string fileRoot = m_fileRoot;
            if (s.EndsWith(".xml\""))
            {
                s = Regex.Replace(s, @"href\s*=\s*", "");
                s = s.Trim(new char[] { '"' }).Replace('/', '\\');


                string sRelativePath = s;
                string checkedPath = s;

                // Everything up to each ..\ is discarded, so parent steps are resolved as leading
                // steps.
                int nExclDotsIndex = s.IndexOf("..\\");
                if (nExclDotsIndex != -1)
                {
                    // normalize path
                    while (nExclDotsIndex != -1)
                    {
                        s = s.Substring(nExclDotsIndex + 3);
                        int pathEndInd = fileRoot.LastIndexOf("\\");
                        if (pathEndInd != -1)
                            fileRoot = fileRoot.Substring(0, pathEndInd);
                        else
                            fileRoot = "";

                        nExclDotsIndex = s.IndexOf("..\\");
                    }

                    checkedPath = s;
                }

                // At the output root fileRoot is empty and checkedPath stays the bare relative
                // path.
                if (fileRoot.Length > 0)
                    checkedPath = fileRoot + "\\" + s;

                if (inMenu(checkedPath))
                {
                    sRelativePath = makeNewExt(sRelativePath, ".html");
                    sRelativePath = "href=\"" + sRelativePath + "\"";
                    s = sRelativePath;
                }
                else
                    s = m.Value;
            }

            return s.Replace("\\", "/");
        }

        /// <summary>
        /// Tests a documentation-relative path against the cached menu file list, ignoring case,
        /// both as given and with forward slashes turned into backslashes. The cache is filled from
        /// _Menu.xml on the first call.
        /// </summary>
        static bool inMenu(string aFile)
        {
            if (m_filesInMenu == null)
            {
                m_filesInMenu = new ArrayList();
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(m_xmlFileMenu);
                addFileFromNode(xDoc.DocumentElement, ref m_filesInMenu);
            }

            string afile1 = aFile.ToLower();
            string afile2 = afile1.Replace('/', '\\');
            return (m_filesInMenu.Contains(afile1) || m_filesInMenu.Contains(afile2));
        }

        /// <summary>
        /// Walks nested &lt;node&gt; children depth first and adds each lowercased file attribute,
        /// so files at any depth are included; elements with other names are not visited, nor are
        /// their subtrees.
        /// </summary>
        static void addFileFromNode(XmlNode n, ref ArrayList lst)
        {
            if (n != null)
            {
                XmlNodeList nodes = n.SelectNodes("node");
                foreach (XmlNode ns in nodes)
                {
                    if (ns.Attributes["file"] != null)
                        lst.Add(ns.Attributes["file"].Value.ToLower());
                    addFileFromNode(ns, ref lst);
                }
            }
        }

        /// <summary>
        /// Writes the contents file: a sitemap header with the code page's charset, then a UL tree
        /// built from the &lt;node&gt; children of the first &lt;menu&gt; element. A menu that does
        /// not parse or has no &lt;menu&gt; ends the process with code 2 after the writer is
        /// closed.
        /// </summary>
        static void makeHhcFile(string aName, string aXmlFileMenu)
        {
            string CopyToFName = m_tmpFolder + "\\" + aName + ".hhc";
            using (StreamWriter sw = new StreamWriter(CopyToFName, false, Encoding.GetEncoding(m_chmCodePage)))
            {
                // codepage
                sw.WriteLine(
@"<!DOCTYPE HTML PUBLIC ""-//IETF//DTD HTML//EN"">
<HTML>
<HEAD>
<meta name=""GENERATOR"" content=""Microsoft&reg; HTML Help Workshop 4.1"">
<meta http-equiv=""Content-Type"" content=""text/html; charset=cp-" + m_chmCodePage.ToString() + @""">
<!-- Sitemap 1.0 -->
</HEAD>
<BODY>
<OBJECT type=""text/site properties"">
	 <param name=""ImageType"" value=""Folder"">
</OBJECT>"
               );

                // make from xml
                sw.WriteLine(@"<UL>");

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                try
                {
                    xDoc.Load(aXmlFileMenu);
                }
                catch (XmlException e)
                {
                    sw.Close();
                    showError("File \"" + aXmlFileMenu + "\" is not valid menu file. Exception message:\n" + e.Message, 2);
                }

                XmlNodeList nodes = xDoc.GetElementsByTagName("menu");
                if (nodes.Count == 0)
                {
                    sw.Close();
                    showError("File \"" + aXmlFileMenu + "\" is not valid menu file. Element <menu> is missed.", 2);
                }

                XmlNode menu = nodes[0];
                nodes = menu.SelectNodes("node");
                foreach (XmlNode n in nodes)
                {
                    processMenuNodesForHHC(sw, n, 0);
                }


                sw.WriteLine("</UL>\n</BODY>\n</HTML>");
                sw.Close();
            }
        }

        /// <summary>
        /// Writes one LI/OBJECT entry named by the title attribute and, when a file is given, a
        /// Local link with the extension changed to .html; children follow in a nested UL. Each
        /// level adds two tabs, and one more goes before the &lt;LI&gt;, so a level 2 entry starts
        /// with five tabs. A node without a title ends the process with code 3.
        /// </summary>
        static void processMenuNodesForHHC(StreamWriter aSw, XmlNode aNode, int aLevel)
        {
            XmlAttribute titleAttr = aNode.Attributes["title"];
            XmlAttribute fileAttr = aNode.Attributes["file"];
            if (titleAttr == null)
            {
                aSw.Close();
                showError("Node attribute \"title\" missed.", 3);
            }

            string title = "";
            string refer = "";
            title = titleAttr.Value;
            if (fileAttr != null)
                refer = fileAttr.Value;

            string tabs = "";
            if (aLevel > 0)
                for (int i = 0; i < aLevel; i++)
                    tabs += "\t\t";

            aSw.WriteLine(tabs + "\t<LI> <OBJECT type=\"text/sitemap\">\n" + tabs + "\t\t<param name=\"Name\" value=\"" + title + "\">");
            if (refer.Length > 0)
                aSw.WriteLine(tabs + "\t\t<param name=\"Local\" value=\"" + makeNewExt(refer, ".html") + "\">");
            aSw.WriteLine(tabs + "\t\t</OBJECT>");


            XmlNodeList nodes = aNode.SelectNodes("node");
            if (nodes.Count > 0)
            {
                aSw.WriteLine(tabs + "\t\t<UL>");
                foreach (XmlNode n in nodes)
                {
                    processMenuNodesForHHC(aSw, n, aLevel + 1);
                }
                aSw.WriteLine(tabs + "\t\t</UL>");
            }
        }

        /// <summary>
        /// Writes the index file in the same code page and with the same menu checks as
        /// makeHhcFile, but as one flat UL of entries.
        /// </summary>
        static void makeHhkFile(string aName, string aXmlFileMenu)
        {
            string CopyToFName = m_tmpFolder + "\\" + aName + ".hhk";
            using (StreamWriter sw = new StreamWriter(CopyToFName, false, Encoding.GetEncoding(m_chmCodePage)))
            {
                sw.WriteLine(
@"<!DOCTYPE HTML PUBLIC ""-//IETF//DTD HTML//EN"">
<HTML>
<HEAD>
<meta name=""GENERATOR"" content=""Microsoft&reg; HTML Help Workshop 4.1"">
<meta http-equiv=""Content-Type"" content=""text/html; charset=cp-" + m_chmCodePage.ToString() + @""">
<!-- Sitemap 1.0 -->
</HEAD><BODY>"
                );

                // make from xml
                sw.WriteLine(@"<UL>");

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                try
                {
                    xDoc.Load(aXmlFileMenu);
                }
                catch (XmlException e)
                {
                    sw.Close();
                    showError("File \"" + aXmlFileMenu + "\" is not valid menu file. Exception message:\n" + e.Message, 2);
                }

                XmlNodeList nodes = xDoc.GetElementsByTagName("menu");
                if (nodes.Count == 0)
                {
                    sw.Close();
                    showError("File \"" + aXmlFileMenu + "\" is not valid menu file. Element <menu> is missed.", 2);
                }

                XmlNode menu = nodes[0];
                nodes = menu.SelectNodes("node");
                foreach (XmlNode n in nodes)
                {
                    processMenuNodesForHHK(sw, n);
                }

                sw.WriteLine("</UL>\n</BODY></HTML>");
                sw.Close();
            }
        }

        /// <summary>
        /// Adds an index entry for a node that has both title and file, then recurses into its
        /// &lt;node&gt; children. A node missing either attribute returns at once, so its
        /// descendants are left out of the index too; an empty file attribute gives no entry, but
        /// its children are still visited.
        /// </summary>
        static void processMenuNodesForHHK(StreamWriter aSw, XmlNode aNode)
        {
            XmlAttribute titleAttr = aNode.Attributes["title"];
            XmlAttribute fileAttr = aNode.Attributes["file"];
            if (titleAttr == null || fileAttr == null)
                return;

            string title = "";
            string refer = "";
            string internalTitle;

            if (titleAttr != null && fileAttr != null)
            {
                title = titleAttr.Value;
                refer = fileAttr.Value;
                internalTitle = title;
                if (refer.Length > 0)
                {
                    aSw.WriteLine("\t<LI> <OBJECT type=\"text/sitemap\">\n\t\t<param name=\"Name\" value=\"" + internalTitle + "\">\n\t\t<param name=\"Name\" value=\"" + title + "\">");
                    if (refer.Length > 0)
                        aSw.WriteLine("\t\t<param name=\"Local\" value=\"" + makeNewExt(refer, ".html") + "\">");

                    aSw.WriteLine("\t\t</OBJECT>");
                }
            }

            XmlNodeList nodes = aNode.SelectNodes("node");
            if (nodes.Count > 0)
            {
                foreach (XmlNode n in nodes)
                {
                    processMenuNodesForHHK(aSw, n);
                }
            }
        }

        /// <summary>
        /// Prints the message, removes the temporary folder and ends the process with aRetCode.
        /// Callers never regain control, so code after a showError call may assume the checked
        /// condition held.
        /// </summary>
        static void showError(string aMsg, int aRetCode)
        {
            Console.WriteLine("-----------\nError: {0}\n-----------", aMsg);
            deleteTmpFolder();
            Environment.Exit(aRetCode);
        }

        static void checkFolder(string aPath)
        {
            if (!Directory.Exists(aPath))
                showError("Folder \"" + aPath + "\" not found.", 404);
        }
        static void checkFile(string aPath)
        {
            if (!File.Exists(aPath))
                showError("File \"" + aPath + "\" not found.", 404);
        }

        /// <summary>
        /// Prints the syntax and exits with code 0.
        /// </summary>
        static void usage()
        {
            Console.WriteLine(@"Wrong parameters.");
            Console.WriteLine(@"USAGE:");
            Console.WriteLine(@"export to CHM:  doc2chm.exe -c docPath docTitle xslForFilesPath defaultDocRelPath outChmPath");
            Console.WriteLine(@"export to HTML: doc2chm.exe -h docPath docTitle xslForFilesPath defaultDocRelPath outHtmlDir htmlTemplateFile xslForMenuPath");
            Environment.Exit(0);
        }

        /// <summary>
        /// Maps the kind and access of the first element under file/signature of an XML page to a
        /// number. Each kind has four consecutive values: public or unrecognised access first, then
        /// protected, private and internal; class gives 6 to 9, so a private class returns 8. A
        /// mod2 of delegate overrides the kind. A missing file, a missing signature, an unknown
        /// kind or any load error returns 0.
        /// </summary>
        static int getIconIndex(string xmlFilePath)
        {
            int retVal = 0;
            if (File.Exists(xmlFilePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(xmlFilePath);
                    XmlElement rootNode = xmlDoc.DocumentElement;
                    XmlNode sigParNode = rootNode.SelectSingleNode("file/signature");

                    if (sigParNode != null)
                    {
                        XmlNode sigNode = sigParNode.FirstChild;
                        if (sigNode != null)
                        {
                            string nodeName = sigNode.Name;
                            XmlNode sigAccessMod_1 = sigNode.SelectSingleNode("mod1");
                            string sigAccessMod = "public";
                            // An absent or empty mod1 counts as public.
                            if (sigAccessMod_1 != null && sigAccessMod_1.InnerText.Length > 0)
                                sigAccessMod = sigAccessMod_1.InnerText;

                            XmlNode sigMod2 = sigNode.SelectSingleNode("mod2");
                            if (sigMod2 != null && sigMod2.InnerText == "delegate")
                                nodeName = "delegate";

                            switch (nodeName)
                            {
                                case "class":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 7;
                                            break;
                                        case "private":
                                            retVal = 8;
                                            break;
                                        case "internal":
                                            retVal = 9;
                                            break;
                                        default:
                                            retVal = 6;
                                            break;
                                    }
                                    break;

                                case "interface":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 3;
                                            break;

                                        case "private":
                                            retVal = 4;
                                            break;

                                        case "internal":
                                            retVal = 5;
                                            break;

                                        default:
                                            retVal = 2;
                                            break;
                                    }
                                    break;

                                case "enum":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 11;
                                            break;
                                        case "private":
                                            retVal = 12;
                                            break;
                                        case "internal":
                                            retVal = 13;
                                            break;
                                        default:
                                            retVal = 10;
                                            break;
                                    }
                                    break;

                                case "struct":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 19;
                                            break;
                                        case "private":
                                            retVal = 20;
                                            break;
                                        case "internal":
                                            retVal = 21;
                                            break;
                                        default:
                                            retVal = 18;
                                            break;
                                    }
                                    break;

                                case "function":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 24;
                                            break;
                                        case "private":
                                            retVal = 25;
                                            break;
                                        case "internal":
                                            retVal = 26;
                                            break;
                                        default:
                                            retVal = 23;
                                            break;
                                    }
                                    break;

                                case "property":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 28;
                                            break;
                                        case "private":
                                            retVal = 29;
                                            break;
                                        case "internal":
                                            retVal = 30;
                                            break;
                                        default:
                                            retVal = 27;
                                            break;
                                    }
                                    break;

                                case "variable":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 32;
                                            break;
                                        case "private":
                                            retVal = 33;
                                            break;
                                        case "internal":
                                            retVal = 34;
                                            break;
                                        default:
                                            retVal = 31;
                                            break;
                                    }
                                    break;

                                case "event":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 36;
                                            break;
                                        case "private":
                                            retVal = 37;
                                            break;
                                        case "internal":
                                            retVal = 38;
                                            break;
                                        default:
                                            retVal = 35;
                                            break;
                                    }
                                    break;

                                case "union":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 40;
                                            break;
                                        case "private":
                                            retVal = 41;
                                            break;
                                        case "internal":
                                            retVal = 42;
                                            break;
                                        default:
                                            retVal = 39;
                                            break;
                                    }
                                    break;

                                case "delegate":
                                    switch (sigAccessMod)
                                    {
                                        case "protected":
                                            retVal = 15;
                                            break;
                                        case "private":
                                            retVal = 16;
                                            break;
                                        case "internal":
                                            retVal = 17;
                                            break;
                                        default:
                                            retVal = 14;
                                            break;
                                    }
                                    break;

                                default:
                                    retVal = 0;
                                    break;
                            }
                        }
                    }
                    else
                        retVal = 0;
                }
                catch (Exception)
                {
                    retVal = 0;
                }
            }
            return retVal;
        }
    }
}
