using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using NetSpell.SpellChecker;
using NetSpell.SpellChecker.Dictionary;
using NetSpell.SpellChecker.Forms;
using mshtml;
using SplashScreenControl;
using System.Web;

namespace Squirrel
{
   public partial class MainForm : System.Windows.Forms.Form 
   {
     /// <summary>
     /// Creates a file for a node that had none, or copies an existing file to a new name, and
     /// tells Subversion in each case. An empty oldFilePath also fails File.Exists, so at most one
     /// branch runs. An empty newFileName skips both, and so does an unchanged path.
     /// </summary>
     private void updateNodeFile(String oldFilePath, String newFileName, String newFileTitle)
     {
       String newFilePath = Properties.Settings.Default.DocFolder + "\\" + newFileName;
       if(String.IsNullOrEmpty(oldFilePath) && newFileName.Length > 0)
       {
         createNewFile(newFileTitle, newFilePath);
         Utils.svnAddFile(newFilePath);
       }
          
       if(File.Exists(oldFilePath) && newFileName.Length > 0 && oldFilePath != newFilePath)
       {
         // The copy overwrites any file already at the new path. The old file is left for
         // svnRenFile to handle.
         File.Copy(oldFilePath, newFilePath, true);
         Utils.svnRenFile(oldFilePath, newFilePath);
       }
     }
        
     /// <summary>
     /// Returns null and leaves the selected node untouched when the name is empty. Otherwise it
     /// reuses the node's MyNodeTag or creates one, stores the file name in it and puts it back on
     /// the node. A node must be selected.
     /// </summary>
     private MyNodeTag updateNodeTag(String aFileName)
     {
       MyNodeTag tag = null;
       if(!String.IsNullOrEmpty(aFileName))
       {
         tag = menuTreeView.SelectedNode.Tag as MyNodeTag;
         if(tag == null)
           tag = new MyNodeTag();
         tag.NodeFile = aFileName;
         menuTreeView.SelectedNode.Tag = tag;
       }        
       return tag;
     }
     
     
     /// <summary>
     /// The method name is replaced only while it still equals the old title, or when the node had
     /// no file, so a method name the user changed by hand survives a rename.
     /// </summary>
     private void updateNameFields(string newTitle, string oldTitle, string oldFile)
     {
       // причина переименования (прежде всего будет стоять под HTML):
       textBoxTitle.Text = newTitle;
       
       menuTreeView.SelectedNode.Text = newTitle;
       // имя метода - следует обновить?
       if(this.textBoxMethodName.InternalText == oldTitle || string.IsNullOrEmpty(oldFile))
         this.textBoxMethodName.InternalText = newTitle;
     }
     
   #region menus
   
     #region File...

     #endregion File...


   #region Edit...
   
     private void expandAll_Click(object sender, System.EventArgs e)
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if(selNode is null) return;
       selNode.ExpandAll();
     }
 
     /// <summary>
     /// Passing false also collapses every descendant, so a later expand shows only the direct
     /// children.
     /// </summary>
     private void collapseAll_Click(object sender, System.EventArgs e)
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if(selNode is null) return;
       selNode.Collapse(false);
     }
 
     /// <summary>
     /// Sorts only the direct children of the selected node; deeper levels keep their order.
     /// </summary>
     private void sortSubnodes_Click(System.Object sender, System.EventArgs e)
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if(selNode is null) return;
       ArrayList sortedList = createSortedListOfNodes(selNode.Nodes);
       reinsertNodesFromList(selNode.Nodes, sortedList);
     }
 
     private void findNode_Click(System.Object sender, System.EventArgs e)
     {
       // lastSearchString carries the search text from one Find dialog to the next.
       FindNodeForm findForm = new FindNodeForm(menuTreeView);
       findForm.SearchString = lastSearchString;
       findForm.ShowDialog();
       lastSearchString = findForm.SearchString;
       findForm.Dispose();
     }
 
     /// <summary>
     /// Copies the nodes into an ArrayList because a TreeNodeCollection cannot be sorted in place.
     /// The order comes from TreeNodeSorter.
     /// </summary>
     private ArrayList createSortedListOfNodes(TreeNodeCollection nodes) 
     {
       ArrayList result = new ArrayList();
       foreach(TreeNode nd in nodes)
       {
         result.Add(nd);
       }
       result.Sort(new TreeNodeSorter());
       return result;
     }

     /// <summary>
     /// Moves each node to its sorted position in turn. For children [C, A, B] sorted as [A, B, C]:
     /// i=0 moves A to the front giving [A, C, B], i=1 moves B to slot 1 giving [A, B, C], and i=2
     /// leaves C in place. sortedList must hold exactly the nodes of this collection.
     /// </summary>
     private void reinsertNodesFromList(TreeNodeCollection nodes, ArrayList sortedList)
     {
       int cnt = sortedList.Count;
       for(int i = 0; i < cnt; i++)
       {
         TreeNode nd = (TreeNode)sortedList[i];
         nodes.Remove(nd);
         nodes.Insert(i, nd);
       }
     }
  
     private void moveNodeUp_Click(object sender, System.EventArgs e)
     {
       moveTreeNodeUp(menuTreeView.SelectedNode);
     }

     private void moveNodeDown_Click(object sender, System.EventArgs e)
     {
       moveTreeNodeDown (menuTreeView.SelectedNode);
     }

     /// <summary>
     /// Returns false for a null node, the first root, any top-level node (it has no parent) or a
     /// first child. Otherwise it swaps the node with its previous sibling and reselects it.
     /// </summary>
     private bool moveTreeNodeUp(TreeNode node)
     {
       if(node is null) return(false);
       TreeView view = node.TreeView;
       if(node is null || node == view.Nodes[0])
         return(false);
       TreeNode parent = node.Parent;
       if(parent is null) return(false);
       int ind = node.Index;
       if(ind < 1) return false;
       // _blockTree makes the select handlers skip saving and reloading while the node is removed
       // and selected again.
       _blockTree = true;
       node.Remove();
       parent.Nodes.Insert(ind - 1, node);
       node.Text = node.Text;
       view.SelectedNode = node;
       // Refreshes the command states, because the node's index has changed.
       updateUI();
       _blockTree = false;
       return (true);
     }

     /// <summary>
     /// Same guards as moveTreeNodeUp, but it refuses the last child. With three children, index 2
     /// &gt; 3-2 returns false, while index 1 moves to slot 2.
     /// </summary>
     private bool moveTreeNodeDown(TreeNode node)
     {
       if(node is null) return(false);
       TreeView view = node.TreeView;
       if(node is null || node == view.Nodes[0])
         return(false);
       TreeNode parent = node.Parent;
       if(parent is null) return(false);
       int ind = node.Index;
       if(ind > parent.Nodes.Count-2) return(false);
       _blockTree = true;
       node.Remove();
       parent.Nodes.Insert(ind + 1, node);
       node.Text = node.Text;
       view.SelectedNode = node;
       updateUI();
       _blockTree = false;
       return(true);
     }

     /// <summary>
     /// The first root can't be deleted. Cancel aborts. Yes also deletes the files of the whole
     /// subtree, while No or OK removes only the node. Links to the file are handled before the
     /// node leaves the tree, and the menu is saved straight after.
     /// </summary>
     private void delNode_Click(System.Object sender, System.EventArgs e)
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if(selNode is null || selNode == menuTreeView.Nodes[0])
         return;
       DialogResult result = showDeletingMessageForNode(selNode);
       if(result != DialogResult.Cancel)
       {
         MyNodeTag _tag = selNode.Tag as MyNodeTag;
         String filePath = Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(selNode);
       
         if(!String.IsNullOrEmpty(filePath))     
         {
           // changeRefLinks returns at once when the node has no tag or no referrers. An empty
           // replacement means the links are removed, not rewritten.
           changeRefLinks(_tag, filePath, "", "", "");
         }
         if(result == DialogResult.Yes)
         {
           delNodesFile(selNode);
         }
         selNode.Remove();
         saveMenu();
         updateExportButton();
       }
     }
     
     /// <summary>
     /// Offers Yes/No/Cancel when the node has children or a file, so the user can choose whether
     /// files go too. A leaf without a file gets only OK/Cancel, because there is nothing more to
     /// delete.
     /// </summary>
     private DialogResult showDeletingMessageForNode(TreeNode aNode)
     {
       String msg = "Deleting node \"" + aNode.Text + "\"";
       MessageBoxButtons btns = MessageBoxButtons.YesNoCancel;
       if(aNode.Nodes.Count > 0)
       {
         msg += " and all sub nodes.\nDelete all associated files as well?";
       }
       else 
       {
         msg += ".";
         if(String.IsNullOrEmpty(getFileFromNodeTag(aNode)))
         {
           btns = MessageBoxButtons.OKCancel;
         }
         else
         {
           msg += "\nDelete associated file \"" + getFileFromNodeTag(aNode) + "\" as well?";
         }
       }
       return MessageBox.Show(msg, "Confirm", btns, MessageBoxIcon.Exclamation);
     }
     
     /// <summary>
     /// Rewrites or removes, in every file listed in tag.NodeReferers, the links pointing to
     /// linkToFind. An empty linkToReplaceWith means removal, and the user must first confirm it;
     /// No leaves every referring file unchanged.
     /// </summary>
     private void changeRefLinks(MyNodeTag tag, String linkToFind, String linkToReplaceWith, String oldTitle, String newTitle)
     {
       if(tag is null) return;
       if(tag.RefCount <= 0) return;
       if(String.IsNullOrEmpty(linkToReplaceWith))
       {
         if(DialogResult.Yes != MessageBox.Show("Some files have links to this file.\nDelete these links?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
           return;
       }
       // A relative replacement is made rooted under DocFolder so it can be turned into a path
       // relative to each referrer below.
       if(!String.IsNullOrEmpty(linkToReplaceWith) && !Path.IsPathRooted(linkToReplaceWith))
       {
         linkToReplaceWith = Properties.Settings.Default.DocFolder + "\\" + linkToReplaceWith;
       }

       for(int i = 0; i < tag.RefCount; i++)
       {
         // Referrer names are stored relative to DocFolder. Both links are made relative to the
         // referrer's own directory, because that is the form its file attributes hold.
         String refFileName = Properties.Settings.Default.DocFolder + "\\" + tag.NodeReferers[i].ToString();
         String dir = Path.GetDirectoryName(refFileName);
         String searchLink = Utils.MakeRelPath(dir, linkToFind);
         String replaceLink = "";
         if(!String.IsNullOrEmpty(linkToReplaceWith))
         {
           replaceLink = Utils.MakeRelPath(dir, linkToReplaceWith);
         }
         changeRefLinksInFile(refFileName, searchLink, replaceLink, oldTitle, newTitle);
       }

     }
     
     /// <summary>
     /// A missing referrer file is skipped. Every element with a file attribute is tested, and
     /// matching ones are deleted or rewritten. The document is written back only when at least one
     /// element matched, so untouched files are not rewritten.
     /// </summary>
     private void changeRefLinksInFile(String filePath, String searchLink, String replaceLink, String oldTitle, String newTitle)
     {
       if(!File.Exists(filePath)) return;
       bool bDelete = String.IsNullOrEmpty(replaceLink);
       XmlDocument doc = new XmlDocument();
       doc.Load(filePath);
       bool bSaveNeeded = false;
       foreach(XmlNode xmlNode in doc.SelectNodes("//*[@file]"))
       {
         bool bNeedLower = false;
         if(isXmlNodeMatchesSearchLink(xmlNode, searchLink, ref bNeedLower))
         {
           if(bDelete)
           {
             deleteXmlNodeLink(xmlNode);
           }
           else
           {
             changeXmlNodeLink(xmlNode, bNeedLower, searchLink, replaceLink, oldTitle, newTitle);
           }
           bSaveNeeded = true;
         }
       }
       
       if(bSaveNeeded)
       {
         saveXmlDocumentTo(doc, filePath);
       }
     }
     
     /// <summary>
     /// Replace over the file attribute swaps the whole value, since a match means the attribute
     /// equals sLink. Each caption or type title is updated only while it still equals oldTitle, so
     /// a custom caption is kept.
     /// </summary>
     private void changeXmlNodeLink(XmlNode xmlNode, bool bNeedLower, String searchLink, String replaceLink, String oldTitle, String newTitle)
     {
       // When only a case-insensitive match was found, the stored attribute, which equals the
       // search text but for case, is what Replace looks for.
       String sLink = bNeedLower ? xmlNode.Attributes["file"].Value : searchLink;
       // file attribute
       xmlNode.Attributes["file"].Value = xmlNode.Attributes["file"].Value.Replace(sLink, replaceLink);
       // title - different in different tags
       String tagName = xmlNode.Name.ToLower();
       // A link keeps its title in a first child element named text. A ref keeps it in its caption
       // attribute, and the type-bearing tags keep it in their type attribute.
       if(tagName == "link")
       {
         if(xmlNode.ChildNodes.Count > 0 && xmlNode.ChildNodes[0].Name.ToLower() == "text" && xmlNode.ChildNodes[0].InnerText == oldTitle)
         {
           xmlNode.ChildNodes[0].InnerText = newTitle;
         }
       }
       else if(tagName == "ref")
       {
         if(XmlUtils.GetElementAttributeValue(xmlNode, "caption") == oldTitle)
         {
           xmlNode.Attributes["caption"].Value = newTitle;
         }
       }
       else if(tagName == "exception" || tagName == "base" || tagName == "return" || tagName == "parameter" )
       {
         if(XmlUtils.GetElementAttributeValue(xmlNode, "type") == oldTitle)
         {
           xmlNode.Attributes["type"].Value = newTitle;
         }
       }
     }
     
     /// <summary>
     /// A link is unwrapped: clones of its children go in front of it, in order, and then it is
     /// removed, so its text stays in the document. A ref is removed with all its content. Any
     /// other element keeps its content and loses only its file attribute.
     /// </summary>
     private void deleteXmlNodeLink(XmlNode xmlNode)
     {
       String tagName = xmlNode.Name.ToLower();
       if(tagName == "link")
       {
         XmlNode parent = xmlNode.ParentNode;
         foreach(XmlNode n in xmlNode.ChildNodes)
         {
           parent.InsertBefore(n.Clone(), xmlNode);
         }
         parent.RemoveChild(xmlNode);
       }
       else if(tagName == "ref")
       {
         XmlNode parent = xmlNode.ParentNode;
         parent.RemoveChild(xmlNode);
       }
       else
       {
         XmlAttribute fileAttr = xmlNode.Attributes["file"];
         xmlNode.Attributes.Remove(fileAttr);
       }
     }
     
     /// <summary>
     /// Tries an exact match first, then one that ignores case. For example, searchLink "Api/B.xml"
     /// against the attribute "api/b.xml" matches and sets bNeedLower. The ref flag is only ever
     /// set to true, so each caller must pass it in as false.
     /// </summary>
     private bool isXmlNodeMatchesSearchLink(XmlNode xmlNode, String searchLink, ref bool bNeedLower)
     {
       bool bRes = false;
       String refFile = XmlUtils.GetElementAttributeValue(xmlNode, "file");
       // exact strings
       if(searchLink == refFile)
       {
         bRes = true;
       }
       // case-sensitive, but equals when ToLower()
       if(!bRes && searchLink.ToLower() == refFile.ToLower())
       {
         bRes = true;
         bNeedLower = true;
       }
       
       return bRes;
     }
     
     
     /// <summary>
     /// Walks the subtree depth first, giving each node that has a file to svnDelFile. A parent's
     /// file goes before its children's.
     /// </summary>
     private void delNodesFile(TreeNode node)
     {
       if(isNodeWithFile(node))
       {
         String nodeFileName = Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(node);
         Utils.svnDelFile(nodeFileName);
       }
       
       if(node.Nodes.Count > 0)
       {
         foreach(TreeNode subNode in node.Nodes)
         {
           delNodesFile(subNode);
         }
       }
     }
     
   #endregion Edit...
  

   #region Tools...

     /// <summary>
     /// The current file is saved (or the user is asked) first, because the tree is reloaded from
     /// the new folder and unsaved edits would be lost.
     /// </summary>
     private void changeFolder_Click(System.Object sender, System.EventArgs e)
     {
       // save data from the current data to the current file?
       if(needSave())
       {
         saveFile();
       }
       FolderBrowserDialog folderBrowser = prepareFolderBrowserDialog();
       bool bFm = msgFilter.IsDhtmlFocused;
       // The DHTML-focus flag is cleared while the dialog is open and restored afterwards, whether
       // or not the user picks a folder.
       msgFilter.IsDhtmlFocused = false;
       if(folderBrowser.ShowDialog() == DialogResult.OK)
       {
         Squirrel.Properties.Settings.Default.DocFolder = folderBrowser.SelectedPath;
         // The saved node expansion state is cleared, since it described the previous folder's
         // menu.
         Squirrel.Properties.Settings.Default.MenuNodesState = "";
         // Order matters: the regex evaluators and page base paths are set for the new folder
         // before the templates are checked and the tree and links are loaded. The root is then
         // selected so the editor shows a node from the new tree.
         initRegExEvaluators();
         updateDhtmlsBases();
         checkXsltExists();
         loadFilesTree();
         fillLinks();
         _bWorkDirSelected = true;
         toolStripButtonSaveAll.Enabled = true;
         if(this.menuTreeView.Nodes.Count > 0)
         {
           this.menuTreeView.SelectedNode = menuTreeView.Nodes[0];
         }
         updateExportButton();
       }
       folderBrowser.Dispose();
       msgFilter.IsDhtmlFocused = bFm;
       Activate();
     }
     
     private void updateDhtmlsBases()
     {
       updateDhtmlBase(this.webBrowser1Description);
       updateDhtmlBase(this.webBrowser2Remarks);
       updateDhtmlBase(this.webBrowser3Return);
       updateDhtmlBase(this.webBrowser4ExceptCond);
     }
     
     private void updateDhtmlBase(WebBrowser b)
     {
       // A loaded page gets its base href set anew, so relative image and link paths resolve
       // against the documentation folder; a page with no base element is left as it is.
       if(b.Document.Body != null) // the page was loaded
       {
         String docFolder = Properties.Settings.Default.DocFolder;
         foreach(HtmlElement baseElem in b.Document.GetElementsByTagName("base"))
           baseElem.SetAttribute("href", (docFolder + "\\"));
       }
     }

     /// <summary>
     /// Runs only when no .xsl or .xslt file exists anywhere under the folder and the sample
     /// template is present. It then offers to copy the template files and their folders from the
     /// samples directory.
     /// </summary>
     private void checkXsltExists()
     {
       String rootDir = Properties.Settings.Default.DocFolder;
       if(!presentXsltFileInDir(rootDir))
       {
         if(isDefaultTemplateExists())
         {
           DialogResult res = MessageBox.Show("Squirrel can't find any XSLT files in this folder.\nDo you want to copy template file (and all its files) from samples?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
           if(res == DialogResult.Yes)
           {
             Cursor cr0 = this.Cursor;
             try
             {
               this.Cursor = Cursors.WaitCursor;
               String sampleDir = getSamplesDir();
               // File.Copy does not overwrite here, so an existing target throws and the catch
               // reports it. XsltTemplateName is set only when every copy before it succeeded.
               File.Copy(sampleDir + "\\_TemplateMSDN.xsl", rootDir + "\\_TemplateMSDN.xsl");
               File.Copy(sampleDir + "\\_TemplateMenu.xsl", rootDir + "\\_TemplateMenu.xsl");
               File.Copy(sampleDir + "\\_TemplateMSDN_HTML2Pilots.xsl", rootDir + "\\_TemplateMSDN_HTML2Pilots.xsl");
               File.Copy(sampleDir + "\\_Html2PilotsTemplate.htm", rootDir + "\\_Html2PilotsTemplate.htm");
               Utils.CopyFolder(sampleDir + "\\_TemplateMSDN_files", rootDir + "\\_TemplateMSDN_files", false);
               Utils.CopyFolder(sampleDir + "\\_Html2PilotsTemplate_files", rootDir + "\\_Html2PilotsTemplate_files", false);
               Properties.Settings.Default.XsltTemplateName = "_TemplateMSDN.xsl";
             }
             catch(Exception ex)
             {
               MessageBox.Show("Some files/folders can't be copied.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
             }
             finally
             {
               this.Cursor = cr0;
             }
           }
         }
       }
     }
     
     private bool isDefaultTemplateExists()
     {
       String sampleDir = getSamplesDir();
       if(Directory.Exists(sampleDir))
       {
         return File.Exists(sampleDir + "\\_TemplateMSDN.xsl");
       }
       return false;
     }
     
     private bool presentXsltFileInDir(String rootDir)
     {
       // The pattern with ? matches both .xsl and .xslt, and the search covers all subdirectories.
       string[] files = Directory.GetFiles(rootDir, "*.xsl?", SearchOption.AllDirectories);
       return (files.Length > 0);
     }
     
     private FolderBrowserDialog prepareFolderBrowserDialog(String descr)
     {
       FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
       // A stored folder that no longer exists is replaced in the settings by the executable's
       // directory. This stays changed even if the dialog is then cancelled. The caller must
       // dispose the dialog.
       if(!Directory.Exists(Properties.Settings.Default.DocFolder))
       {
         Properties.Settings.Default.DocFolder = Path.GetDirectoryName(Application.ExecutablePath); 
       }
       folderBrowser.SelectedPath = Properties.Settings.Default.DocFolder;
       folderBrowser.Description = descr;
       folderBrowser.ShowNewFolderButton = true;
       return folderBrowser;
     }
     private FolderBrowserDialog prepareFolderBrowserDialog()
     {
       return prepareFolderBrowserDialog("Select documentation folder:");
     }
     
     /// <summary>
     /// Saves the current file and the menu together. The tree is disabled and _blockMenu is raised
     /// so selection events can't start a nested save. The finally block restores them and
     /// reselects the original node.
     /// </summary>
     private void saveAll_Click(System.Object sender, System.EventArgs e)
     {
       TreeNode _tmpCurNode = menuTreeView.SelectedNode;
       Cursor cr0 = this.Cursor;
       this._blockMenu = true;
       menuTreeView.Enabled = false;
       try 
       {
         this.Cursor = Cursors.WaitCursor;
         bool bNeedHtml = isNodeWithFile(_tmpCurNode);
         // A node without a file counts as a successful file save, so only the menu result decides
         // the outcome. saveFile is still called.
         bool bOk1 = saveFile() || !bNeedHtml;
         bool bOk2 = saveMenu();
         if(bOk1 && bOk2 != false) 
         {
           MessageBox.Show("File and menu saved", "Saving...", MessageBoxButtons.OK, MessageBoxIcon.Information);
         }
         else 
         {
           if(!bOk1) 
           {
             if(bNeedHtml) 
             {
               MessageBox.Show("File is NOT saved", "Saving...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
             }
           }
           if(!bOk2) 
           {
             MessageBox.Show("Menu is NOT saved", "Saving...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
           }
         }
       }
       finally 
       {
         menuTreeView.Enabled = true;
         this._blockMenu = false;
         this.Cursor = cr0;
         if (_tmpCurNode != null) 
         {
           menuTreeView.SelectedNode = _tmpCurNode;
         }
       }
     }
   
     private void options_Click(System.Object sender, System.EventArgs e)
     {
       OptionsForm dlg = new OptionsForm();
       readOptionsSettings(dlg);
       // The options dialog is filled from the settings and written back only on OK. The preview
       // is rebuilt there because the CSS sets the hover highlight color.
       bool bFm = this.msgFilter.IsDhtmlFocused;
       this.msgFilter.IsDhtmlFocused = false;
       dlg.WordDictionaryObj = WordDictionaryObj;
       bool bCheck = false;
       if (dlg.ShowDialog() == DialogResult.OK)
       {
         saveOptionsSettings(dlg);
         enableSvnButton();
         if(panelAPreview.Visible)
         {
           showPreview();  // css changes hover highliting color  
         }
         updateDhtmlsStyles();
         bCheck = dlg.checkBoxUseSpellChecking.Checked;
       }
       dlg.Dispose();
       this.msgFilter.IsDhtmlFocused = bFm;
       // Spell checking starts only after the dialog is disposed and the focus flag restored.
       // Cancel leaves bCheck false, so the underlines are removed even when spell checking stays
       // on in the settings.
       if(bCheck)
         checkSpelling();
       else
         UnUnderline();
     }
     
     private void updateDhtmlsStyles()
     {
       updateDhtmlStyles(this.webBrowser1Description);
       updateDhtmlStyles(this.webBrowser2Remarks);
       updateDhtmlStyles(this.webBrowser3Return);
       updateDhtmlStyles(this.webBrowser4ExceptCond);
     }
     
     private void updateDhtmlStyles(WebBrowser b)
     {
       // The boxed index 0 is passed by ref to item to fetch the page's first style sheet.
       Object o = 0;
       IHTMLDocument2 doc = (IHTMLDocument2)(b.Document.DomDocument);
       IHTMLStyleSheetsCollection colStyleSheets = doc.styleSheets;
       if (colStyleSheets.length == 0)
         return;  // a page never set has no style sheet; setDhtmlText gives it the styles
       IHTMLStyleSheet styleSheet = (IHTMLStyleSheet)colStyleSheets.item(ref o);
       // Replaces the whole style sheet text with the fonts from the settings. The int casts drop
       // any fraction, so a size of 10.5 is written as 10 pt.
       styleSheet.cssText = "body, td, th{font-family: " + Properties.Settings.Default.FntMainName + "; font-size: " + ((int)Properties.Settings.Default.FntMainSize) + " pt; color: " + Properties.Settings.Default.FntMainColor + ";} " + 
           "h6{font-family: " + Properties.Settings.Default.FntCodeName + "; font-weight: normal; font-size: " + ((int)Properties.Settings.Default.FntCodeSize) + " pt; color: " + Properties.Settings.Default.FntCodeColor + "; background-color: #EEEEFF} " +
           "td{border-style: solid; border-color: grey;border-width: 1px;} " +
           "img{border-width: 0px}";
       
     }
       
     /// <summary>
     /// Mirrors readOptionsSettings field by field. Colors are stored as HTML color strings, and
     /// the template path goes through cropDocFolder before it is stored.
     /// </summary>
     private void saveOptionsSettings(OptionsForm dlg)
     {
       Properties.Settings.Default.AutoSave = dlg.checkBoxAutoSave.Checked;
       Properties.Settings.Default.TrackSvn = dlg.checkBoxTrackSvn.Checked;
       Properties.Settings.Default.UseSpellCheck = dlg.checkBoxUseSpellChecking.Checked;
       Properties.Settings.Default.XsltTemplateName = cropDocFolder(dlg.xslTemplatePath);
       Properties.Settings.Default.FntMainName = dlg.fntMainName;
       Properties.Settings.Default.FntMainSize = dlg.fntMainSize;
       Properties.Settings.Default.FntMainColor = Utils.colorToHtml(dlg.fntMainColor);
       Properties.Settings.Default.FntCodeName = dlg.fntCodeName;
       Properties.Settings.Default.FntCodeSize = dlg.fntCodeSize;
       Properties.Settings.Default.FntCodeColor = Utils.colorToHtml(dlg.fntCodeColor);
     }
     
     private void readOptionsSettings(OptionsForm dlg)
     {
       // "_TemplateMSDN.xsl" is passed to loadPathFromSettings with the stored template name,
       // which is the same name checkXsltExists copies in.
       String xsltTemplate = loadPathFromSettings(Properties.Settings.Default.XsltTemplateName, "_TemplateMSDN.xsl");
       dlg.xslTemplatePath = xsltTemplate;
       dlg.textBoxXslt.Text = Utils.GetTemplateNameFromFile(xsltTemplate);
       dlg.fntMainName = Properties.Settings.Default.FntMainName;
       dlg.fntMainSize = Properties.Settings.Default.FntMainSize;
       dlg.fntMainColor = Utils.htmlToColor(Properties.Settings.Default.FntMainColor);
       dlg.fntCodeName = Properties.Settings.Default.FntCodeName;
       dlg.fntCodeSize = Properties.Settings.Default.FntCodeSize;
       dlg.fntCodeColor = Utils.htmlToColor(Properties.Settings.Default.FntCodeColor);
       dlg.docDir = Properties.Settings.Default.DocFolder;
       dlg.checkBoxAutoSave.Checked = Properties.Settings.Default.AutoSave;
       dlg.checkBoxTrackSvn.Checked = Properties.Settings.Default.TrackSvn;
       dlg.checkBoxUseSpellChecking.Checked = Properties.Settings.Default.UseSpellCheck;
     }
       
     #endregion Tools...
 
   #endregion menus
   

   #region fileTreeView...

     private void fileTreeView_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
     {
       this.msgFilter.IsDhtmlFocused = false;
       if(e.Button == MouseButtons.Right)
       {
         // Mono raises MouseClick before NodeMouseClick selects the node, so the clicked node is selected here.
         fileTreeView.SelectedNode = fileTreeView.GetNodeAt(e.Location) ?? fileTreeView.SelectedNode;
         // The menu is rebuilt after the clicked node is selected, so it is built for that node.
         buildFileTreeContextMenu();
         fileTreeContextMenu.Show(fileTreeView.PointToScreen(e.Location));
       }  
     }

     private void fileTreeView_NodeMouseClick(System.Object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
     {
       this.msgFilter.IsDhtmlFocused = false;
       if(e.Button == MouseButtons.Right)
       {
         // A right click selects the node under the cursor so the context menu acts on it. A left
         // click selects the node by itself.
         fileTreeView.SelectedNode = e.Node;
       }
     }
   
   #endregion fileTreeView...
   

   #region menuTreeView...

     private void menuTreeView_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
     {
       this.msgFilter.IsDhtmlFocused = false;
       if(e.Button == MouseButtons.Right)
       {
         // Unlike the file tree, this menu is not rebuilt; its items are enabled and disabled by
         // updateUI.
         menuTreeContextMenu.Show(menuTreeView.PointToScreen(e.Location));
       }
     }
     
     private void menuTreeView_NodeMouseClick(System.Object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
     {
       this.msgFilter.IsDhtmlFocused = false;
       if(e.Button == MouseButtons.Right)
       {
         menuTreeView.SelectedNode = e.Node;
       }
     }
    
     private void menuTreeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
     {
       updateUI();
     }

     private void menuTreeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
     {
       updateUI();
     }

     /// <summary>
     /// Switches the editor to category mode: the property panels are hidden and an explanation
     /// label is shown. The Add Properties link appears for any node except the first root, and the
     /// second main menu item is hidden.
     /// </summary>
     private void onNodeNoFileSelected()
     {
       TreeNode tnCur = menuTreeView.SelectedNode;
       if(tnCur != null)
       {
         // The title is set between raising and clearing _blockTextChange, so code checking that
         // flag sees a change made by the program.
         _blockTextChange = true;
         textBoxTitle.Text = tnCur.Text;
         _blockTextChange = false;
         splitContainer2.Visible = false;
         labelCategoryItem.Visible = true;
         linkLabelAddProperties.Visible = tnCur != menuTreeView.Nodes[0];
         MainMenuStrip.Items[1].Available = false;
       }
       this.ActiveControl = menuTreeView;
     }

     private void onNodeWithFileSelected()
     {
       splitContainer2.Visible = true; 
       labelCategoryItem.Visible = linkLabelAddProperties.Visible = false;
       if(panelAPreview.Visible)
       {
         showPreview();
       }
     }

   #endregion menuTreeView
  

   #region menuTreeEvents...
     private void fileTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
     {
       UnUnderline();
     }
     
     /// <summary>
     /// Returns true only for a modified file. With AutoSave on it saves without asking; otherwise
     /// the user's answer decides.
     /// </summary>
     private bool needSave()
     {
       if(checkIsFileModified())
       {
         if(Properties.Settings.Default.AutoSave)
           return true;
         return (MessageBox.Show("Do you want to save changes?", "Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes); 
       }
       return false;
     }

     /// <summary>
     /// Compares the form's current XML with the file on disk after whitespace between tags is
     /// stripped from both, so formatting alone does not count as a change. A node without a file,
     /// or with a missing file, counts as unmodified.
     /// </summary>
     private bool checkIsFileModified()
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if(selNode != null && isNodeWithFile(selNode))
       {
         String curXml = saveFileToString();
         curXml = RegExUtils.ClearSpacesBetweenTags(curXml);
         String fileXml = "";
         String fileName = getFileFromNodeTag(selNode);
         String filePath = Properties.Settings.Default.DocFolder + "\\" + fileName;
         if(!File.Exists(filePath)) 
           return false;
         using(StreamReader _file = new StreamReader(filePath))
         {
           fileXml = _file.ReadToEnd();
           fileXml = RegExUtils.ClearSpacesBetweenTags(fileXml);
         }
         return (fileXml != curXml);        
       }
       return false;
     }
    
     /// <summary>
     /// Cancels the change of selection while a save, a load or a DHTML wait is in progress.
     /// _bSavingNow is raised around the save, so selection events it causes are cancelled here and
     /// ignored by AfterSelect.
     /// </summary>
     private void menuTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
     {
       if(_bSavingNow || _bOpeningNow || _bWaitingDhtml)
       {
         e.Cancel = true;
         return;
       }
       _bSavingNow = true;
       // No save happens while a move (_blockTree) or Save All (_blockMenu) is running, because
       // those commands reselect nodes themselves.
       if(!_blockMenu && !_blockTree && needSave()) 
       {
         saveFile();
       }
       _bSavingNow = false;
     }

     /// <summary>
     /// Loads the selected node's file, or shows the category view when there is none. Panel2 stays
     /// disabled during the load so the editor can't be used half-filled.
     /// </summary>
     private void menuTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
     { 
       if(_blockTree || _bSavingNow || _bOpeningNow)
         return;
       updateUI();
       splitContainer1.Panel2.Enabled = false;
       _bFileOpened = false;
       
       TreeNode selNode = menuTreeView.SelectedNode;
       // Cleared so that showNoFile reports only an error from this load.
       _loadException = null;
       if(isNodeWithFile(selNode))
       {
         _bOpeningNow = true;
         _bFileOpened = openFileFromNode(selNode);
         highlightNodes(true);
         _bOpeningNow = false;
       }
       if(_bFileOpened)
       {
         this.onNodeWithFileSelected();
       }
       else
       {
         showNoFile(selNode.Text);
       }
       setWindowText(this.textBoxTitle.Text);
       this.ActiveControl = menuTreeView;
       this.menuTreeView.Focus();
       splitContainer1.Panel2.Enabled = true;
       _loadedPath = null;
       //  set current file dir for expanding RegEx evaluators:
       RegExUtils.CurFileDir = Properties.Settings.Default.DocFolder;
       String fileName = getFileFromNodeTag(menuTreeView.SelectedNode);
       if(fileName.Length > 0)
       {
         String dirName = Path.GetDirectoryName(fileName);
         if (dirName != "")
         {
           RegExUtils.CurFileDir = Properties.Settings.Default.DocFolder + "\\" + dirName.Replace('/','\\');
         }
       }
     }
     
     /// <summary>
     /// The label shows the load error message when loading failed, and the plain category text
     /// otherwise. The resize call lays the form out again for the changed panels.
     /// </summary>
     private void showNoFile(String caption)
     {
       this.onNodeNoFileSelected();
       _blockTextChange = true;
       textBoxTitle.Text = caption;
       _blockTextChange = false;
       if(_loadException != null)
       {
         labelCategoryItem.Text = "File is not well-formed or invalid.\nError message:\n\n" + _loadException.Message;
       }
       else
       {
         labelCategoryItem.Text = "This item is just a category and don't have any properties.";
       }
       labelCategoryItem.Visible = true;
       MainForm_Resize(null, EventArgs.Empty);
     }

     /// <summary>
     /// Loads an existing file. Otherwise the form is cleared and, unless the splash screen is
     /// showing, the user is offered a new file, whose creation result is returned. If no file is
     /// created, the node's tag is dropped so the node becomes a category, and its icon is reset.
     /// </summary>
     private bool openFileFromNode(TreeNode selNode)
     {
       bool bRes = true;
       String rootFolder = Properties.Settings.Default.DocFolder + "\\";
       String file = rootFolder + getFileFromNodeTag(selNode);
   
       if(System.IO.File.Exists(file))
       {
         resetDhtmlActivated();
         fillLinks();
         bRes = loadDataFromFile(file);
       }
       else
       {
         // try to create new one
         String capt = selNode.Text;
         clearFormFields();
         // выставить поля
         textBoxTitle.Text = capt;
         bRes = false;
         if(!SplashScreen.Instance.Visible)
         {
           if(MessageBox.Show("File is not exists.\nCreate new file?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) 
           {
             fillLinks();
             return createNewFile(capt, file);
           }
         }
         // если файла нет - дропнуть FileRef, переслать дальше в tag
         selNode.Tag = null;
         setTreeNodeIcon(selNode);
       }
       return bRes;
     }
     
     private void menuTreeView_Enter(object sender, EventArgs e)
     {
     }

     /// <summary>
     /// Enables the tree commands for the selected node's position. The first root can only take
     /// children. Move up needs index &gt; 0, sort needs two or more children, and expand and
     /// collapse need at least one. For example, the first of three children has up disabled and
     /// down enabled.
     /// </summary>
     private void updateUI()
     {
       TreeNode selNode = menuTreeView.SelectedNode;
       if (selNode is null) return;
       int index = selNode.Index;
       bool bNotRoot = (selNode != menuTreeView.Nodes[0]);
       bool bWithSub = (selNode.Nodes.Count > 0);

       bool bMoreSub = (selNode.Nodes.Count > 1);
       menuTreeContextMenu.Items[0].Enabled = toolStripButtonAdd.Enabled = addChildNodeToolStripMenuItem.Enabled = true;
       menuTreeContextMenu.Items[1].Enabled = toolStripButtonAddSibling.Enabled = addSiblingNodeToolStripMenuItem.Enabled = bNotRoot;
       menuTreeContextMenu.Items[2].Enabled = bNotRoot;
       menuTreeContextMenu.Items[3].Enabled = bNotRoot;
       toolStripButtonDel.Enabled = deleteNodeToolStripMenuItem.Enabled = bNotRoot;
       toolStripButtonEdit.Enabled = editNodeToolStripMenuItem.Enabled = bNotRoot;
       toolStripButtonNodeUp.Enabled = moveUpToolStripMenuItem.Enabled = menuTreeContextMenu.Items[4].Enabled = (index > 0);
       // A node can move down unless it is the first root, or a child that is the last one.
       bool bCanMoveDown = true;
       if(selNode == menuTreeView.Nodes[0])
       {
         bCanMoveDown = false;
       }
       if(selNode.Parent != null)
       {
         bCanMoveDown = selNode.Index < selNode.Parent.Nodes.Count-1;
       }
       toolStripButtonNodeDown.Enabled = moveDownToolStripMenuItem.Enabled = menuTreeContextMenu.Items[5].Enabled = bCanMoveDown;
       menuTreeContextMenu.Items[7].Enabled = sortSubnodesToolStripMenuItem.Enabled = bMoreSub;
       menuTreeContextMenu.Items[8].Enabled = expandSubnodesToolStripMenuItem.Enabled = bWithSub;
       menuTreeContextMenu.Items[9].Enabled = collapseSubnodesToolStripMenuItem.Enabled = bWithSub;
     }

   #endregion menuTreeEvents...
   }
}
