/*
 * Restores the main window's layout from application settings and saves it on close. It lays out
 * the editing panels on every resize, and stores each menu-tree node's expanded and selected state
 * as one character per node. It also runs the close sequence of SVN sync, settings, file, menu and
 * cleanup, and edits the HTML editor through mshtml selection ranges and browser editing commands.
 * Properties.Settings.Default.DocFolder is the shared base for every path built here.
 * _bResizingNow guards the resize path against re-entry. msgFilter.IsDhtmlFocused is cleared while
 * each modal dialog is open and restored afterwards.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Squirrel
{
partial class MainForm : Form
{

    /// <summary>
    /// An empty DocFolder defaults to a Documentation folder beside the executable. Location is
    /// restored only when a non-empty point was saved, and size only when a non-empty size was
    /// saved. WindowState is always applied. The splitters are set last, after the window size,
    /// because a SplitterDistance outside the container's current range throws.
    /// </summary>
    private void setFormPropertiesFromSettings()
    {
      if (Properties.Settings.Default.DocFolder.Length == 0)
        Properties.Settings.Default.DocFolder = Path.GetDirectoryName(Application.ExecutablePath)
                                                + "\\Documentation";
      if (Properties.Settings.Default.MainWndLoc != Point.Empty)
      {
        this.Location = Properties.Settings.Default.MainWndLoc;
        // Each axis is clamped separately so the window cannot open past the left or top edge: a
        // saved (-20, 40) becomes (0, 40).
        if (this.Location.X < 0)
          this.Location = new Point(0, this.Location.Y);
        if (this.Location.Y < 0)
          this.Location = new Point(this.Location.X, 0);
      }
      if (Properties.Settings.Default.MainWndSize != Size.Empty)
        this.Size = Properties.Settings.Default.MainWndSize;
      this.WindowState = Properties.Settings.Default.MainWndState;
      setLeftSplitterDistance();
      setRightSplitterDistance();
    }

    /// <summary>
    /// Tries the saved distance first. If that is out of range for the current size and throws, the
    /// left panel falls back to its minimum width. If that also fails, the splitter stays where it
    /// was.
    /// </summary>
    private void setLeftSplitterDistance()
    {
      try
      {
        splitContainer1.SplitterDistance = Properties.Settings.Default.LeftSplitterDistance;
      }
      catch (Exception)
      {
        try
        {
          splitContainer1.SplitterDistance = splitContainer1.Panel1MinSize;
        }
        catch (Exception)
        { }
      }
    }

    /// <summary>
    /// Fallback places the splitter as far right as allowed so Panel2 keeps exactly its minimum
    /// width. For example, width 800, Panel2MinSize 100 and SplitterWidth 4 give 696.
    /// </summary>
    private void setRightSplitterDistance()
    {
      try
      {
        splitContainer2.SplitterDistance = Properties.Settings.Default.RightSplitterDistance;
      }
      catch (Exception)
      {
        try
        {
          splitContainer2.SplitterDistance = splitContainer2.Width - splitContainer2.Panel2MinSize - splitContainer2.SplitterWidth;
        }
        catch (Exception)
        { }
      }
    }

    /// <summary>
    /// Puts the form into a no-project state: it disables editing buttons and menus, hides the
    /// second top-level menu and the editor area, and clears DocFolder.
    /// </summary>
    private void disableGUI()
    {
      toolStripButtonAdd.Enabled = false;
      toolStripButtonDel.Enabled = false;
      toolStripButtonEdit.Enabled = false;
      toolStripButtonSaveAll.Enabled = false;
      menuTreeContextMenu.Items[0].Enabled = false;
      // An empty DocFolder is replaced by the Documentation folder the next time
      // setFormPropertiesFromSettings runs.
      Properties.Settings.Default.DocFolder = "";
      projectItemsToolStripMenuItem.Enabled = false;
      toolsToolStripMenuItem.Enabled = false;
      MainMenuStrip.Items[1].Available = false;
      exportToolStripMenuItem.Enabled = saveAllToolStripMenuItem.Enabled = false;
      splitContainer2.Visible = false;
      labelCategoryItem.Visible = false;
      linkLabelAddProperties.Visible = false;
      foreach (ToolStripItem s in toolStripTree.Items)
        s.Enabled = false;
    }

    private string getSamplesDir()
    {
      string sDoc = Path.GetDirectoryName(Application.ExecutablePath);
      sDoc += "\\Samples";
      return sDoc;
    }

    /// <summary>
    /// Switches DocFolder to the Samples folder only when that folder exists, and returns whether
    /// it switched. The XSLT template name changes only when the template file is present there;
    /// otherwise the previous name is kept.
    /// </summary>
    private bool openSamplesDir()
    {
      string sDoc = getSamplesDir();
      if (Directory.Exists(sDoc))
      {
        Properties.Settings.Default.DocFolder = sDoc;
        if (File.Exists(sDoc + "\\_TemplateMSDN.xsl"))
          Properties.Settings.Default.XsltTemplateName = "_TemplateMSDN.xsl";
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sets the panel minimum sizes that the splitter fallbacks above rely on. It then lines up the
    /// variable-type controls with comboBoxClassType and puts the file-type pair 6 px below the
    /// variable-type combo: top 20 and height 21 give 47.
    /// </summary>
    private void setInitControlsValues()
    {
      splitContainer1.Panel1MinSize = 150;
      splitContainer2.Panel2MinSize = 100;
 
      labelVarType.Top = comboBoxClassType.Top;
      comboBoxVarType.Top = comboBoxClassType.Top;
      groupBoxProperty.Top = comboBoxClassType.Top;
      comboBoxVarTypeFile.Top = labelVarTypeFile.Top =
        comboBoxVarType.Top + comboBoxVarType.Height + 6;

      // The first node is selected only if the tree has any nodes. The preview browser gets a
      // blank page so it has a document to work with.
      fileTreeView.ExpandAll();
      if (fileTreeView.Nodes.Count > 0)
        fileTreeView.SelectedNode = fileTreeView.Nodes[0];
      webBrowserPreview.Navigate("about:blank");
    }

    /// <summary>
    /// The toolbar button and the menu item both follow the single TrackSvn setting.
    /// </summary>
    private void enableSvnButton()
    {
      toolStripButtonSvnProcess.Enabled = sVNProcessToolStripMenuItem.Enabled =
        Properties.Settings.Default.TrackSvn;
    }

    /// <summary>
    /// Handlers are attached before the filter is registered so they are in place for the first
    /// message. unsubscribeMessageFilterHandlers removes them with new delegates to the same
    /// methods, which works because delegate equality compares target and method.
    /// </summary>
    private void addMessageFilter()
    {
      msgFilter.tabPressedHandler += new OnTabPressed(OnTabPressed_Handler);
      msgFilter.pasteTextHandler += new OnPasteText(OnPasteText_Handler);
      msgFilter.f5Handler += new OnF5(OnF5_Handler);
      msgFilter.keysHandler += new KeysHandler(onKeys_Handler);
      Application.AddMessageFilter(msgFilter);
    }

    /// <summary>
    /// A splitter moved by the user triggers a full relayout. Moves caused by MainForm_Resize
    /// itself are ignored through _bResizingNow, because resizePanels changes splitContainer1's
    /// size and could otherwise re-enter.
    /// </summary>
    private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
    {
      if (_bResizingNow == false)
        MainForm_Resize(null, EventArgs.Empty);
    }

    /// <summary>
    /// resizePanels must run first because it returns the size change that every later step uses to
    /// shift its controls.
    /// </summary>
    private void MainForm_Resize(object sender, EventArgs e)
    {
      _bResizingNow = true;

      Point offset = resizePanels();
      resizeCommonControls(offset);
      resizePanel1Title(offset);
      resizePanel2Signature(offset);
      resizePanel3Parameter(offset);
      resizePanel4Base(offset);
      resizePanel5Return(offset);
      resizePanel6Exception(offset);
      resizePanel7Remarks(offset);
      resizePanel8Sample(offset);
      resizePanel9Seealso(offset);

      _bResizingNow = false;
    }

    /// <summary>
    /// Makes splitContainer1 fill the client area below the menu and toolbar. All eleven content
    /// panels are stacked on one spot in splitContainer2.Panel1, at (0, 35), with the same size, so
    /// only the visible one matters. The return value is panel1Title's size change as a Point:
    /// going from 500x400 to 560x380 returns (60, -20).
    /// </summary>
    private Point resizePanels()
    {
      int offsetHeight = toolStripTree.Height + MainMenuStrip.Height;
      // splitContainer1 is a main window client area excluding menu and toolbar
      splitContainer1.Location = new Point(0, offsetHeight);
      splitContainer1.Width = this.ClientSize.Width;
      splitContainer1.Height = this.ClientSize.Height - offsetHeight;
      Size oldSize = panel1Title.Size;
      int width = splitContainer2.Panel1.ClientRectangle.Width;
      int height = splitContainer2.Panel1.ClientRectangle.Height;
      // Left and Top are set identically for all eleven panels, leaving a 35 px strip at the top
      // of Panel1.
      panel1Title.Left = panel2Signature.Left = panel3Parameter.Left = panel4Base.Left 
          = panel5Return.Left = panel6Exception.Left = panel7Remarks.Left 
          = panel8Sample.Left = panel9Seealso.Left = panelAPreview.Left = panelBAddNew.Left = 0;
      panel1Title.Top = panel2Signature.Top = panel3Parameter.Top = panel4Base.Top
        = panel5Return.Top = panel6Exception.Top = panel7Remarks.Top = panel8Sample.Top = panel9Seealso.Top
        = panelAPreview.Top = panelBAddNew.Top = 35;
      panel1Title.Size = panel2Signature.Size = panel3Parameter.Size = panel4Base.Size 
        = panel5Return.Size = panel6Exception.Size = panel7Remarks.Size 
        = panel8Sample.Size = panel9Seealso.Size = panelAPreview.Size =  panelBAddNew.Size 
        = new Size(width, height - 35);
      return new Point(panel1Title.Size - oldSize);
    }

    /// <summary>
    /// Centers the category label and the add-properties link as one block in
    /// splitContainer1.Panel2, with the link directly under the label. It passes only the
    /// horizontal part of the offset to moveControlH for the two page buttons.
    /// </summary>
    private void resizeCommonControls(Point offset)
    {
      Point pt = Point.Empty;
      // For example, a 600 px wide panel and a 200 px label give X = 200.
      pt.X = (splitContainer1.Panel2.Width - labelCategoryItem.Width) / 2;
      pt.Y = (splitContainer1.Panel2.Height - labelCategoryItem.Height - linkLabelAddProperties.Height) / 2;
      labelCategoryItem.Location = pt;
      pt.X = (splitContainer1.Panel2.Width - linkLabelAddProperties.Width) / 2;
      pt.Y = labelCategoryItem.Bottom;
      linkLabelAddProperties.Location = pt;
      moveControlH(buttonNextPage, offset.X);
      moveControlH(buttonPrevPage, offset.X);
    }

    /// <summary>
    /// Encodes the node and its descendants in pre-order, one character per node: E/e for expanded
    /// selected/unselected, and C/c for collapsed selected/unselected. For example, an expanded
    /// root whose second of two collapsed children is selected gives "ecC".
    /// </summary>
    private string getNodeState(TreeNode n)
    {
      string sState = "";
      if (n.IsExpanded)
        sState += n.IsSelected ? "E" : "e";
      else
        sState += n.IsSelected ? "C" : "c";
      if (n.Nodes.Count > 0)
      {
        foreach (TreeNode child in n.Nodes)
          sState += getNodeState(child);
      }
      return sState;
    }

    /// <summary>
    /// The string follows the tree's shape at save time, so it restores correctly only while the
    /// menu tree keeps the same node order and count.
    /// </summary>
    private string getTreeNodesState()
    {
      string sState = "";
      foreach (TreeNode n in menuTreeView.Nodes)
        sState += getNodeState(n);
      return sState;
    }

    /// <summary>
    /// Reads the saved string in the same pre-order walk that produced it, one character per node.
    /// The selected node found during the walk is then selected and scrolled into view. initSelNode
    /// is applied whenever it is non-null, even if no saved state was read.
    /// </summary>
    private void setTreeNodesState()
    {
      string sState = Properties.Settings.Default.MenuNodesState;
      if (!string.IsNullOrEmpty(sState))
      {
        foreach (TreeNode n in menuTreeView.Nodes)
          setNodeState(n, ref sState);
      }
      if (initSelNode != null)
      {
        menuTreeView.SelectedNode = initSelNode;
        menuTreeView.SelectedNode.EnsureVisible();
      }
    }

    /// <summary>
    /// Requires a non-empty string because s[0] is read first. Collapse(true) leaves children in
    /// their current state, so each child's own character decides it later. Unknown characters
    /// change nothing but are still consumed. Once only one character remains it is not removed:
    /// this node's children are skipped, and any later sibling rereads that last character.
    /// </summary>
    private void setNodeState(TreeNode n, ref string s)
    {
      switch (s[0])
      {
        case 'E':
          initSelNode = n;
          n.Expand();
          break;
        case 'e':
          n.Expand();
          break;
        case 'C':
          initSelNode = n;
          n.Collapse(true);
          break;
        case 'c':
          n.Collapse(true);
          break;
      }
      if (s.Length > 1)
        s = s.Substring(1);
      else
        return;
      if (n.Nodes.Count > 0)
      {
        foreach (TreeNode child in n.Nodes)
          setNodeState(child, ref s);
      }
    }

    /// <summary>
    /// SVN sync comes first so that choosing Cancel in its prompt aborts the close before anything
    /// is saved. After that, settings, the current file if needed and the menu are saved, then
    /// handlers and the message filter are released.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (synchronizeSvn() == false)
      {
        e.Cancel = true;
        return;
      }
      saveSettings();
      if (needSave())
        saveFile();
      saveMenu();
      cleanUp();
    }

    /// <summary>
    /// Removing the message filter keeps it from receiving application messages after the form is
    /// gone.
    /// </summary>
    private void cleanUp()
    {
      splitContainer1.Visible = false;
      unsubscribeHandlers();
      Application.RemoveMessageFilter(msgFilter);
    }

    private void unsubscribeHandlers()
    {
      unsubscribeDhtmlHandlers(webBrowser1Description);
      unsubscribeDragDropHandlers();
      unsubscribeMessageFilterHandlers();
    }

    private void unsubscribeMessageFilterHandlers()
    {
      msgFilter.tabPressedHandler -= new OnTabPressed(OnTabPressed_Handler);
      msgFilter.pasteTextHandler -= new OnPasteText(OnPasteText_Handler);
      msgFilter.f5Handler -= new OnF5(OnF5_Handler);
      msgFilter.keysHandler -= new KeysHandler(onKeys_Handler);
    }

    private void unsubscribeDragDropHandlers()
    {
      menuTreeView.ItemDrag -= new ItemDragEventHandler(menuTreeView_ItemDrag);
      menuTreeView.DragEnter -= new DragEventHandler(menuTreeView_DragEnter);
      menuTreeView.DragOver -= new DragEventHandler(menuTreeView_DragOver);
      menuTreeView.DragDrop -= new DragEventHandler(menuTreeView_DragDrop);
      menuTreeView.DragLeave -= new EventHandler(menuTreeView_DragLeave);
      fileTreeView.ItemDrag -= new ItemDragEventHandler(fileTreeView_ItemDrag);
      fileTreeView.DragEnter -= new DragEventHandler(fileTreeView_DragEnter);
      fileTreeView.DragOver -= new DragEventHandler(fileTreeView_DragOver);
      fileTreeView.DragDrop -= new DragEventHandler(fileTreeView_DragDrop);
      fileTreeView.DragLeave -= new EventHandler(fileTreeView_DragLeave);
    }

    /// <summary>
    /// Enter and Leave are reached through the Control cast. The mouse events hang off b.Document,
    /// so the browser must still have a document here.
    /// </summary>
    private void unsubscribeDhtmlHandlers(WebBrowser b)
    {
      ((Control)b).Enter -= new EventHandler(axDHTMLEdit_Enter);
      ((Control)b).Leave -= new EventHandler(axDHTMLEdit_Leave);
      b.GotFocus -= new EventHandler(axDHTMLEdit_GotFocus);
      b.Document.MouseDown -= new HtmlElementEventHandler(axDHTMLEdit_MouseDown);
      b.Document.MouseUp -= new HtmlElementEventHandler(axDHTMLEdit_MouseUp);
      b.PreviewKeyDown -= new PreviewKeyDownEventHandler(axDHTMLEdit_PreviewKeyDown);
    }

    /// <summary>
    /// Pumps the message loop with DoEvents until the browser is idle and complete, so other event
    /// handlers can run while the caller is blocked in this loop.
    /// </summary>
    private void waitFor(WebBrowser b)
    {
      while (b.IsBusy || b.ReadyState != WebBrowserReadyState.Complete)
        Application.DoEvents();
    }

    /// <summary>
    /// Tree state, window state and splitter distances are always saved. Location and size are
    /// saved only when not maximized, so a later restore returns to the normal bounds. Negative
    /// coordinates, such as those a minimized window may report, are clamped to 0 by
    /// setFormPropertiesFromSettings.
    /// </summary>
    private void saveSettings()
    {
      Properties.Settings.Default.MenuNodesState = getTreeNodesState();
      Properties.Settings.Default.MainWndState = this.WindowState;
      if (Properties.Settings.Default.MainWndState != FormWindowState.Maximized)
      {
        Properties.Settings.Default.MainWndLoc = this.Location;
        Properties.Settings.Default.MainWndSize = this.Size;
      }
      Properties.Settings.Default.LeftSplitterDistance = splitContainer1.SplitterDistance;
      Properties.Settings.Default.RightSplitterDistance = splitContainer2.SplitterDistance;
      Properties.Settings.Default.Save();
    }

    /// <summary>
    /// Does nothing and returns true when the menu tree is empty. Otherwise it registers _Menu.xml
    /// and _Types.xml with SVN. When tracking is on and an update is pending, the user chooses:
    /// Cancel returns false and stops the close, No skips svnProceed, and Yes proceeds. With
    /// tracking off, svnProceed is still called, with false.
    /// </summary>
    private bool synchronizeSvn()
    {
      if (menuTreeView.Nodes.Count > 0)
      {
        bool doProceed = true;
        Utils.svnAddFile(Properties.Settings.Default.DocFolder + "\\"
                          + "_Menu.xml");
        Utils.svnAddFile(Properties.Settings.Default.DocFolder + "\\"
                          + "_Types.xml");

        if (Properties.Settings.Default.TrackSvn && Utils.svnNeedUpdate())
        {
          const string sMsg = "Do you want added/deleted files to be synchronized with SVN?";
          DialogResult res = MessageBox.Show(sMsg, "Warning", 
                                            MessageBoxButtons.YesNoCancel, 
                                            MessageBoxIcon.Question);
          if (res == DialogResult.Cancel)
            return false;
          if (res == DialogResult.No)
            doProceed = false;
        }
        if (doProceed)
          Utils.svnProceed(Properties.Settings.Default.TrackSvn);
      }
      return true;
    }

    private void linkLabelAddProperties_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      toolStripButtonEdit.PerformClick();
    }

    private void radioButtonRead_CheckedChanged(object sender, EventArgs e)
    {
      updateSignature();
    }

    /// <summary>
    /// _blockTextChange suppresses this handler while the radio buttons are changed
    /// programmatically. Otherwise the file tree, visible signature fields, node icon and signature
    /// are refreshed in that order.
    /// </summary>
    private void radioButtonFunc_CheckedChanged(object sender, EventArgs e)
    {
      if (_blockTextChange)
        return;
      rebuildFileTree();
      updateVisibleSignatureFields();
      updateCurrentNodeIcon();
      updateSignature();
    }

    /// <summary>
    /// The Up key is marked handled, and the tree's own handling suppressed, only when
    /// selectPrevFileTreeNode reports success.
    /// </summary>
    private void MainForm_KeyDown(object sender, KeyEventArgs e)
    {
      if ( e.KeyCode == Keys.Up && fileTreeView.Focused )
      {
        bool bRes = selectPrevFileTreeNode();
        e.SuppressKeyPress = e.Handled = bRes;
      }
    }

    private void squirrelHelpToolStripMenuItem_Click(object sender, EventArgs e)
    {
      openHelpFile();
    }

    /// <summary>
    /// Opens the help file next to the executable through the shell's file association, or warns if
    /// the file is missing.
    /// </summary>
    private void openHelpFile()
    {
      string sFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\Squirrel.chm";
      if (File.Exists(sFileName))
        Process.Start(sFileName);
      else
      {
        string sMsg = "Can't find file\n\"" + sFileName + "\"" + Environment.NewLine + "Try to reinstall application.";
        MessageBox.Show(sMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    /// <summary>
    /// Focus state is saved, cleared for the dialog's lifetime and restored after it closes. A
    /// rooted image path outside DocFolder is copied into DocFolder first; the prefix test
    /// normalizes slashes but is case-sensitive. Relative paths are used as given.
    /// </summary>
    private void toolStripButtonAddImg_Click(object sender, EventArgs e)
    {
      ImgForm dlg = prepareImgForm();
      bool isDhtmlFocused = msgFilter.IsDhtmlFocused;
      msgFilter.IsDhtmlFocused = false;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        string imgPath = dlg.ImgFullPath;
        if ( Path.IsPathRooted(imgPath) && !imgPath.Replace('/', '\\').StartsWith( Properties.Settings.Default.DocFolder.Replace('/', '\\') ))
          imgPath = makeLocalImgCopy(imgPath);
        Utils.svnAddImg(imgPath);
        dhtml_insertImage(imgPath, dlg.ImgAlt);
      }
      dlg.Dispose();
      msgFilter.IsDhtmlFocused = isDhtmlFocused;
      refreshDhtmlToolbar();
    }

    /// <summary>
    /// Copies into the DocFolder root and avoids overwriting by appending a counter. If "pic.png"
    /// exists, it tries "pic1.png", then "pic2.png", and so on, and returns the full path that was
    /// used.
    /// </summary>
    private string makeLocalImgCopy(string imgPath)
    {
      string dstFolder = Properties.Settings.Default.DocFolder;
      string imgFileName = Path.GetFileNameWithoutExtension(imgPath);
      string imgExt = Path.GetExtension(imgPath);
      int n = 1;
      string fullNewImgPath = dstFolder + "\\" + imgFileName + imgExt;
      while (File.Exists(fullNewImgPath))
      {
        string newImgFileName = imgFileName + n.ToString();
        fullNewImgPath = dstFolder + "\\" + newImgFileName + imgExt;
        ++n;
      }
      File.Copy(imgPath, fullNewImgPath);
      return fullNewImgPath;
    }

    private ImgForm prepareImgForm()
    {
      ImgForm dlg = new ImgForm();
      dlg.BaseDir = Properties.Settings.Default.DocFolder;
      string nodeFolder = Path.GetDirectoryName(getFileFromNodeTag(menuTreeView.SelectedNode));
      if (nodeFolder != "")
        dlg.BaseDir = Properties.Settings.Default.DocFolder + "\\" + nodeFolder;

      string src = "", alt = "";
      dhtml_getImageProperties(ref src, ref alt);
      if (src.ToLower().StartsWith("file:///"))
        src = src.Substring(8);
      dlg.ImgPath = src;
      dlg.ImgAlt = alt;
      return dlg;
    }

    /// <summary>
    /// Both outputs stay empty unless the current element is an img tag.
    /// </summary>
    private void dhtml_getImageProperties(ref string imgUrl, ref string imgAlt)
    {
      imgUrl = imgAlt = "";
      mshtml.IHTMLElement curHtmlElement = getCurHtmlElement();
      if (curHtmlElement.tagName.ToLower() == "img")
      {
        imgUrl = (string)curHtmlElement.getAttribute("src", 2);
        imgAlt = (string)curHtmlElement.getAttribute("alt", 2);
      }
    }

    // Returns the active document's selection.
    private mshtml.IHTMLSelectionObject getActiveDHTMSelection()
    {
      mshtml.IHTMLDocument2 xDoc2 = (mshtml.IHTMLDocument2)getActiveDHTM().Document.DomDocument;
      return xDoc2.selection;
    }

    /// <summary>
    /// Builds the img tag with the URL and alt text inserted as given. When exactly one control is
    /// selected, a non-image element is replaced by the new image, and an existing image just gets
    /// new src and alt attributes. A text selection or caret has the tag pasted over it. Any
    /// exception ends the insert silently.
    /// </summary>
    private void dhtml_insertImage(string imgUrl, string imgAlt)
    {
      string sImgHtml =
            "<img src=\"" + imgUrl + "\" " +
            "alt=\"" + imgAlt + "\" " +
            "border=\"0\">";
      // Getting the Document's selection.
      mshtml.IHTMLSelectionObject curSelection = getActiveDHTMSelection();
      // Creating a range from the Selection. (actual user selected text or content)
      object curSelectionRange = null;
      try
      {
        curSelectionRange = curSelection.createRange();
        if (curSelectionRange is mshtml.IHTMLControlRange)
        {
          mshtml.IHTMLControlRange oCR = (mshtml.IHTMLControlRange)curSelectionRange;
          int nRanges = oCR.length;
          if (nRanges == 1)
          {
            mshtml.IHTMLElement oCtlElm = oCR.item(0);
            if (oCtlElm.tagName.ToLower() != "img")
              oCtlElm.outerHTML = sImgHtml;
            else
            {
              oCtlElm.setAttribute("src", imgUrl, 0);
              oCtlElm.setAttribute("alt", imgAlt, 0);
            }
          }
        }
        else
        {
          // It is either empty content or text, so we will use a TextRange object
          // to manipulate it.
          mshtml.IHTMLTxtRange curTxtRange = (mshtml.IHTMLTxtRange)curSelectionRange;
          // Embedding the selector-pair into the user's selection.
          curTxtRange.pasteHTML(sImgHtml);
        }
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// The current link is read before the dialog opens. For a custom link, its visible text is
    /// replaced only when that text still equals the name the file list gives for the link's old
    /// path.
    /// </summary>
    private void toolStripButtonAddLink_Click(object sender, EventArgs e)
    {
      LinkForm dlg = prepareLinkForm();
      TextPair oldLinkTp = dhtml_getCurrentLink();
      bool isDhtmlFocused = msgFilter.IsDhtmlFocused;
      msgFilter.IsDhtmlFocused = false;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        string sLinkPath = dlg.LinkUrl;
        string sLinkName = dlg.DefaultLinkText;
        bool replaceLinkText = false;
        if(dlg.IsCustomLink)
          replaceLinkText = checkIfNeedToReplaceLinkText(oldLinkTp);
        dhtml_insertLink(sLinkPath, sLinkName, replaceLinkText);
      }
      dlg.Dispose();
      msgFilter.IsDhtmlFocused = isDhtmlFocused;
      refreshDhtmlToolbar();
    }

    /// <summary>
    /// Looks up the old link's path in comboBoxParamFile, ignoring case, and returns true only when
    /// the old text equals that item's name. For example, old ("a/b.html", "B Class") with an item
    /// ("a/b.html", "B Class") gives true; if the link text was edited to "see here", it gives
    /// false.
    /// </summary>
    private bool checkIfNeedToReplaceLinkText(TextPair tpOldLink)
    {
      bool replaceLinkText = false;
      string strLinkTextFromFileItems = null;
      for (int i = 0; i < comboBoxParamFile.Items.Count; ++i )
      {
        TextPair item = (TextPair)comboBoxParamFile.Items[i];
        if (item.Path.ToLower() == tpOldLink.Path.ToLower())
        {
          strLinkTextFromFileItems = item.Name;
          break;
        }
      }
      replaceLinkText = (tpOldLink.Name == strLinkTextFromFileItems);
      return replaceLinkText;
    }

    /// <summary>
    /// The dialog's link list is a copy of comboBoxParamFile's items, and its URL is pre-filled
    /// with the current link's path made relative to DocFolder.
    /// </summary>
    private LinkForm prepareLinkForm()
    {
      LinkForm dlg = new LinkForm();
      dlg.BaseDir = Properties.Settings.Default.DocFolder;
      string nodeFolder = Path.GetDirectoryName( getFileFromNodeTag(menuTreeView.SelectedNode) );
      if (nodeFolder != "")
        dlg.BaseDir = Properties.Settings.Default.DocFolder + "\\" + nodeFolder;
      dlg.comboBoxLinks.Items.Clear();
      foreach (object o in comboBoxParamFile.Items)
        dlg.comboBoxLinks.Items.Add(o);

      TextPair tp = dhtml_getCurrentLink();
      tp.Path= getLocalPath(tp.Path);
      dlg.LinkUrl = tp.Path;
      return dlg;
    }

    private string getLocalPath(string path)
    {
      if (path.ToLower().StartsWith("file:///"))
        path = path.Substring(8);
      string sAbsDstPath = Properties.Settings.Default.DocFolder + "\\";
      string sAbsDstUnixPath = sAbsDstPath.Replace('\\', '/');
      if (path.ToLower().StartsWith(sAbsDstPath.ToLower()))
        path = path.Substring(sAbsDstPath.Length);
      if (path.ToLower().StartsWith(sAbsDstUnixPath.ToLower()))
        path = path.Substring(sAbsDstUnixPath.Length);
      return path;
    }

    /// <summary>
    /// Finds a link in one of three ways: a single selected control that is an anchor or sits
    /// directly inside one; a text range whose parent is an anchor; or the first anchor with a
    /// double-quoted href in the selected HTML. It returns TextPair.Empty when nothing matches or
    /// anything throws.
    /// </summary>
    private TextPair dhtml_getCurrentLink()
    {
        TextPair res = TextPair.Empty;
        // Getting the Document's selection.
        mshtml.IHTMLSelectionObject curSelection = getActiveDHTMSelection();
        // Creating a range.
        object curSelectionRange = null;
        try
        {
          curSelectionRange = curSelection.createRange();
          if (curSelectionRange is mshtml.IHTMLControlRange)
          {
            mshtml.IHTMLControlRange oCR = (mshtml.IHTMLControlRange)curSelectionRange;
            int nRanges = oCR.length;
            if (nRanges == 1)
            {
              mshtml.IHTMLElement oCtlElm = oCR.item(0);
              mshtml.IHTMLElement linkElem = null;
              if (String.Compare(oCtlElm.tagName, "a", /*ignoreCase =*/true) == 0)
                linkElem = oCtlElm;
              else if (String.Compare(oCtlElm.parentElement.tagName, "a", /*ignoreCase =*/true) == 0)
                linkElem = oCtlElm.parentElement;
              if (linkElem != null)
              {
                string sUrl = (string)linkElem.getAttribute("href", 2);
                res.Path = sUrl != null ? sUrl : "";
                res.Name = linkElem.innerText;
                return res;
              }
            }
            return res;
          }
          else
          {
            mshtml.IHTMLTxtRange curTxtRange = (mshtml.IHTMLTxtRange)curSelectionRange;
            mshtml.IHTMLElement parentElement = curTxtRange.parentElement();
            if (String.Compare(parentElement.tagName, "a", /*ignoreCase =*/true) == 0)
            {
              string sUrl = (string)parentElement.getAttribute("href", 2);
              res.Path = sUrl != null ? sUrl : "";
              res.Name = parentElement.innerText;
              return res;
            }

            string sHtml = curTxtRange.htmlText;
            // For example, '<a class="x" href="b.html">B</a>' gives Path "b.html" and Name "B".
            // The pattern needs at least one character between "a" and "href".
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(sHtml,
              @"<a[^>]+href\s*=\s*""([^""]*)"".*?>(.*?)</a>",
              System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m.Success)
            {
                res.Path = m.Groups[1].Value != null ? m.Groups[1].Value : "";
                res.Name = m.Groups[2].Value != null ? m.Groups[2].Value : "";
                return res;
            }
          }
          return res;
        }
        catch (Exception)
        {
          return res;
        }
    }

    /// <summary>
    /// When no link text is given, the URL is used as the text.
    /// </summary>
    private void dhtml_insertLink(string sUrl, string sDefaultLinkText, bool bReplaceLinkText)
    {
      if (string.IsNullOrEmpty(sDefaultLinkText))
        sDefaultLinkText = sUrl;
      // Getting the Document's selection.
      mshtml.IHTMLSelectionObject curSelection = getActiveDHTMSelection();
      // Creating a range from the Selection. (actual user selected text or content)
      object curSelectionRange = null;
      try
      {
        curSelectionRange = curSelection.createRange();

        // Checking if the range is a control.
        if (curSelectionRange is mshtml.IHTMLControlRange)
        {
          // If the selected control is already inside an anchor, that anchor is rebuilt with the
          // new href and its content kept. Otherwise the control itself is wrapped in a new
          // anchor.
          mshtml.IHTMLControlRange oCR = (mshtml.IHTMLControlRange)curSelectionRange;
          int nRanges = oCR.length;
          if (nRanges == 1)
          {
            mshtml.IHTMLElement oCtlElm = oCR.item(0);
            mshtml.IHTMLElement parentElem = oCtlElm.parentElement;
            if (String.Compare(parentElem.tagName, "a", /*ignoreCase =*/true) == 0)
            {
              string sHref = "<a href=\"" + sUrl + "\">" + parentElem.innerHTML + "</a>";
              parentElem.outerHTML = sHref;
            }
            else
            {
              string sHref = "<a href=\"" + sUrl + "\">" + oCtlElm.outerHTML + "</a>";
              oCtlElm.outerHTML = sHref;
            }
          }
        }
        else
        {
          mshtml.IHTMLTxtRange curTxtRange = (mshtml.IHTMLTxtRange)curSelectionRange;

          // A bare caret is widened to the surrounding word and trailing spaces are trimmed: a
          // caret inside "hello world" selects "hello " and then "hello".
          if (string.IsNullOrEmpty(curTxtRange.text))
          {
            curTxtRange.expand("word");
            if (!string.IsNullOrEmpty(curTxtRange.text))
            {
              // Deleting last symbol if it is not a part of word
              while (curTxtRange.text != null 
                     && curTxtRange.text[curTxtRange.text.Length - 1] == ' ')
                curTxtRange.moveEnd("character", -1);

              curTxtRange.select();
            }
          }

          mshtml.IHTMLElement parentElement = curTxtRange.parentElement();
          // Inside an existing anchor, a non-empty URL rebuilds the anchor, keeping its inner HTML
          // or replacing it with the default text. An empty URL unwraps the link and leaves its
          // content in place.
          if (String.Compare(parentElement.tagName, "a", /*ignoreCase =*/true) == 0)
          {
            string s;
            if (!string.IsNullOrEmpty(sUrl))
            {
              if (bReplaceLinkText)
                s = "<a href=\"" + sUrl + "\">" + sDefaultLinkText + "</a>";
              else
                s = "<a href=\"" + sUrl + "\">" + parentElement.innerHTML + "</a>";
            }
            else
              s = parentElement.innerHTML;
            parentElement.outerHTML = s;
          }
          else
          {
            string sHtml = curTxtRange.htmlText;
            if (string.IsNullOrEmpty(sHtml) || bReplaceLinkText)
              sHtml = sDefaultLinkText;
            // Plain text with no angle brackets is pasted as a new anchor. A selection containing
            // markup goes through the CreateLink editing command instead, so the browser wraps the
            // formatted content.
            if (sHtml.IndexOf('<') == -1 && sHtml.IndexOf('>') == -1)
              curTxtRange.pasteHTML("<a href=\"" + sUrl + "\">" + sHtml + "</a>");
            else
            {
              const string sCommandId = "CreateLink";
              object sVal = sUrl;
              getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, sVal);
            }
          }
        }
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// When called from either add-table menu item, it does nothing while any add-cell, add-column
    /// or add-row item is visible. The dialog opens only if the toolbar button is enabled, with 3
    /// rows and 3 columns pre-filled, and the toolbar is refreshed in every case.
    /// </summary>
    private void toolStripButtonAddTable_Click(object sender, EventArgs e)
    {
      bool dontAdd = (addCellItem.Visible || addColItem.Visible || addRowItem.Visible 
                    || mainMenuAddCellItem.Visible || mainMenuAddColItem.Visible || mainMenuAddRowItem.Visible);
      if ( sender is ToolStripMenuItem && (sender == addTableItem || sender == mainMenuAddTableItem) )
      {
        if (dontAdd)
          return;
      }
      if (toolStripButtonAddTable.Enabled)
      {
        TableForm dlg = new TableForm();
        dlg.textBoxColumns.Text = "3";
        dlg.textBoxRows.Text = "3";
        bool isDhtmlFocused = msgFilter.IsDhtmlFocused;
        msgFilter.IsDhtmlFocused = false;
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          int rows = Convert.ToInt32(dlg.textBoxRows.Text);
          int cols = Convert.ToInt32(dlg.textBoxColumns.Text);
          insertTable(rows, cols);
        }
        dlg.Dispose();
        msgFilter.IsDhtmlFocused = isDhtmlFocused;
      }
      refreshDhtmlToolbar();
    }

    /// <summary>
    /// A control selection has its first selected element replaced by the table. A text selection
    /// or caret has the table pasted in. Exceptions end the insert silently.
    /// </summary>
    private void insertTable(int trs, int tds)
    {
      string sHtml = createTableHtml(trs, tds);
      // Getting the Document's selection.
      mshtml.IHTMLSelectionObject curSelection = getActiveDHTMSelection();
      // Creating a range from the Selection. (actual user selected text or content)
      object curSelectionRange = null;
      try
      {
        curSelectionRange = curSelection.createRange();
        mshtml.IHTMLElement oCtlElm = null;
        // Checking if the range is a control.
        if (curSelectionRange is mshtml.IHTMLControlRange)
        {
          mshtml.IHTMLControlRange oCR = (mshtml.IHTMLControlRange)curSelectionRange;
          int nRanges = oCR.length;
          if (nRanges != 0)
            oCtlElm = oCR.item(0);
          oCtlElm.outerHTML = sHtml;
        }
        else
        {
          // It is either empty content or text, so we will use a TextRange object
          // to manipulate it.
          mshtml.IHTMLTxtRange curTxtRange = (mshtml.IHTMLTxtRange)curSelectionRange;
          curTxtRange.pasteHTML(sHtml);
        }
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// For example, (2, 3) gives two &lt;tr&gt; rows of three empty &lt;td&gt; cells inside
    /// &lt;table&gt;. Zero rows gives "&lt;table&gt;&lt;/table&gt;".
    /// </summary>
    private string createTableHtml(int trs, int tds)
    {
      string sHtml = "<table>";
      for (int i = 0; i < trs; ++i)
      {
          sHtml += "<tr>";
          for (int j = 0; j < tds; ++j)
              sHtml += "<td></td>";
          sHtml += "</tr>";
      }
      sHtml += "</table>";
      return sHtml;
    }

    /// <summary>
    /// Each formatting button runs one editing command on the active document and then refreshes
    /// the toolbar so the button states match the new formatting.
    /// </summary>
    private void toolStripButtonBold_Click(object sender, EventArgs e)
    {
      const string sCommandId = "Bold";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }

    private void toolStripButtonItalic_Click(object sender, EventArgs e)
    {
      const string sCommandId = "Italic";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }

    private void toolStripButtonUnderline_Click(object sender, EventArgs e)
    {
      const string sCommandId = "Underline";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }

    private void toolStripButtonAlignLeft_Click(object sender, EventArgs e)
    {
      const string sCommandId = "JustifyLeft";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }

    private void toolStripButtonAlignCenter_Click(object sender, EventArgs e)
    {
      const string sCommandId = "JustifyCenter";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }
    
    private void toolStripButtonAlignRight_Click(object sender, EventArgs e)
    {
      const string sCommandId = "JustifyRight";
      getActiveDHTM().Document.ExecCommand(sCommandId, /*ShowUI =*/false, null);
      refreshDhtmlToolbar();
    }

    /// <summary>
    /// Toggles the block around the cursor between an h6 heading and a normal paragraph, based on
    /// the element that getH6orPParent returns. The FormatBlock command is used when its status is
    /// neither disabled nor unsupported. Otherwise the element's outerHTML is rewritten from its
    /// innerText, which drops any inline markup inside the block.
    /// </summary>
    private void toolStripButtonCode_Click(object sender, EventArgs e)
    {
      mshtml.IHTMLElement he = getCurHtmlElement();
      he = getH6orPParent(he);
      string cmdVal = "Heading 6";
      // For example, a caret inside an h6 gives "Normal", so the block becomes a paragraph;
      // anything else becomes "Heading 6".
      if ( he != null && he.tagName.ToLower() == "h6" )
          cmdVal = "Normal";
      DHTMLCommandState res = getCommandStatus("FormatBlock");
      if ( res != DHTMLCommandState.DECMDF_DISABLED && res != DHTMLCommandState.DECMDF_NOTSUPPORTED )
          getActiveDHTM().Document.ExecCommand("FormatBlock", false, cmdVal);
      else if(he != null)
      {
          if ( cmdVal != "Normal" )
              he.outerHTML = "<h6>" + he.innerText + "</h6>";
          else
              he.outerHTML = "<p>" + he.innerText + "</p>";
      }
      refreshDhtmlToolbar();
    }
}

}
