/*
 * Builds the main form's startup wiring: tree-view drag-and-drop handlers, the node context menu,
 * two parallel sets of rich-text editing menu items, and the tree image list read from the
 * executable's own Win32 resources. MainForm_Load is the entry point. It resets the per-browser
 * editing flags, loads images and helper windows, then asks selectWorkDir for a documentation
 * folder and either loads the project trees or disables the GUI. The editing commands exist twice,
 * once for the shared browser context menu and once for the main Edit menu. Both sets call the
 * same toolStripButton click handlers, so each command behaves the same from either menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using mshtml;
using NetSpell.SpellChecker;

namespace Squirrel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Hooks both tree views into drag-and-drop. AllowDrop must be true, or WinForms raises
        /// none of the DragEnter, DragOver and DragDrop events on that tree. ItemDrag fires when
        /// the user starts dragging a node, which is where a drag operation is begun. The two trees
        /// get separate handler sets, so a drop on one tree is handled by that tree's own DragDrop
        /// method.
        /// </summary>
        private void addDragDropHandlers()
        {
            menuTreeView.AllowDrop = true;
            menuTreeView.ItemDrag += new ItemDragEventHandler(menuTreeView_ItemDrag);
            menuTreeView.DragEnter += new DragEventHandler(menuTreeView_DragEnter);
            menuTreeView.DragOver += new DragEventHandler(menuTreeView_DragOver);
            menuTreeView.DragDrop += new DragEventHandler(menuTreeView_DragDrop);
            menuTreeView.DragLeave += new EventHandler(menuTreeView_DragLeave);

            fileTreeView.AllowDrop = true;
            fileTreeView.ItemDrag += new ItemDragEventHandler(fileTreeView_ItemDrag);
            fileTreeView.DragEnter += new DragEventHandler(fileTreeView_DragEnter);
            fileTreeView.DragOver += new DragEventHandler(fileTreeView_DragOver);
            fileTreeView.DragDrop += new DragEventHandler(fileTreeView_DragDrop);
            fileTreeView.DragLeave += new EventHandler(fileTreeView_DragLeave);
            // FullPath joins node texts with this separator, so a child "Child" under "Root" gives
            // "Root \ Child", with spaces on both sides of the backslash.
            fileTreeView.PathSeparator = " \\ ";
        }

        /// <summary>
        /// Fills menuTreeContextMenu with node commands in display order. Only the first four items
        /// depend on the selection. The move, sort, expand, collapse and find items stay enabled
        /// from the start.
        /// </summary>
        private void createMenuTreeContextMenu()
        {
            ToolStripMenuItem addChildNode = new ToolStripMenuItem("Add &Child Node...");
            // The add, edit and delete items start disabled; updateUI enables each item for the
            // selected node.
            addChildNode.Enabled = false;
            addChildNode.Click += new EventHandler(addNode_Click);
            // Insert adds a child, while Alt+Insert adds a sibling. The modifier is what tells the
            // two commands apart.
            addChildNode.ShortcutKeys = Keys.Insert;
            addChildNode.Image = Properties.Resources.add_child1;
            menuTreeContextMenu.Items.Add(addChildNode);

            ToolStripMenuItem addNodeSibling = new ToolStripMenuItem("Add &Sibling Node...");
            addNodeSibling.Enabled = false;
            addNodeSibling.Click += new EventHandler(addNodeSibling_Click);
            addNodeSibling.ShortcutKeys = Keys.Alt | Keys.Insert;
            addNodeSibling.Image = Properties.Resources.add_node1;
            menuTreeContextMenu.Items.Add(addNodeSibling);
           
            ToolStripMenuItem editNode = new ToolStripMenuItem("&Edit Node...");
            editNode.Enabled = false;
            editNode.Click += new EventHandler(editNode_Click);
            editNode.ShortcutKeys = Keys.Alt | Keys.Enter;
            editNode.Image = Properties.Resources.star;
            menuTreeContextMenu.Items.Add(editNode);

            ToolStripMenuItem delNode = new ToolStripMenuItem("&Delete Node");
            delNode.Enabled = false;
            delNode.Click += new EventHandler(delNode_Click);
            delNode.ShortcutKeys = Keys.Delete;
            delNode.Image = Properties.Resources.minus;
            menuTreeContextMenu.Items.Add(delNode);

            ToolStripMenuItem moveNodeUp = new ToolStripMenuItem("Move &Up");
            moveNodeUp.Enabled = true;
            moveNodeUp.Click += new EventHandler(moveNodeUp_Click);
            moveNodeUp.Image = Properties.Resources.arrow_up;
            menuTreeContextMenu.Items.Add(moveNodeUp);

            ToolStripMenuItem moveNodeDown = new ToolStripMenuItem("Move Do&wn");
            moveNodeDown.Enabled = true;
            moveNodeDown.Click += new EventHandler(moveNodeDown_Click);
            moveNodeDown.Image = Properties.Resources.arrow_down;
            menuTreeContextMenu.Items.Add(moveNodeDown);

            menuTreeContextMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem sortSubnodes = new ToolStripMenuItem("So&rt Subnodes");
            sortSubnodes.Enabled = true;
            sortSubnodes.Click += new EventHandler(sortSubnodes_Click);
            sortSubnodes.Image = Properties.Resources.sort_subnodes;
            menuTreeContextMenu.Items.Add(sortSubnodes);

            ToolStripMenuItem expandSubnodes = new ToolStripMenuItem("E&xpand Subnodes");
            expandSubnodes.Enabled = true;
            expandSubnodes.Image = Properties.Resources.expand_all;
            // Reuses the same handler as the global expand-all command, so both entry points do
            // the same thing.
            expandSubnodes.Click += new EventHandler(expandAll_Click);
            menuTreeContextMenu.Items.Add(expandSubnodes);

            ToolStripMenuItem collapseSubnodes = new ToolStripMenuItem("Co&llapse Subnodes");
            collapseSubnodes.Enabled = true;
            collapseSubnodes.Image = Properties.Resources.collapse_all;
            collapseSubnodes.Click += new EventHandler(collapseAll_Click);
            menuTreeContextMenu.Items.Add(collapseSubnodes);

            ToolStripMenuItem find = new ToolStripMenuItem("&Find node...");
            find.Enabled = true;
            find.Click += new EventHandler(findNode_Click);
            find.Image = Properties.Resources.find_node;
            // Ctrl+F is bound here on the context menu item, so the key works through this menu
            // rather than through a separate main-menu item.
            find.ShortcutKeys = Keys.Control | Keys.F;
            menuTreeContextMenu.Items.Add(find);
        }

        /// <summary>
        /// Builds the rich-text editing menus. createContextMenuItems must run first, because the
        /// AddRange below reads the item fields it assigns, and they would still be null before it.
        /// A ToolStripItem can belong to only one ToolStrip at a time. Adding an item to a second
        /// strip removes it from the first, which is why createEditMenuItems builds a separate set
        /// of items for the Edit menu instead of reusing these.
        /// </summary>
        private void initDhtmlMenu()
        {
            createContextMenuItems();
            ContextMenuStrip cmsDHTML = new ContextMenuStrip();
            cmsDHTML.Items.AddRange(new ToolStripItem[] { undoItem,
                                                          redoItem,
                                                          new ToolStripSeparator(),
                                                          copyItem,
                                                          cutItem,
                                                          pasteItem,
                                                          new ToolStripSeparator(),
                                                          addImgItem,
                                                          addLinkItem,
                                                          addTableItem,
                                                          new ToolStripSeparator(),
                                                          boldItem,
                                                          italicItem,
                                                          underlineItem,
                                                          alignLeftItem,
                                                          alignCenterItem,
                                                          alignRightItem,
                                                          new ToolStripSeparator(),
                                                          codeSnipItem,
                                                          childListItem,
                                                          orderedListItem,
                                                          unorderedListItem,
                                                          indentItem,
                                                          outdentItem});
            // Opening and Closed let the form adjust the items each time the menu appears and
            // clean up when it goes away. The same handlers serve all four browsers, because they
            // share this single menu.
            cmsDHTML.Opening += new System.ComponentModel.CancelEventHandler(dhtmlContextMenu_Opening);
            cmsDHTML.Closed += new ToolStripDropDownClosedEventHandler(dhtmlContextMenu_Closed);
            // One ContextMenuStrip instance is shared by the four editable browsers. Any change to
            // an item's state therefore shows in whichever browser opens the menu next.
            webBrowser1Description.ContextMenuStrip  = cmsDHTML;
            webBrowser2Remarks.ContextMenuStrip      = cmsDHTML;
            webBrowser3Return.ContextMenuStrip       = cmsDHTML;
            webBrowser4ExceptCond.ContextMenuStrip   = cmsDHTML;
            createEditMenuItems();
            ToolStripMenuItem editMenu = new ToolStripMenuItem("&Edit",
                null, new ToolStripItem[] { mainMenuUndoItem,
                                            mainMenuRedoItem,
                                            new ToolStripSeparator(),
                                            mainMenuCopyItem,
                                            mainMenuCutItem,
                                            mainMenuPasteItem,
                                            new ToolStripSeparator(),
                                            mainMenuAddImgItem,
                                            mainMenuAddLinkItem,
                                            mainMenuAddTableItem,
                                            new ToolStripSeparator(),
                                            mainMenuBoldItem,
                                            mainMenuItalicItem,
                                            mainMenuUnderlineItem,
                                            mainMenuAlignLeftItem,
                                            mainMenuAlignCenterItem,
                                            mainMenuAlignRightItem,
                                            new ToolStripSeparator(),
                                            mainMenuCodeSnipItem,
                                            mainMenuChildListItem,
                                            mainMenuOrderedListItem,
                                            mainMenuUnorderedListItem,
                                            mainMenuIndentItem,
                                            mainMenuOutdentItem});
            // Index 1 places Edit second in the menu bar, right after whatever item is first.
            // Inserting at 0 would put it ahead of that item.
            MainMenuStrip.Items.Insert(1, editMenu);
        }

        /// <summary>
        /// Makes a WebBrowser editable. It first loads about:blank, which discards any current
        /// content. waitFor blocks until that page has loaded, so Document.DomDocument is set. The
        /// MSHTML document is then cast to IHTMLDocument2, and setting its designMode to "on" lets
        /// the user type and format text in place.
        /// </summary>
        private void setDesignModeOn(WebBrowser wb)
        {
            wb.Navigate("about:blank");
            waitFor(wb);
            IHTMLDocument2 doc = (IHTMLDocument2)wb.Document.DomDocument;
            doc.designMode = "on";
        }

        /// <summary>
        /// Turns editing off without navigating, so the content typed so far stays in the browser.
        /// waitFor is still called so the document exists before it is cast.
        /// </summary>
        private void setDesignModeOff(WebBrowser wb)
        {
            waitFor(wb);
            IHTMLDocument2 doc = (IHTMLDocument2)wb.Document.DomDocument;
            doc.designMode = "off";
        }

        /// <summary>
        /// Creates the context-menu editing items and stores each one in a field, because
        /// initDhtmlMenu and other code refer to them by name. Each constructor takes the text, an
        /// icon and the click handler shared with the toolbar buttons. Ampersands mark the mnemonic
        /// letter.
        /// </summary>
        private void createContextMenuItems()
        {
            undoItem = new ToolStripMenuItem("Undo",
                        Properties.Resources.undo,
                        new EventHandler(toolStripButtonUndo_Click));
            // These ShortcutKeys bind the actual key combinations, such as Ctrl+Z. The main-menu
            // copies mostly show the key text through ShortcutKeyDisplayString instead.
            undoItem.ShortcutKeys = Keys.Control | Keys.Z;

            redoItem = new ToolStripMenuItem("Redo",
                        Properties.Resources.redo,
                        new EventHandler(toolStripButtonRedo_Click));
            redoItem.ShortcutKeys = Keys.Control | Keys.Y;

            addImgItem = new ToolStripMenuItem("I&mage...",
                            Properties.Resources.insert_image,
                            new EventHandler(toolStripButtonAddImg_Click));

            addLinkItem = new ToolStripMenuItem("&Hyperlink...",
                            Properties.Resources.insert_link,
                            new EventHandler(toolStripButtonAddLink_Click));

            // The Table item both has a click handler and gets the drop-down added at the end of
            // this method. Clicking it runs toolStripButtonAddTable_Click, while hovering opens
            // the cell, row and column commands.
            addTableItem = new ToolStripMenuItem("&Table...",
                            Properties.Resources.table,
                            new EventHandler(toolStripButtonAddTable_Click));

            orderedListItem = new ToolStripMenuItem("Ordered Li&st",
                            Properties.Resources.ol,
                            new EventHandler(toolStripButtonOrderedList_Click));

            unorderedListItem = new ToolStripMenuItem("Unordered Li&st",
                            Properties.Resources.ul,
                            new EventHandler(toolStripButtonUnorderedList_Click));

            indentItem = new ToolStripMenuItem("I&ndent",
                            Properties.Resources.indent,
                            new EventHandler(toolStripButtonIndent_Click));
            indentItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.Right;

            outdentItem = new ToolStripMenuItem("Outd&ent",
                            Properties.Resources.outdent,
                            new EventHandler(toolStripButtonOutdent_Click));
            outdentItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.Left;

            boldItem = new ToolStripMenuItem("&Bold",
                            Properties.Resources.bold,
                            new EventHandler(toolStripButtonBold_Click));
            boldItem.ShortcutKeys = Keys.Control | Keys.B;

            italicItem = new ToolStripMenuItem("&Italic",
                            Properties.Resources.italic,
                            new EventHandler(toolStripButtonItalic_Click));
            italicItem.ShortcutKeys = Keys.Control | Keys.I;

            underlineItem = new ToolStripMenuItem("&Underline",
                            Properties.Resources.underlined,
                            new EventHandler(toolStripButtonUnderline_Click));
            underlineItem.ShortcutKeys = Keys.Control | Keys.U;

            alignLeftItem = new ToolStripMenuItem("Align &Left",
                            Properties.Resources.align_left,
                            new EventHandler(toolStripButtonAlignLeft_Click));

            alignCenterItem = new ToolStripMenuItem("Align &Center",
                            Properties.Resources.align_center,
                            new EventHandler(toolStripButtonAlignCenter_Click));

            alignRightItem = new ToolStripMenuItem("Align &Right",
                            Properties.Resources.align_right,
                            new EventHandler(toolStripButtonAlignRight_Click));

            copyItem = new ToolStripMenuItem("Copy",
                            Properties.Resources.copy,
                            new EventHandler(toolStripButtonCopy_Click));
            copyItem.ShortcutKeys = Keys.Control | Keys.C;

            cutItem = new ToolStripMenuItem("Cut",
                            Properties.Resources.cut,
                            new EventHandler(toolStripButtonCut_Click));
            cutItem.ShortcutKeys = Keys.Control | Keys.X;

            pasteItem = new ToolStripMenuItem("Paste",
                            Properties.Resources.paste,
                            new EventHandler(toolStripButtonPaste_Click));
            pasteItem.ShortcutKeys = Keys.Control | Keys.V;

            addCellItem = new ToolStripMenuItem("Insert C&ell",
                            Properties.Resources.insert_cell,
                            new EventHandler(toolStripButtonAddCell_Click));

            addRowItem = new ToolStripMenuItem("Insert &Row",
                            Properties.Resources.insert_row,
                            new EventHandler(toolStripButtonAddRow_Click));

            addColItem = new ToolStripMenuItem("Insert &Column",
                            Properties.Resources.insert_column,
                            new EventHandler(toolStripButtonAddColumn_Click));

            delCellsItem = new ToolStripMenuItem("&Delete Cells",
                            Properties.Resources.delete_cell,
                            new EventHandler(toolStripButtonDelCells_Click));

            delRowsItem = new ToolStripMenuItem("Delete Ro&ws",
                            Properties.Resources.delete_row,
                            new EventHandler(toolStripButtonDelRows_Click));

            delColsItem = new ToolStripMenuItem("Delete Co&lumns",
                            Properties.Resources.delete_column,
                            new EventHandler(toolStripButtonDelColumns_Click));

            splitCellItem = new ToolStripMenuItem("&Split Cell",
                            Properties.Resources.split_cells,
                            new EventHandler(toolStripButtonSplitCell_Click));

            mergeCellsItem = new ToolStripMenuItem("&Merge Cells",
                            Properties.Resources.merge_cells,
                            new EventHandler(toolStripButtonMergeCells_Click));

            codeSnipItem = new ToolStripMenuItem("C&ode Snippet",
                            Properties.Resources.code,
                            new EventHandler(toolStripButtonCode_Click));

            childListItem = new ToolStripMenuItem("Child Li&st",
                            Properties.Resources.node_list,
                            new EventHandler(toolStripButtonInsertChildrenList_Click));

            // The eight table-editing items appear only inside the Table item's drop-down. That is
            // why they are missing from the AddRange list in initDhtmlMenu.
            addTableItem.DropDown.Items.AddRange(new ToolStripItem[] { addCellItem, addRowItem, addColItem, 
                                                                       delCellsItem, delRowsItem, delColsItem,
                                                                       splitCellItem, mergeCellsItem });
        }

        /// <summary>
        /// Builds the Edit menu's copies of the editing items. They mirror createContextMenuItems
        /// one for one, with the same texts, icons and handlers. Keep the two methods in step when
        /// adding or removing a command.
        /// </summary>
        private void createEditMenuItems()
        {
            mainMenuUndoItem = new ToolStripMenuItem("Undo",
                                            Properties.Resources.undo,
                                            new EventHandler(toolStripButtonUndo_Click));
            // ShortcutKeyDisplayString only shows "CTRL+Z" next to the item and does not bind the
            // key. The key press itself is handled through the context menu item's ShortcutKeys or
            // elsewhere, not by this item.
            mainMenuUndoItem.ShortcutKeyDisplayString = "CTRL+Z";

            mainMenuRedoItem = new ToolStripMenuItem("Redo",
                                            Properties.Resources.redo,
                                            new EventHandler(toolStripButtonRedo_Click));
            mainMenuRedoItem.ShortcutKeyDisplayString = "CTRL+Y";

            mainMenuAddImgItem = new ToolStripMenuItem("I&mage...",
                                         Properties.Resources.insert_image,
                                         new EventHandler(toolStripButtonAddImg_Click));

            mainMenuAddLinkItem = new ToolStripMenuItem("&Hyperlink...",
                                          Properties.Resources.insert_link,
                                          new EventHandler(toolStripButtonAddLink_Click));

            mainMenuAddTableItem = new ToolStripMenuItem("&Table...",
                                           Properties.Resources.table,
                                           new EventHandler(toolStripButtonAddTable_Click));

            mainMenuOrderedListItem = new ToolStripMenuItem("Ordered Li&st",
                                                Properties.Resources.ol,
                                                new EventHandler(toolStripButtonOrderedList_Click));

            mainMenuUnorderedListItem = new ToolStripMenuItem("Unordered Li&st",
                                                 Properties.Resources.ul,
                                                 new EventHandler(toolStripButtonUnorderedList_Click));

            mainMenuIndentItem = new ToolStripMenuItem("I&ndent",
                                         Properties.Resources.indent,
                                         new EventHandler(toolStripButtonIndent_Click));
            // Indent and outdent, unlike the other main-menu items, set real ShortcutKeys here,
            // the same combinations as their context menu counterparts.
            mainMenuIndentItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.Right;

            mainMenuOutdentItem = new ToolStripMenuItem("Outd&ent",
                                         Properties.Resources.outdent,
                                         new EventHandler(toolStripButtonOutdent_Click));
            mainMenuOutdentItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.Left;

            mainMenuBoldItem = new ToolStripMenuItem("&Bold",
                                         Properties.Resources.bold,
                                         new EventHandler(toolStripButtonBold_Click));
            mainMenuBoldItem.ShortcutKeyDisplayString = "CTRL+B";

            mainMenuItalicItem = new ToolStripMenuItem("&Italic",
                                         Properties.Resources.italic,
                                         new EventHandler(toolStripButtonItalic_Click));
            mainMenuItalicItem.ShortcutKeyDisplayString = "CTRL+I";

            mainMenuUnderlineItem = new ToolStripMenuItem("&Underline",
                                         Properties.Resources.underlined,
                                         new EventHandler(toolStripButtonUnderline_Click));
            mainMenuUnderlineItem.ShortcutKeyDisplayString = "CTRL+U";

            mainMenuAlignLeftItem = new ToolStripMenuItem("Align &Left",
                                         Properties.Resources.align_left,
                                         new EventHandler(toolStripButtonAlignLeft_Click));

            mainMenuAlignCenterItem = new ToolStripMenuItem("Align &Center",
                                         Properties.Resources.align_center,
                                         new EventHandler(toolStripButtonAlignCenter_Click));

            mainMenuAlignRightItem = new ToolStripMenuItem("Align &Right",
                                         Properties.Resources.align_right,
                                         new EventHandler(toolStripButtonAlignRight_Click));

            mainMenuCopyItem = new ToolStripMenuItem("Copy",
                                         Properties.Resources.copy,
                                         new EventHandler(toolStripButtonCopy_Click));
            mainMenuCopyItem.ShortcutKeyDisplayString = "CTRL+C";

            mainMenuCutItem = new ToolStripMenuItem("Cut",
                                         Properties.Resources.cut,
                                         new EventHandler(toolStripButtonCut_Click));
            mainMenuCutItem.ShortcutKeyDisplayString = "CTRL+X";

            mainMenuPasteItem = new ToolStripMenuItem("Paste",
                                         Properties.Resources.paste,
                                         new EventHandler(toolStripButtonPaste_Click));
            mainMenuPasteItem.ShortcutKeyDisplayString = "CTRL+V";

            mainMenuAddCellItem = new ToolStripMenuItem("Insert C&ell",
                                            Properties.Resources.insert_cell,
                                            new EventHandler(toolStripButtonAddCell_Click));

            mainMenuAddRowItem = new ToolStripMenuItem("Insert &Row",
                                            Properties.Resources.insert_row,
                                            new EventHandler(toolStripButtonAddRow_Click));

            mainMenuAddColItem = new ToolStripMenuItem("Insert &Column",
                                            Properties.Resources.insert_column,
                                            new EventHandler(toolStripButtonAddColumn_Click));

            mainMenuDelCellsItem = new ToolStripMenuItem("&Delete Cells",
                                            Properties.Resources.delete_cell,
                                            new EventHandler(toolStripButtonDelCells_Click));

            mainMenuDelRowsItem = new ToolStripMenuItem("Delete Ro&ws",
                                            Properties.Resources.delete_row,
                                            new EventHandler(toolStripButtonDelRows_Click));

            mainMenuDelColsItem = new ToolStripMenuItem("Delete Co&lumns",
                                            Properties.Resources.delete_column,
                                            new EventHandler(toolStripButtonDelColumns_Click));

            mainMenuSplitCellItem = new ToolStripMenuItem("&Split Cell",
                                            Properties.Resources.split_cells,
                                            new EventHandler(toolStripButtonSplitCell_Click));

            mainMenuMergeCellsItem = new ToolStripMenuItem("&Merge Cells",
                                            Properties.Resources.merge_cells,
                                            new EventHandler(toolStripButtonMergeCells_Click));

            mainMenuCodeSnipItem = new ToolStripMenuItem("C&ode Snippet",
                                            Properties.Resources.code,
                                            new EventHandler(toolStripButtonCode_Click));

            mainMenuChildListItem = new ToolStripMenuItem("Child Li&st",
                                            Properties.Resources.node_list,
                                            new EventHandler(toolStripButtonInsertChildrenList_Click));

            // Gives the Edit menu's Table item its own drop-down built from the mainMenu copies.
            // The context menu's items cannot be attached here, since each item can have only one
            // owner.
            mainMenuAddTableItem.DropDown.Items.AddRange(new ToolStripItem[] { mainMenuAddCellItem, mainMenuAddRowItem, mainMenuAddColItem, 
                                                                               mainMenuDelCellsItem, mainMenuDelRowsItem, mainMenuDelColsItem,
                                                                               mainMenuSplitCellItem, mainMenuMergeCellsItem });
        }

        /// <summary>
        /// Wraps eighteen text boxes and combo boxes, each in its own MyCropPasteWnd instance held
        /// in a numbered field. The fields keep the eighteen instances referenced for as long as
        /// the form lives.
        /// </summary>
        private void setCropPasteWindows()
        {
            cropPaste01 = new MyCropPasteWnd(textBoxTitle);
            cropPaste02 = new MyCropPasteWnd(textBoxSeeAlsoCaption);
            cropPaste03 = new MyCropPasteWnd(textBoxSampleTitle);
            cropPaste04 = new MyCropPasteWnd(textBoxParamName);
            cropPaste05 = new MyCropPasteWnd(textBoxMethodName);
            cropPaste06 = new MyCropPasteWnd(comboBoxMethodMod1);
            cropPaste07 = new MyCropPasteWnd(comboBoxSeeAlsoFile);
            cropPaste08 = new MyCropPasteWnd(comboBoxSampleCodeLang);
            cropPaste09 = new MyCropPasteWnd(comboBoxReturnFile);
            cropPaste10 = new MyCropPasteWnd(comboBoxParamType);
            cropPaste11 = new MyCropPasteWnd(comboBoxParamFile);
            cropPaste12 = new MyCropPasteWnd(comboBoxMethodType);
            cropPaste13 = new MyCropPasteWnd(comboBoxVarTypeFile);
            cropPaste14 = new MyCropPasteWnd(comboBoxMethodMod2);
            cropPaste15 = new MyCropPasteWnd(comboBoxExceptionType);
            cropPaste16 = new MyCropPasteWnd(comboBoxExceptionFile);
            cropPaste17 = new MyCropPasteWnd(comboBoxBaseType);
            cropPaste18 = new MyCropPasteWnd(comboBoxBaseFile);
        }

        /// <summary>
        /// Loads the tree icons, then assigns the list only when at least one image was found. If
        /// the executable holds none of the expected resources, menuTreeView keeps its previous
        /// ImageList, if any, and the load does not fail.
        /// </summary>
        private void setTreeViewImagesFromRes()
        {
            loadTreeViewImageListFromRes32();
            if (menuTreeViewImageList.Images.Count > 0)
            {
                menuTreeView.ImageList = menuTreeViewImageList;
            }            
        }

        private void loadTreeViewImageListFromRes32()
        {
            // Converts the running executable's Win32 resources into an XML string, then parses it
            // so resources can be looked up by id with XPath.
            string strXML = Win32Res.Converter.ToXml(Application.ExecutablePath);
            XmlDocument docRes = new XmlDocument();
            docRes.LoadXml(strXML);
            // Clear makes a repeated call rebuild the list instead of appending duplicates.
            // ColorDepth is set before any Add. Changing an ImageList's ColorDepth after images
            // are added recreates the list and drops those images.
            menuTreeViewImageList.Images.Clear();
            menuTreeViewImageList.ColorDepth = ColorDepth.Depth32Bit;

            // Tries the ids "I0.PNG" through "I42.PNG" in order, 43 names in all, and skips any
            // that are missing. The image index is the position in the list, not the number in the
            // id. If "I3.PNG" is missing, "I4.PNG" lands at index 3 and every later image shifts
            // down by one.
            for (int i = 0; i <= 42; i++)
            {
                Image im = getImageFromWin32Res(docRes, "I" + i.ToString() + ".PNG");
                if (im != null)
                {
                    menuTreeViewImageList.Images.Add(im);
                }
            }
        }

        /// <summary>
        /// Finds a resource in the converted XML and decodes it into an Image. It returns null when
        /// no res element has this id, when that element has no children, or when its first child
        /// is not named "lang". The first matching element anywhere under any type element is used.
        /// </summary>
        private Image getImageFromWin32Res(XmlDocument doc, string imgID)
        {
            Image img = null;
            // The id is placed inside single quotes in the XPath, so "I5.PNG" produces
            // //type/res[@id='I5.PNG'].
            XmlNode node = doc.SelectSingleNode("//type/res[@id='" + imgID + "']");
            if (node != null && node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "lang")
            {
                // The first lang child's text holds the resource bytes as Base64. A malformed
                // string makes Convert.FromBase64String throw a FormatException, which is not
                // caught here.
                byte[] imgData = Convert.FromBase64String(node.ChildNodes[0].InnerText);
                MemoryStream ms = new MemoryStream();
                ms.Write(imgData, 0, imgData.Length);
                // The stream is rewound to position 0 after writing, because Image.FromStream
                // reads from the current position. The stream is not closed here, and
                // Image.FromStream needs its stream to stay open for as long as the image is used.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                img = Image.FromStream(ms);
            }
            return img;
        }

        /// <summary>
        /// Closes the splash screen once the form is first shown. base.OnShown runs first, so Shown
        /// event subscribers run before the splash is closed.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            SplashScreenControl.SplashScreen.EndDisplay();
        }

        /// <summary>
        /// Startup sequence. resetDhtmlActivated runs first, and the image list, helper windows and
        /// control values are prepared before any folder is chosen. The project trees and links
        /// load only after selectWorkDir reports a usable folder. addMessageFilter and isDemo run
        /// in both branches, so they also run when the GUI has been disabled.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            resetDhtmlActivated();
            setTreeViewImagesFromRes();
            setCropPasteWindows();
            enableSvnButton();
            setInitControlsValues();
            if (selectWorkDir())
            {
                // _blockMenu stays true while the trees, links and settings are loaded, and is
                // reset to false only after enableInitGUI.
                _blockMenu = true;
                loadFilesTree();
                fillLinks();
                setTreeNodesState();
                checkBasicTypeCollections();
                setFormPropertiesFromSettings();
                enableInitGUI();
                _blockMenu = false;
            }
            else
            {
                // Without a usable documentation folder, the GUI is disabled instead of the trees
                // being loaded. enableInitGUI is not called on this path.
                disableGUI();
            }
            addMessageFilter();
            isDemo();
        }

        /// <summary>
        /// Enables the Project Items and Tools menus and the first item of the tree toolbar. These
        /// are the controls that need a loaded documentation folder.
        /// </summary>
        private void enableInitGUI() 
        {
            projectItemsToolStripMenuItem.Enabled = true;
            toolsToolStripMenuItem.Enabled = true;
            toolStripTree.Items[0].Enabled = true;
        }

        #region DHTML EDITING

        /// <summary>
        /// Records, for each of the four editable browsers, that editing has not been activated
        /// yet. Assigning through the dictionary indexer adds a missing key or overwrites an
        /// existing one, so calling this again resets all four to false without throwing.
        /// </summary>
        private void resetDhtmlActivated()
        {
            _dhtmlActivated[webBrowser1Description] = false;
            _dhtmlActivated[webBrowser2Remarks] = false;
            _dhtmlActivated[webBrowser3Return] = false;
            _dhtmlActivated[webBrowser4ExceptCond] = false;
        }
        #endregion

        #region WORK FOLDER AND VALIDATE DOCUMENTS
        /// <summary>
        /// Decides whether a documentation folder is available and returns the result. The stored
        /// folder setting counts as selected, but it is still checked with Directory.Exists, so a
        /// folder deleted since the last run is caught here.
        /// </summary>
        private bool selectWorkDir()
        {
            // When no folder is stored, the samples folder is offered. openSamplesDir stores the
            // chosen path in Settings, which the Directory.Exists check below reads again.
            if (string.IsNullOrEmpty(Squirrel.Properties.Settings.Default.DocFolder))
            {
                _bWorkDirSelected = openSamplesDir();
            }
            else
            {
                _bWorkDirSelected = true;
            }
            // Either failure, a declined samples folder or a missing directory, leads to the same
            // path. The splash is closed first, so the warning box is shown with no splash screen
            // still displayed.
            if (!_bWorkDirSelected || !Directory.Exists(Squirrel.Properties.Settings.Default.DocFolder))
            {
                SplashScreenControl.SplashScreen.EndDisplay();
                MessageBox.Show("Documentation directory does not exists. Please change it.", 
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _bWorkDirSelected = false;
                // PerformClick runs the change-folder button's Click handler synchronously, so any
                // new folder is chosen before this method returns. _bWorkDirSelected was set to
                // false just before the call.
                toolStripButtonChangeDir.PerformClick();              
            }
            // initRegExEvaluators runs on both paths, whether or not a folder was found, before
            // the result is returned to MainForm_Load.
            initRegExEvaluators();
            return _bWorkDirSelected;
        }

        #endregion
    }
}
