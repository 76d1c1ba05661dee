using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using mshtml;

namespace Squirrel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Loading the documentation folder

        /// <summary>
        /// Builds the topic tree from _Menu.xml in the documentation folder: a root node named after
        /// the folder, under it one node per menu/node element, nested as in the file. Each node's
        /// file and the files that refer to it (its ref children) go into its MyNodeTag; the stored
        /// iconindex is used as the icon. A missing or unreadable menu leaves only the root. The root
        /// is the node setTreeNodesState selects when no saved state names another.
        /// </summary>
        private void loadFilesTree()
        {
            _blockTree = true;
            menuTreeView.BeginUpdate();
            menuTreeView.Nodes.Clear();
            TreeNode root = new TreeNode(Path.GetFileName(Properties.Settings.Default.DocFolder.TrimEnd('\\', '/')));
            menuTreeView.Nodes.Add(root);
            setTreeNodeIcon(root);
            string menuPath = Properties.Settings.Default.DocFolder + "\\_Menu.xml";
            if (File.Exists(menuPath))
            {
                XmlDocument xmlDoc = loadXmlDocument(menuPath, false);
                if (xmlDoc != null && xmlDoc.DocumentElement != null)
                {
                    loadMenuNodes(xmlDoc.DocumentElement, root.Nodes);
                }
            }
            root.Expand();
            initSelNode = root;
            menuTreeView.EndUpdate();
            _blockTree = false;
            fillTypesCollections();
        }

        private void loadMenuNodes(XmlNode xmlParent, TreeNodeCollection nodes)
        {
            foreach (XmlNode xmlNode in xmlParent.SelectNodes("node"))
            {
                TreeNode tn = new TreeNode(XmlUtils.GetElementAttributeValue(xmlNode, "title"));
                string file = XmlUtils.GetElementAttributeValue(xmlNode, "file");
                if (file.Length > 0)
                {
                    MyNodeTag tag = new MyNodeTag(file);
                    foreach (XmlNode refNode in xmlNode.SelectNodes("ref"))
                    {
                        tag.AddRef(refNode.InnerText);
                    }
                    tn.Tag = tag;
                }
                int iconIndex;
                if (int.TryParse(XmlUtils.GetElementAttributeValue(xmlNode, "iconindex"), out iconIndex))
                {
                    tn.ImageIndex = tn.SelectedImageIndex = iconIndex;
                }
                else
                {
                    setTreeNodeIcon(tn);
                }
                nodes.Add(tn);
                loadMenuNodes(xmlNode, tn.Nodes);
            }
        }

        /// <summary>
        /// Returns null when the file cannot be loaded; the error is kept in _loadException and,
        /// unless bSilent, shown to the user. External resources are not fetched.
        /// </summary>
        private XmlDocument loadXmlDocument(string filePath, bool bSilent)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(filePath);
            }
            catch (Exception ex)
            {
                _loadException = ex;
                if (!bSilent)
                {
                    MessageBox.Show("Can't load \"" + filePath + "\".\n\n" + ex.Message, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            return xmlDoc;
        }

        /// <summary>
        /// Fills the type, modifier and language lists from _Types.xml, the file
        /// checkCollectionItem adds to: types go to the same boxes as in
        /// addCollectionItemToFormFields.
        /// </summary>
        private void fillTypesCollections()
        {
            string pathName = Properties.Settings.Default.DocFolder + "\\_Types.xml";
            XmlDocument xmlDoc = File.Exists(pathName) ? loadXmlDocument(pathName, false) : null;
            fillTypesComboBoxes(xmlDoc, "types/type", comboBoxExceptionType, comboBoxBaseType, comboBoxParamType, comboBoxMethodType);
            fillTypesComboBoxes(xmlDoc, "mod1s/mod1", comboBoxMethodMod1);
            fillTypesComboBoxes(xmlDoc, "mod2s/mod2", comboBoxMethodMod2);
            fillTypesComboBoxes(xmlDoc, "langs/lang", comboBoxSampleCodeLang);
        }

        private void fillTypesComboBoxes(XmlDocument xmlDoc, string path, params ComboBox[] boxes)
        {
            ArrayList items = new ArrayList();
            if (xmlDoc != null)
            {
                foreach (XmlNode n in xmlDoc.SelectNodes("xml/" + path))
                {
                    items.Add(n.InnerText);
                }
            }
            foreach (ComboBox cb in boxes)
            {
                fillComboBox(cb, items);
            }
        }

        /// <summary>
        /// Replaces the items; a box that remembers its last entries keeps them at the top.
        /// </summary>
        private void fillComboBox(ComboBox cb, IEnumerable items)
        {
            ComboBoxRememberLast rl = cb as ComboBoxRememberLast;
            if (rl != null)
            {
                rl.SaveRememberedItems();
                rl.ClearItems();
            }
            else
            {
                cb.Items.Clear();
            }
            foreach (object o in items)
            {
                addItemToComboBox(o, cb);
            }
            if (rl != null)
            {
                rl.RestoreRememberedItems();
            }
        }

        /// <summary>
        /// Fills every file box with the topics of the tree, as title and path relative to the
        /// folder of the selected node's file, which is how the topic files store their links.
        /// With bKeepSelection each box shows again the item it showed, when the list still has it.
        /// </summary>
        private void fillLinks(bool bKeepSelection = false)
        {
            TextPair[] links = makeProjFilesArray(getNodesHomeDir(menuTreeView.SelectedNode));
            ComboBox[] boxes = new ComboBox[] { comboBoxParamFile, comboBoxBaseFile, comboBoxExceptionFile,
                                                comboBoxSeeAlsoFile, comboBoxVarTypeFile, comboBoxReturnFile };
            foreach (ComboBox cb in boxes)
            {
                object selItem = cb.SelectedItem;
                fillComboBox(cb, links);
                if (bKeepSelection && selItem != null && cb.Items.IndexOf(selItem) >= 0)
                {
                    cb.SelectedIndex = cb.Items.IndexOf(selItem);
                }
            }
        }

        /// <summary>
        /// The node's file relative to the documentation folder, or "" for a null node or a node
        /// without a file.
        /// </summary>
        private string getFileFromNodeTag(TreeNode node)
        {
            MyNodeTag tag = (node == null) ? null : node.Tag as MyNodeTag;
            return (tag == null) ? "" : tag.NodeFile;
        }

        #endregion

        #region Loading a topic

        /// <summary>
        /// Fills the form from a topic file, the reverse of saveFile: xml/file's title, description
        /// (its only="true" unchecks the description box), signature, exceptions, remarks, samples
        /// and see-also. Fields the file does not supply are emptied; a topic without a signature
        /// is taken as a function. Returns false, with the error in _loadException, when the file
        /// does not load or has no xml/file element.
        /// </summary>
        private bool loadDataFromFile(string filePath)
        {
            XmlDocument xmlDoc = loadXmlDocument(filePath, true);
            if (xmlDoc == null)
            {
                return false;
            }
            XmlNode xmlFile = xmlDoc.SelectSingleNode("xml/file");
            if (xmlFile == null)
            {
                _loadException = new XmlException("The file has no xml/file element.");
                return false;
            }
            Hashtable htFieldsRead = new Hashtable();
            // The form is filled with its change handlers held back; the description box's
            // handler then rebuilds the file tree once from the loaded lists.
            _blockTextChange = _blockTree = true;
            clearArray(m_Parameters);
            clearArray(m_Bases);
            clearArray(m_Exceptions);
            clearArray(m_Samples);
            clearArray(m_Seealso);
            markFieldsAsNotRead(htFieldsRead);
            textBoxTitle.Text = "";
            readTitleNode(xmlFile);
            bool bDescr = readDescriptionNode(xmlFile, htFieldsRead);
            if (!readSignatureNode(xmlFile, htFieldsRead))
            {
                radioButtonFunc.Checked = true;
            }
            readExceptionsNode(xmlFile);
            readRemarksNode(xmlFile, htFieldsRead);
            fillSamples(xmlFile.SelectSingleNode("samples"));
            fillSeeAlsos(xmlFile.SelectSingleNode("seealso"));
            clearUnreadFields(htFieldsRead);
            _blockTextChange = _blockTree = false;
            forceCheckBoxDescriptionCheckedChanged(bDescr);
            return true;
        }

        /// <summary>
        /// Empties the form as for a new function topic: title, editors, signature fields and the
        /// parameter, base, exception, sample and see-also lists, then rebuilds the file tree.
        /// </summary>
        private void clearFormFields()
        {
            Hashtable htFieldsRead = new Hashtable();
            markFieldsAsNotRead(htFieldsRead);
            clearUnreadFields(htFieldsRead);
            textBoxTitle.Text = "";
            comboBoxVarType.Clear();
            clearArray(m_Parameters);
            clearArray(m_Bases);
            clearArray(m_Exceptions);
            clearArray(m_Samples);
            clearArray(m_Seealso);
            _blockTextChange = true;
            radioButtonFunc.Checked = true;
            _blockTextChange = false;
            forceCheckBoxDescriptionCheckedChanged(true);
        }

        private void clearArray(ArrayList arr)
        {
            arr.Clear();
        }

        private void clearChildNodes(TreeNode node)
        {
            if (node != null)
            {
                node.Nodes.Clear();
            }
        }

        /// <summary>
        /// Shows in bold the pages of the file tree that hold text, as rebuildFileTree does when it
        /// creates them: description, signature name, return and remarks texts, parameters with a
        /// description, samples with code, exceptions with a condition. With bHighlight false all
        /// are shown plain.
        /// </summary>
        private void highlightNodes(bool bHighlight)
        {
            highlightNode(getTitleNode(), bHighlight && getRawDhtmlText(webBrowser1Description).Length > 0);
            highlightNode(getSignatureNode(), bHighlight && textBoxMethodName.InternalText.Length > 0);
            highlightNode(getReturnNode(), bHighlight && getRawDhtmlText(webBrowser3Return).Length > 0);
            highlightNode(getRemarksNode(), bHighlight && getRawDhtmlText(webBrowser2Remarks).Length > 0);
            TreeNode n = getParametersNode();
            for (int i = 0; n != null && i < n.Nodes.Count && i < m_Parameters.Count; i++)
            {
                highlightNode(n.Nodes[i], bHighlight && ((Parameter)m_Parameters[i]).ParamDescr.Length > 0);
            }
            n = getSamplesNode();
            for (int i = 0; n != null && i < n.Nodes.Count && i < m_Samples.Count; i++)
            {
                highlightNode(n.Nodes[i], bHighlight && ((Sample)m_Samples[i]).SampleCode.Length > 0);
            }
            n = getExceptionsNode();
            for (int i = 0; n != null && i < n.Nodes.Count && i < m_Exceptions.Count; i++)
            {
                highlightNode(n.Nodes[i], bHighlight && ((ExceptionItem)m_Exceptions[i]).ExceptionCond.Length > 0);
            }
        }

        #endregion

        #region DHTML editors

        /// <summary>
        /// The element at the caret of the active editor: the selected element of a control
        /// selection, or the element holding the text selection. Null when there is none.
        /// </summary>
        private IHTMLElement getCurHtmlElement()
        {
            try
            {
                object range = getActiveDHTMSelection().createRange();
                if (range is IHTMLControlRange)
                {
                    IHTMLControlRange ctlRange = (IHTMLControlRange)range;
                    return ctlRange.length > 0 ? ctlRange.item(0) : null;
                }
                return ((IHTMLTxtRange)range).parentElement();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// True when the caret is inside an auto generated child list, a table marked
        /// childlist="true".
        /// </summary>
        private bool inputInChildList()
        {
            IHTMLElement elem = getCurHtmlElement();
            while (elem != null)
            {
                if (elem.tagName.ToLower() == "table"
                    && Convert.ToString(elem.getAttribute("childlist", 0)).ToLower() == "true")
                {
                    return true;
                }
                elem = elem.parentElement;
            }
            return false;
        }

        /// <summary>
        /// The state of an editing command in the active editor, from the document's
        /// queryCommandSupported, queryCommandEnabled and queryCommandState. A command the
        /// document cannot report on counts as not supported.
        /// </summary>
        private DHTMLCommandState getCommandStatus(string sCommandId)
        {
            try
            {
                IHTMLDocument2 doc = (IHTMLDocument2)getActiveDHTM().Document.DomDocument;
                if (!doc.queryCommandSupported(sCommandId))
                {
                    return DHTMLCommandState.DECMDF_NOTSUPPORTED;
                }
                if (!doc.queryCommandEnabled(sCommandId))
                {
                    return DHTMLCommandState.DECMDF_DISABLED;
                }
                if (doc.queryCommandState(sCommandId))
                {
                    return DHTMLCommandState.DECMDF_ENABLED | DHTMLCommandState.DECMDF_LATCHED;
                }
                return DHTMLCommandState.DECMDF_ENABLED;
            }
            catch (Exception)
            {
                return DHTMLCommandState.DECMDF_NOTSUPPORTED;
            }
        }

        /// <summary>
        /// Brings the article toolbar and the editing menus in line with the caret: formatting
        /// commands are checked where the text has that format, a disabled command is greyed, the
        /// table cell, row and column commands work only in a table (their menu items show only
        /// there), and inside a child list, which is generated and read-only, only commands that
        /// do not change the text stay enabled. The key filter learns the child-list mode from here.
        /// </summary>
        private void refreshDhtmlToolbar()
        {
            bool bChildList = inputInChildList();
            msgFilter.IsChildlistMode = bChildList;
            bool bEdit = !bChildList;
            setDhtmlItemsState(toolStripButtonUndo, undoItem, mainMenuUndoItem, "Undo", true);
            setDhtmlItemsState(toolStripButtonRedo, redoItem, mainMenuRedoItem, "Redo", true);
            setDhtmlItemsState(toolStripButtonCopy, copyItem, mainMenuCopyItem, "Copy", true);
            setDhtmlItemsState(toolStripButtonCut, cutItem, mainMenuCutItem, "Cut", bEdit);
            setDhtmlItemsState(toolStripButtonBold, boldItem, mainMenuBoldItem, "Bold", bEdit);
            setDhtmlItemsState(toolStripButtonItalic, italicItem, mainMenuItalicItem, "Italic", bEdit);
            setDhtmlItemsState(toolStripButtonUnderline, underlineItem, mainMenuUnderlineItem, "Underline", bEdit);
            setDhtmlItemsState(toolStripButtonAlignLeft, alignLeftItem, mainMenuAlignLeftItem, "JustifyLeft", bEdit);
            setDhtmlItemsState(toolStripButtonAlignCenter, alignCenterItem, mainMenuAlignCenterItem, "JustifyCenter", bEdit);
            setDhtmlItemsState(toolStripButtonAlignRight, alignRightItem, mainMenuAlignRightItem, "JustifyRight", bEdit);
            setDhtmlItemsState(toolStripButtonOrderedList, orderedListItem, mainMenuOrderedListItem, "InsertOrderedList", bEdit);
            setDhtmlItemsState(toolStripButtonUnorderedList, unorderedListItem, mainMenuUnorderedListItem, "InsertUnorderedList", bEdit);
            setDhtmlItemsState(toolStripButtonIndent, indentItem, mainMenuIndentItem, "Indent", bEdit);
            setDhtmlItemsState(toolStripButtonOutdent, outdentItem, mainMenuOutdentItem, "Outdent", bEdit);
            toolStripButtonPaste.Enabled = pasteItem.Enabled = mainMenuPasteItem.Enabled = bEdit;
            toolStripButtonAddImg.Enabled = addImgItem.Enabled = mainMenuAddImgItem.Enabled = bEdit;
            toolStripButtonAddLink.Enabled = addLinkItem.Enabled = mainMenuAddLinkItem.Enabled = bEdit;
            toolStripButtonAddTable.Enabled = addTableItem.Enabled = mainMenuAddTableItem.Enabled = bEdit;
            toolStripButtonInsertChildrenList.Enabled = childListItem.Enabled = mainMenuChildListItem.Enabled = bEdit;
            IHTMLElement block = getH6orPParent(getCurHtmlElement());
            toolStripButtonCode.Enabled = codeSnipItem.Enabled = mainMenuCodeSnipItem.Enabled = bEdit;
            toolStripButtonCode.Checked = codeSnipItem.Checked = mainMenuCodeSnipItem.Checked =
                block != null && block.tagName.ToLower() == "h6";
            bool bInCell = bEdit && getCurTableCellElement() != null;
            // Deleting and merging also work on a selection over several cells, whose parent is a row.
            bool bInTable = bEdit && getCurTableElement() != null;
            foreach (ToolStripItem item in new ToolStripItem[] { toolStripButtonAddCell, toolStripButtonAddRow, toolStripButtonAddColumn,
                                                                 toolStripButtonSplitCell })
            {
                item.Enabled = bInCell;
            }
            foreach (ToolStripItem item in new ToolStripItem[] { toolStripButtonDelCells, toolStripButtonDelRows, toolStripButtonDelColumns,
                                                                 toolStripButtonMergeCells })
            {
                item.Enabled = bInTable;
            }
            foreach (ToolStripItem item in new ToolStripItem[] { addCellItem, addRowItem, addColItem, splitCellItem,
                                                                 mainMenuAddCellItem, mainMenuAddRowItem, mainMenuAddColItem,
                                                                 mainMenuSplitCellItem })
            {
                item.Visible = bInCell;
            }
            foreach (ToolStripItem item in new ToolStripItem[] { delCellsItem, delRowsItem, delColsItem, mergeCellsItem,
                                                                 mainMenuDelCellsItem, mainMenuDelRowsItem, mainMenuDelColsItem,
                                                                 mainMenuMergeCellsItem })
            {
                item.Visible = bInTable;
            }
        }

        private void setDhtmlItemsState(ToolStripButton button, ToolStripMenuItem item, ToolStripMenuItem mainMenuItem,
                                        string sCommandId, bool bEdit)
        {
            DHTMLCommandState state = getCommandStatus(sCommandId);
            button.Enabled = item.Enabled = mainMenuItem.Enabled = bEdit && (state & DHTMLCommandState.DECMDF_DISABLED) == 0;
            button.Checked = item.Checked = mainMenuItem.Checked = (state & DHTMLCommandState.DECMDF_LATCHED) != 0;
        }

        /// <summary>
        /// The condition text of an exception lives in m_Exceptions while its page is shown in the
        /// editor, so the editor's text is copied back into the selected exception.
        /// </summary>
        private void storeExceptionCond()
        {
            if (panel6Exception.Visible && isNodeParentNameEqual("Exceptions"))
            {
                int index = fileTreeView.SelectedNode.Index;
                ExceptionItem ex = (ExceptionItem)m_Exceptions[index];
                ex.ExceptionCond = getRawDhtmlText(webBrowser4ExceptCond);
                m_Exceptions[index] = ex;
            }
        }

        /// <summary>
        /// An editor taking the focus tells the key filter so; the first time after a topic is
        /// loaded, its page body also gets the key handler that checks spelling while typing.
        /// </summary>
        private void axDHTMLEdit_Enter(object sender, EventArgs e)
        {
            WebBrowser b = sender as WebBrowser;
            if (b == null)
            {
                return;
            }
            msgFilter.IsDhtmlFocused = true;
            msgFilter.DhtmlControlHandle = b.Handle;
            // Each load gives the editor a new body, which has no handlers yet.
            if (!true.Equals(_dhtmlActivated[b]) && b.Document.Body != null)
            {
                _dhtmlActivated[b] = true;
                b.Document.Body.KeyDown -= new HtmlElementEventHandler(axDHTMLEdit_KeyDown);
                b.Document.Body.KeyDown += new HtmlElementEventHandler(axDHTMLEdit_KeyDown);
            }
            refreshDhtmlToolbar();
        }

        private void axDHTMLEdit_GotFocus(object sender, EventArgs e)
        {
            axDHTMLEdit_Enter(sender, e);
        }

        private void axDHTMLEdit_Leave(object sender, EventArgs e)
        {
            if (sender == webBrowser4ExceptCond)
            {
                storeExceptionCond();
            }
            msgFilter.IsDhtmlFocused = false;
            msgFilter.IsChildlistMode = false;
            msgFilter.DhtmlControlHandle = IntPtr.Zero;
            highlightNodes(true);
        }

        /// <summary>
        /// A click in a page gives the editor the keys, as a click in a tree takes them away.
        /// </summary>
        private void axDHTMLEdit_MouseDown(object sender, HtmlElementEventArgs e)
        {
            msgFilter.IsDhtmlFocused = true;
            msgFilter.DhtmlControlHandle = getActiveDHTM().Handle;
        }

        private void axDHTMLEdit_MouseUp(object sender, HtmlElementEventArgs e)
        {
            refreshDhtmlToolbar();
        }

        /// <summary>
        /// Tab and the arrow keys belong to the page being edited, not to moving between controls.
        /// </summary>
        private void axDHTMLEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    e.IsInputKey = true;
                    break;
            }
        }

        /// <summary>
        /// Called by the key filter for every key going down or up while an editor has the focus.
        /// After each key the caret may have entered or left a child list, so the toolbar and the
        /// child-list mode are refreshed. In a child list the filter drops every key but cursor
        /// keys; V and Insert are taken here too, as they would reach the paste handler first.
        /// </summary>
        private bool onKeys_Handler(int keyCode)
        {
            storeExceptionCond();
            refreshDhtmlToolbar();
            return msgFilter.IsChildlistMode && (keyCode == 'V' || keyCode == MyMsgFilter.VK_INSERT);
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// A topic is dragged onto another node of the menu tree to become its last subnode; the
        /// root stays in place and a node cannot go into its own subtree. The open topic stays
        /// selected and is neither saved nor reloaded by the move.
        /// </summary>
        private void menuTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Item != menuTreeView.Nodes[0])
            {
                menuTreeView.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        private void menuTreeView_DragEnter(object sender, DragEventArgs e)
        {
            menuTreeView_DragOver(sender, e);
        }

        private void menuTreeView_DragOver(object sender, DragEventArgs e)
        {
            TreeNode node = getDraggedNode(menuTreeView, e);
            TreeNode target = getDropTarget(menuTreeView, e);
            for (TreeNode n = target; n != null && node != null; n = n.Parent)
            {
                if (n == node)
                {
                    target = null;
                }
            }
            setDropNode(node != null ? target : null);
            e.Effect = (_dropNode != null) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void menuTreeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = getDraggedNode(menuTreeView, e);
            TreeNode target = _dropNode;
            setDropNode(null);
            if (node == null || target == null)
            {
                return;
            }
            TreeNode selNode = menuTreeView.SelectedNode;
            _blockTree = true;
            node.Remove();
            target.Nodes.Add(node);
            target.Expand();
            menuTreeView.SelectedNode = selNode;
            updateUI();
            _blockTree = false;
        }

        private void menuTreeView_DragLeave(object sender, EventArgs e)
        {
            setDropNode(null);
        }

        /// <summary>
        /// An entry of a parameter, base, exception, sample or see-also list is dragged onto another
        /// entry of the same list to take its place; the list behind the tree follows.
        /// </summary>
        private void fileTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode n = (TreeNode)e.Item;
            if (e.Button == MouseButtons.Left && n.Parent != null && getNodesArray(n) != null)
            {
                fileTreeView.DoDragDrop(n, DragDropEffects.Move);
            }
        }

        private void fileTreeView_DragEnter(object sender, DragEventArgs e)
        {
            fileTreeView_DragOver(sender, e);
        }

        private void fileTreeView_DragOver(object sender, DragEventArgs e)
        {
            TreeNode node = getDraggedNode(fileTreeView, e);
            TreeNode target = getDropTarget(fileTreeView, e);
            bool bOk = node != null && target != null && target != node && target.Parent == node.Parent;
            setDropNode(bOk ? target : null);
            e.Effect = bOk ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void fileTreeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = getDraggedNode(fileTreeView, e);
            TreeNode target = _dropNode;
            setDropNode(null);
            if (node == null || target == null)
            {
                return;
            }
            int indexFrom = node.Index;
            int indexTo = target.Index;
            TreeNode parent = node.Parent;
            _blockTree = true;
            node.Remove();
            parent.Nodes.Insert(indexTo, node);
            _blockTree = false;
            moveNodesArrayItem(node, indexFrom, indexTo);
            forceSelectNode(fileTreeView, node);
        }

        private void fileTreeView_DragLeave(object sender, EventArgs e)
        {
            setDropNode(null);
        }

        private TreeNode getDraggedNode(TreeView tv, DragEventArgs e)
        {
            TreeNode n = e.Data.GetData(typeof(TreeNode)) as TreeNode;
            return (n != null && n.TreeView == tv) ? n : null;
        }

        private TreeNode getDropTarget(TreeView tv, DragEventArgs e)
        {
            return tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y)));
        }

        /// <summary>
        /// Marks the node a drop would go to, and unmarks the one marked before.
        /// </summary>
        private void setDropNode(TreeNode n)
        {
            if (_dropNode == n)
            {
                return;
            }
            if (_dropNode != null)
            {
                _dropNode.BackColor = Color.Empty;
                _dropNode.ForeColor = Color.Empty;
            }
            _dropNode = n;
            if (n != null)
            {
                n.BackColor = SystemColors.Highlight;
                n.ForeColor = SystemColors.HighlightText;
            }
        }

        #endregion

        /// <summary>
        /// The trial state, checked as doc2chm checks it: true unless HKLM\Software\Two
        /// Pilots\Squirrel holds a RegCode that KeyGen1 accepts for the program. A code KeyGen1
        /// cannot even read counts as wrong.
        /// </summary>
        private bool isDemo()
        {
            string value = (string)Registry.GetValue(RegisterForm.regKey, "RegCode", "");
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            try
            {
                return !keygen.CheckCode("Squirrel", "Squirrel", value).IsCodeCorrect;
            }
            catch
            {
                return true;
            }
        }

        private bool _bFileOpened = false;
        private bool _bOpeningNow = false;
        private bool _bResizingNow = false;
        private bool _bSavingNow = false;
        private bool _bWaitingDhtml = false;
        private bool _bWorkDirSelected = false;
        private bool _blockMenu = false;
        private bool _blockTextChange = false;
        private bool _blockTree = false;
        private Exception _loadException = null;
        private string _loadedPath = null;
        private TreeNode initSelNode = null;
        private TreeNode _dropNode = null;
        private string lastSearchString = "";
        private bool bWasCodeJustBefore = false;
        private bool bWeAreInTable = false;
        private MyCropPasteWnd cropPaste01, cropPaste02, cropPaste03, cropPaste04, cropPaste05, cropPaste06,
            cropPaste07, cropPaste08, cropPaste09, cropPaste10, cropPaste11, cropPaste12,
            cropPaste13, cropPaste14, cropPaste15, cropPaste16, cropPaste17, cropPaste18;
        private ToolStripMenuItem undoItem, redoItem, copyItem, cutItem, pasteItem,
            addImgItem, addLinkItem, addTableItem, boldItem, italicItem, underlineItem,
            alignLeftItem, alignCenterItem, alignRightItem, codeSnipItem, childListItem,
            orderedListItem, unorderedListItem, indentItem, outdentItem,
            addCellItem, addRowItem, addColItem, delCellsItem, delRowsItem, delColsItem,
            splitCellItem, mergeCellsItem;
        private ToolStripMenuItem mainMenuUndoItem, mainMenuRedoItem, mainMenuCopyItem, mainMenuCutItem, mainMenuPasteItem,
            mainMenuAddImgItem, mainMenuAddLinkItem, mainMenuAddTableItem, mainMenuBoldItem, mainMenuItalicItem,
            mainMenuUnderlineItem, mainMenuAlignLeftItem, mainMenuAlignCenterItem, mainMenuAlignRightItem,
            mainMenuCodeSnipItem, mainMenuChildListItem, mainMenuOrderedListItem, mainMenuUnorderedListItem,
            mainMenuIndentItem, mainMenuOutdentItem, mainMenuAddCellItem, mainMenuAddRowItem, mainMenuAddColItem,
            mainMenuDelCellsItem, mainMenuDelRowsItem, mainMenuDelColsItem, mainMenuSplitCellItem, mainMenuMergeCellsItem;
    }
}
