/*
 * Drives a documentation-page editor. A tree of page nodes (Title, Signature, Exceptions, Remarks,
 * Samples, See Also, Preview) is rebuilt from the item lists, and selecting a page shows its panel
 * and loads its fields from the matching list entry. labelPageCaption is shared state: its Text
 * holds the selected node's full path and its Tag holds the node's index among its siblings, which
 * the field loaders use as a list index and rebuilds use to restore the selection. Icons for
 * menuTreeView nodes are chosen by reading the signature of each node's XML file. Tab handling in
 * the HTML editor steps between table cells, adds a row past the last cell, or moves focus out of
 * the editor.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Squirrel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Walks the subtree depth-first, parent before children, and adds a TextPair of the node's
        /// text and file for each node whose file is non-empty. Nodes without a file are skipped,
        /// but their children are still visited.
        /// </summary>
        private void addTextPairFromNode(TreeNode node, List<TextPair> lst, string aBaseDir)
        {
            string aFile = getFileFromNodeTag(node);
            if (!string.IsNullOrEmpty(aBaseDir))
            {
                // With a base directory the stored file is made relative to it. With no base
                // directory the file is kept exactly as the tag gives it.
                aFile = Utils.MakeRelPath(aBaseDir, aFile);
            }

            if (!string.IsNullOrEmpty(aFile))
            {
                TextPair p = new TextPair(node.Text, aFile);
                lst.Add(p);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                addTextPairFromNode(childNode, lst, aBaseDir);
            }
        }

        /// <summary>
        /// The root of menuTreeView gets icon 1 and nodes with no Tag get 22. Any other node gets
        /// an icon derived from its XML file. A null node returns without change, but only after
        /// the root comparison, which is harmless for null.
        /// </summary>
        private void setTreeNodeIcon(TreeNode node)
        {
            TreeNode rootNode = menuTreeView.Nodes[0];
            if (node == rootNode)
            {
                node.ImageIndex = node.SelectedImageIndex = 1;   // Root Icon
                return;
            }

            if (node == null) return;
            if (node.Tag == null)
            {
                node.ImageIndex = node.SelectedImageIndex = 22;   // Ignore Icon
                return;
            }

            // The file path is the DocFolder setting and the node's tag file joined by a
            // backslash. If the file is missing or unreadable, getIconIndex yields 0.
            string aFilePath = Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(node);
            node.ImageIndex = node.SelectedImageIndex = getIconIndex(aFilePath);
        }

        /// <summary>
        /// Icon for the object being edited. While the description checkbox is checked, it comes
        /// from the current type name and the access combo. Otherwise it is 22 when the selected
        /// menu node has no Tag, and 0 in every other case, including when nothing is selected.
        /// </summary>
        private int getCurObjectIconIndex()
        {
            int iconIndex = 0;
            TreeNode node = menuTreeView.SelectedNode;
            if (node != null)
            {
                if (checkBoxDescription.Checked)
                {
                    string name = getCurrentObjectTypeName();
                    string access = comboBoxMethodMod1.InternalText;
                    iconIndex = getIconIndexByNameAndAccess(name, access);
                }
                else if (node.Tag == null)
                {
                    iconIndex = 22;
                }
            }

            return iconIndex;
        }

        /// <summary>
        /// Returns 0 when the file does not exist or its signature cannot be read; otherwise the
        /// kind/access mapping decides.
        /// </summary>
        private int getIconIndex(string xmlFilePath)
        {
            int iconIndex = 0;
            if (File.Exists(xmlFilePath))
            {
                string name = "";
                string access = "";
                if (getNameAndAccessFromFile(xmlFilePath, ref name, ref access))
                {
                    iconIndex = getIconIndexByNameAndAccess(name, access);
                }
            }
            return iconIndex;
        }

        /// <summary>
        /// Reads file/signature under the document element. The first child's element name is the
        /// kind, its mod1 child is the access, and a mod2 of "delegate" overrides the kind. Returns
        /// false, leaving name and access untouched, when the document does not load or the
        /// signature has no child.
        /// </summary>
        private bool getNameAndAccessFromFile(string xmlFilePath, ref string name, ref string access)
        {
            XmlDocument xdoc = loadXmlDocument(xmlFilePath, true);
            if (xdoc != null)
            {
                XmlNode signatNode = xdoc.DocumentElement.SelectSingleNode("file/signature");
                if (signatNode != null && signatNode.FirstChild != null)
                {
                    // Example: a signature whose first child is <function> with mod1 "private" and
                    // mod2 "delegate" gives name "delegate" and access "private", which maps to
                    // icon 16.
                    name = signatNode.FirstChild.Name;
                    XmlNode accessNode = signatNode.FirstChild.SelectSingleNode("mod1");
                    // A missing or empty mod1 means public, which falls to each kind's default
                    // icon.
                    access = "public";
                    if (accessNode != null && accessNode.InnerText.Length > 0)
                    {
                        access = accessNode.InnerText;
                    }
                    XmlNode typeNode = signatNode.FirstChild.SelectSingleNode("mod2");
                    if (typeNode != null && typeNode.InnerText == "delegate")
                    {
                        name = "delegate";
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each kind owns a run of four icons: the default for public or any unrecognised access,
        /// then protected, private and internal. For example, class maps to 6, 7, 8 and 9. A name
        /// not listed here gives 0.
        /// </summary>
        private int getIconIndexByNameAndAccess(string name, string access)
        {
            int iconIndex = 0;
            switch (name)
            {
                case "class":
                    switch (access)
                    {
                        case "protected": iconIndex = 7; break;
                        case "private": iconIndex = 8; break;
                        case "internal": iconIndex = 9; break;
                        default: iconIndex = 6; break;
                    }
                    break;

                case "interface":
                    switch (access)
                    {
                        case "protected": iconIndex = 3; break;
                        case "private": iconIndex = 4; break;
                        case "internal": iconIndex = 5; break;
                        default: iconIndex = 2; break;
                    }
                    break;

                case "enum":
                    switch (access)
                    {
                        case "protected": iconIndex = 11; break;
                        case "private": iconIndex = 12; break;
                        case "internal": iconIndex = 13; break;
                        default: iconIndex = 10; break;
                    }
                    break;

                case "struct":
                    switch (access)
                    {
                        case "protected": iconIndex = 19; break;
                        case "private": iconIndex = 20; break;
                        case "internal": iconIndex = 21; break;
                        default: iconIndex = 18; break;
                    }
                    break;

                case "function":
                    switch (access)
                    {
                        case "protected": iconIndex = 24; break;
                        case "private": iconIndex = 25; break;
                        case "internal": iconIndex = 26; break;
                        default: iconIndex = 23; break;
                    }
                    break;

                case "property":
                    switch (access)
                    {
                        case "protected": iconIndex = 28; break;
                        case "private": iconIndex = 29; break;
                        case "internal": iconIndex = 30; break;
                        default: iconIndex = 27; break;
                    }
                    break;

                case "variable":
                    switch (access)
                    {
                        case "protected": iconIndex = 32; break;
                        case "private": iconIndex = 33; break;
                        case "internal": iconIndex = 34; break;
                        default: iconIndex = 31; break;
                    }
                    break;

                case "event":
                    switch (access)
                    {
                        case "protected": iconIndex = 36; break;
                        case "private": iconIndex = 37; break;
                        case "internal": iconIndex = 38; break;
                        default: iconIndex = 35; break;
                    }
                    break;

                case "union":
                    switch (access)
                    {
                        case "protected": iconIndex = 40; break;
                        case "private": iconIndex = 41; break;
                        case "internal": iconIndex = 42; break;
                        default: iconIndex = 39; break;
                    }
                    break;

                case "delegate":
                    switch (access)
                    {
                        case "protected": iconIndex = 15; break;
                        case "private": iconIndex = 16; break;
                        case "internal": iconIndex = 17; break;
                        default: iconIndex = 14; break;
                    }
                    break;
            }
            return iconIndex;
        }

        private bool isKeyPressedNow(Keys key)
        {
            // Compares the whole modifier set, so with Ctrl+Shift held, a check for Control alone
            // is false.
            return Control.ModifierKeys == key;
        }

        /// <summary>
        /// Only acts while the active HTML editor has focus. Ctrl+V or Shift+Insert pastes plain
        /// text through pastePlainText and returns true. Every other key, or an unfocused editor,
        /// returns false.
        /// </summary>
        private bool OnPasteText_Handler(int iKey)
        {
            if (getActiveDHTM().Focused)
            {
                if ((iKey == (int)Keys.V && isKeyPressedNow(Keys.Control))
                    || (iKey == (int)Keys.Insert && isKeyPressedNow(Keys.Shift)))
                {
                    pastePlainText();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When 'F5' is pressed on the preview page, refreshes the preview
        /// </summary>
        /// <returns></returns>
        private bool OnF5_Handler()
        {
            // F5 does nothing and returns false unless the preview panel is showing.
            if (panelAPreview.Visible)
            {
                showPreview();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the selection to the next or previous table cell of the active editor,
        /// or moves the focus out of the editor
        /// </summary>
        private bool OnTabPressed_Handler(bool bShift)
        {
            // Tab and Shift+Tab inside the active editor. It starts from the selected element, or
            // the parent element of a text selection, and climbs ancestors to the nearest table
            // cell. There it selects the next or previous cell, or moves focus out when none
            // exists. The method returns true on every path, including when nothing is selected or
            // an exception is swallowed.
            object oRange = null;
            mshtml.IHTMLControlRange ctlRange;
            mshtml.IHTMLTxtRange txtRange = null;
            mshtml.IHTMLElement element = null;

            mshtml.IHTMLSelectionObject selection = getActiveDHTMSelection();
            try
            {
                oRange = selection.createRange();

                if (oRange is mshtml.IHTMLControlRange)
                {
                    ctlRange = (mshtml.IHTMLControlRange)oRange;
                    // For a control selection such as an image, the first selected control is the
                    // starting element.
                    element = ctlRange.item(0);
                }
                else if (oRange is mshtml.IHTMLTxtRange)
                {
                    txtRange = (mshtml.IHTMLTxtRange)oRange;
                    element = txtRange.parentElement();
                }

                mshtml.IHTMLTable table = null;

                // If the range was neither kind, element stays null, the loop is skipped and the
                // key is still reported as handled.
                while (element != null)
                {
                    // The cell test compares the runtime wrapper class name, not an interface. The
                    // later casts to HTMLTableCellClass and HTMLTableRowClass depend on that
                    // match.
                    if (element.GetType().Name == "HTMLTableCellClass")
                    {
                        mshtml.HTMLTableCellClass cell = (mshtml.HTMLTableCellClass)element;
                        // The table is taken from the cell's offsetParent and the row from its
                        // parentElement, so the cell is assumed to sit directly in a row of that
                        // table.
                        table = (mshtml.IHTMLTable)cell.offsetParent;
                        mshtml.HTMLTableRowClass row = (mshtml.HTMLTableRowClass)cell.parentElement;

                        mshtml.IHTMLElement prevNextCell = getHtmlElement(bShift, cell, row, table);

                        if (prevNextCell != null)
                        {
                            // A control selection has no text range, so one is built from the
                            // document body before being moved onto the target cell.
                            if (txtRange == null)
                            {
                                txtRange = createTxtRange(element);
                            }
                            // Moving the range to the cell's text and selecting it puts the whole
                            // content of the new cell under the selection.
                            txtRange.moveToElementText(prevNextCell);
                            txtRange.select();
                        }
                        else
                        {
                            // No cell to go to. Shift moves focus to the previous control in tab
                            // order (GetNextControl with forward false); plain Tab moves it to
                            // fileTreeView.
                            if (bShift)
                            {
                                Control nextCtl = GetNextControl(getActiveDHTM(), false);
                                nextCtl.Focus();
                            }
                            else
                            {
                                fileTreeView.Focus();
                            }
                            // Clearing the flag after focus leaves keeps msgFilter from treating
                            // the editor as focused.
                            msgFilter.IsDhtmlFocused = false;
                        }
                        break;
                    }
                    else
                    {
                        element = element.parentElement;
                        // The ancestor chain ended without a table cell, so Tab simply leaves the
                        // editor in the same way as at a table edge.
                        if (element == null)
                        {
                            if (bShift)
                            {
                                Control nextCtl = GetNextControl(getActiveDHTM(), false);
                                nextCtl.Focus();
                            }
                            else
                            {
                                fileTreeView.Focus();
                            }
                            msgFilter.IsDhtmlFocused = false;
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return true;
        }


        /// <summary>
        /// Climbs from the element to its enclosing body and returns a text range over the whole
        /// body. The caller narrows it afterwards. The element must lie inside a body, or the climb
        /// reaches null.
        /// </summary>
        private mshtml.IHTMLTxtRange createTxtRange(mshtml.IHTMLElement elem)
        {
            for (; !(elem is mshtml.IHTMLBodyElement); elem = elem.parentElement)
            {
            }
            mshtml.IHTMLBodyElement htmlBody = (mshtml.IHTMLBodyElement)elem;
            mshtml.IHTMLTxtRange txtRange = htmlBody.createTextRange();

            return txtRange;
        }

        /// <summary>
        /// Builds a range from the element's document body and narrows it to the element's own
        /// text, without walking up the ancestors.
        /// </summary>
        private mshtml.IHTMLTxtRange createTxtRangeFromElement(mshtml.IHTMLElement elem)
        {
            mshtml.IHTMLDocument2 resultDoc = (mshtml.IHTMLDocument2)elem.document;
            mshtml.IHTMLBodyElement htmlBody = (mshtml.IHTMLBodyElement)resultDoc.body;
            mshtml.IHTMLTxtRange txtRange = htmlBody.createTextRange();

            txtRange.moveToElementText(elem);

            return txtRange;
        }

        /// <summary>
        /// bPrev selects the direction: true for Shift+Tab (previous cell), false for Tab (next
        /// cell).
        /// </summary>
        private mshtml.IHTMLElement getHtmlElement(bool bPrev, mshtml.HTMLTableCellClass td,
                                                    mshtml.HTMLTableRowClass row, mshtml.IHTMLTable table)
        {
            if (bPrev)
            {
                return getPrevHtmlElement(td, row, table);
            }
            else
            {
                return getNextHtmlElement(td, row, table);
            }
        }

        /// <summary>
        /// Returns the previous cell in the row. At a row's first cell it returns the last cell of
        /// the previous row, and null at the first cell of the first row. Example: at cell 0 of row
        /// 2, where row 1 has 3 cells, it returns row 1 cell 2.
        /// </summary>
        private mshtml.IHTMLElement getPrevHtmlElement(mshtml.HTMLTableCellClass td,
                                                    mshtml.HTMLTableRowClass row, mshtml.IHTMLTable table)
        {
            mshtml.IHTMLElement elem = null;
            if (td.cellIndex > 0)
            {
                elem = (mshtml.IHTMLElement)row.cells.item(td.cellIndex - 1, td.cellIndex - 1);
            }
            else
            {
                int tableRowCount = table.rows.length;
                if (row.rowIndex > 0)
                {
                    mshtml.IHTMLTableRow prevRow = (mshtml.IHTMLTableRow)table.rows.item(row.rowIndex - 1, row.rowIndex - 1);
                    int prevRowCellCount = prevRow.cells.length;
                    // Uses the previous row's own cell count, so rows of different lengths still
                    // land on that row's last cell.
                    elem = (mshtml.IHTMLElement)prevRow.cells.item(prevRowCellCount - 1, prevRowCellCount - 1);
                }
                else
                {
                    elem = null;
                }
            }

            return elem;
        }

        /// <summary>
        /// Returns the next cell in the row, else the first cell of the next row. At the last cell
        /// of the last row, a new row is appended unless msgFilter is in childlist mode, in which
        /// case null is returned and focus leaves the editor.
        /// </summary>
        private mshtml.IHTMLElement getNextHtmlElement(mshtml.HTMLTableCellClass td,
                                                mshtml.HTMLTableRowClass row, mshtml.IHTMLTable table)
        {
            mshtml.IHTMLElement elem = null;

            //last row's last cell has last index in its row
            int rowLastCellIndex = row.cells.length - 1;
            if (td.cellIndex < rowLastCellIndex)
            {
                elem = (mshtml.IHTMLElement)row.cells.item(td.cellIndex + 1, td.cellIndex + 1);
            }
            else
            {
                int tableLastRowIndex = table.rows.length - 1;
                if (row.rowIndex < tableLastRowIndex)
                {
                    mshtml.IHTMLTableRow tabRow = (mshtml.IHTMLTableRow)table.rows.item(row.rowIndex + 1, row.rowIndex + 1);
                    elem = (mshtml.IHTMLElement)(tabRow.cells.item(0, 0));
                }
                else
                {
                    if (!msgFilter.IsChildlistMode)
                    {
                        // Example: in a 2-row, 3-cell table, Tab at row 1 cell 2 inserts row 2
                        // with 3 cells and returns its first cell.
                        elem = addNewRowToTable(row, table);
                    }
                }
            }

            return elem;
        }

        /// <summary>
        /// Inserts a row right after the given row, with as many cells as that row, and returns the
        /// first new cell. If the row had no cells, the new row is empty and null is returned.
        /// </summary>
        private mshtml.IHTMLElement addNewRowToTable(mshtml.HTMLTableRowClass row, mshtml.IHTMLTable table)
        {
            mshtml.IHTMLElement retElem = null;

            int rowCellCount = row.cells.length;
            mshtml.HTMLTableRowClass newRow = (mshtml.HTMLTableRowClass)table.insertRow(row.rowIndex + 1);

            for (int i = 0; i < rowCellCount; i++)
            {
                // insertCell(-1) appends at the end, so cells are created left to right and the
                // cell made at i == 0 is the leftmost.
                mshtml.IHTMLElement newElem = (mshtml.IHTMLElement)newRow.insertCell(-1);
                // Each new cell starts with a single space as its content.
                newElem.innerHTML = " ";
                if (i == 0)
                {
                    retElem = newElem;
                }
            }

            return retElem;
        }

        /// <summary>
        /// Shows the type-file and type combos only for variables and events. The labels read
        /// "Variable" or "Delegate" depending on which is checked. The property group is shown only
        /// for properties and the class-type combo only for classes.
        /// </summary>
        private void updateVisibleSignatureFields()
        {
            if (radioButtonVar.Checked || radioButtonEvent.Checked)
            {
                comboBoxVarTypeFile.Visible = labelVarTypeFile.Visible = true;
                comboBoxVarType.Visible = labelVarType.Visible = true;
                labelVarTypeFile.Text = radioButtonVar.Checked ? "Variable Type File:" : "Delegate Type File:";
                labelVarType.Text = radioButtonVar.Checked ? "Variable Type:" : "Delegate Type:";
            }
            else
            {
                comboBoxVarTypeFile.Visible = labelVarTypeFile.Visible = false;
                comboBoxVarType.Visible = labelVarType.Visible = false;
            }

            groupBoxProperty.Visible = radioButtonProp.Checked;
            comboBoxClassType.Visible = label7.Visible = radioButtonClass.Checked;
            // A class with an empty class type gets the combo's first item preselected.
            if (radioButtonClass.Checked && comboBoxClassType.Text.Length == 0)
            {
                comboBoxClassType.SelectedIndex = 0;
            }
        }

        private void fileTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // _blockTree is set while the tree is being repopulated, so selection events raised by
            // Clear and Add are ignored.
            if (_blockTree) return;

            // The caption must be updated first, because its Tag index is what the field loaders
            // in updatePagesFields read.
            updateLabelPageCaption(e.Node);
            updateVisiblePanels();
            dropDhtmlFocus();

            // Group pages that hold a list of items: Parameters and Bases under Signature, and the
            // top-level Exceptions, Samples and See Also.
            bool bAddNew = isSignatureChildNodeWithName("Parameters")
                            || isSignatureChildNodeWithName("Bases")
                            || isTopNodeWithName("Exceptions")
                            || isTopNodeWithName("Samples")
                            || isTopNodeWithName("See Also");
            if (bAddNew)
            {
                TreeNode parNode = fileTreeView.SelectedNode;
                // A non-empty group forwards the selection to its first child. That re-enters this
                // handler for the child, and the remaining lines then run again with the child
                // selected. Only an empty group shows the add-new panel.
                if (parNode.Nodes.Count > 0)
                {
                    fileTreeView.SelectedNode = parNode.Nodes[0];
                    bAddNew = false;
                }
            }
            panelBAddNew.Visible = bAddNew;
            updatePagesFields();
        }

        /// <summary>
        /// If the editor is flagged as focused and any of the listed panels is now visible, the
        /// flag is cleared.
        /// </summary>
        private void dropDhtmlFocus()
        {
            if (msgFilter.IsDhtmlFocused)
            {
                if (panel2Signature.Visible || panel4Base.Visible || panel8Sample.Visible || panel9Seealso.Visible || panelAPreview.Visible || panelBAddNew.Visible)
                {
                    msgFilter.IsDhtmlFocused = false;
                }
            }
        }

        private void updateLabelPageCaption(TreeNode node)
        {
            // FullPath is kept so the same page can be found again after rebuildFileTree. Index is
            // the position among siblings and doubles as the list index for parameters, bases,
            // exceptions, samples and see-also entries.
            labelPageCaption.Text = node.FullPath;
            labelPageCaption.Tag = node.Index;
        }

        private void updateVisiblePanels()
        {
            // Each panel's visibility follows from the selected node's name or its parent's name.
            // At most one page kind matches a given node.
            bool showTitle = isTopNodeWithName("Title");
            bool showRet = isSignatureChildNodeWithName("Return");
            bool showExcept = isNodeParentNameEqual("Exceptions");
            bool showRemarks = isTopNodeWithName("Remarks");

            panel1Title.Visible = showTitle;
            panel2Signature.Visible = isTopNodeWithName("Signature");
            panel3Parameter.Visible = isNodeParentNameEqual("Parameters");
            panel4Base.Visible = isNodeParentNameEqual("Bases");
            panel5Return.Visible = showRet;
            panel6Exception.Visible = showExcept;
            panel7Remarks.Visible = showRemarks;
            panel8Sample.Visible = isNodeParentNameEqual("Samples");
            panel9Seealso.Visible = isNodeParentNameEqual("See Also");
            panelAPreview.Visible = isTopNodeWithName("Preview");

            // The second main menu item is available only on Title, Return, exception and Remarks
            // pages. Spell checking runs on those pages when the setting is on.
            bool toolAvailable = (showTitle || showRet || showExcept || showRemarks);
            MainMenuStrip.Items[1].Available = toolAvailable;
            // Mono lays the strip out again only when asked, so a menu made available stays hidden.
            MainMenuStrip.PerformLayout();

            if (toolAvailable)
            {
                if (Properties.Settings.Default.UseSpellCheck)
                {
                    checkSpelling();
                }
            }
        }

        /// <summary>
        /// Handles Previous for the first child of a group other than Signature. It goes to the
        /// previous group's last child, or to that group itself when it has no children, or to the
        /// group's parent when there is no previous group. Returns false in every other case, so
        /// the caller uses the generic step.
        /// </summary>
        private bool selectPrevFileTreeNode()
        {
            TreeNode chldNode = fileTreeView.SelectedNode;
            if (chldNode != null && chldNode.Index == 0)
            {
                TreeNode parNode = chldNode.Parent;
                if (parNode != null && parNode != getSignatureNode())
                {
                    TreeNode parPrevNode = parNode.PrevNode;
                    if (parPrevNode == null)
                    {
                        if (parNode.Parent != null)
                        {
                            fileTreeView.SelectedNode = parNode.Parent;
                            return true;
                        }
                    }
                    else
                    {
                        if (parPrevNode.Nodes.Count > 0)
                        {
                            // Example: on the first sample with Exceptions just before Samples
                            // holding two items, the second exception is selected instead of the
                            // Samples group.
                            fileTreeView.SelectedNode = parPrevNode.Nodes[parPrevNode.Nodes.Count - 1];
                        }
                        else
                        {
                            fileTreeView.SelectedNode = parPrevNode;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes the fields of the selected page kind; the first matching branch wins. For file
        /// combos, the value now shown is recorded under the combo's hash code. The Return page
        /// only records that value.
        /// </summary>
        private void updatePagesFields()
        {
            if (isTopNodeWithName("Signature"))
            {
                updateVisibleSignatureFields();
                updateSignature();
            }
            else if (isNodeParentNameEqual("Parameters"))
            {
                updateParameterFields();
                updateLastComboboxValue(comboBoxParamFile.GetHashCode(), comboBoxParamFile.InternalText);
            }
            else if (isNodeParentNameEqual("Bases"))
            {
                updateBaseFields();
                updateLastComboboxValue(comboBoxBaseFile.GetHashCode(), comboBoxBaseFile.InternalText);
            }
            else if (isSignatureChildNodeWithName("Return"))
            {
                updateLastComboboxValue(comboBoxReturnFile.GetHashCode(), comboBoxReturnFile.InternalText);
            }
            else if (isNodeParentNameEqual("Exceptions"))
            {
                updateExceptionFields();
                updateLastComboboxValue(comboBoxExceptionFile.GetHashCode(), comboBoxExceptionFile.InternalText);
            }
            else if (isNodeParentNameEqual("Samples"))
            {
                updateSampleFields();
            }
            else if (isNodeParentNameEqual("See Also"))
            {
                updateSeealsoFields();
                updateLastComboboxValue(comboBoxSeeAlsoFile.GetHashCode(), comboBoxSeeAlsoFile.InternalText);
            }

            // The preview is re-rendered whenever it is shown, unless text-change handling is
            // blocked, after the XSLT template check.
            if (panelAPreview.Visible && !_blockTextChange)
            {
                checkXsltTemplate();
                showPreview();
            }
        }

        private void updateSeealsoFields()
        {
            // The caption Tag index addresses m_Seealso. That works because createSeealsoNode adds
            // one child per entry, in list order.
            int curSeealsoIndex = (int)labelPageCaption.Tag;
            Seealso seealso = (Seealso)m_Seealso[curSeealsoIndex];

            textBoxSeeAlsoCaption.Text = seealso.SeealsoName;

            // A linked file is shown by selecting an equal TextPair already in the combo.
            // Otherwise the combo text comes from getFileText. With no file, the combo is cleared.
            if (!string.IsNullOrEmpty(seealso.SeealsoFile))
            {
                TextPair txtPair = new TextPair(seealso.SeealsoName, seealso.SeealsoFile);
                int iFoundIndex = comboBoxSeeAlsoFile.Items.IndexOf(txtPair);
                if (iFoundIndex >= 0)
                {
                    comboBoxSeeAlsoFile.SelectedIndex = iFoundIndex;
                }
                else
                {
                    comboBoxSeeAlsoFile.InternalText = getFileText(seealso.SeealsoFile, comboBoxSeeAlsoFile);
                }
            }
            else
            {
                comboBoxSeeAlsoFile.Clear();
            }
        }

        private void updateSampleFields()
        {
            int curSampleIndex = (int)labelPageCaption.Tag;
            // Same index rule as the other loaders: child order under Samples matches m_Samples.
            Sample sample = (Sample)m_Samples[curSampleIndex];

            comboBoxSampleCodeLang.Text = sample.SampleLang;
            textBoxSampleTitle.Text = sample.SampleTitle;
            textBoxSampleCode.Text = sample.SampleCode;

            // On a sample page, the add button is shown and the delete button enabled.
            buttonAddSample.Visible = true;
            buttonDelSample.Enabled = true;
        }

        private void updateExceptionFields()
        {
            int curExceptionIndex = (int)labelPageCaption.Tag;
            ExceptionItem exceptionItem = (ExceptionItem)m_Exceptions[curExceptionIndex];

            comboBoxExceptionType.Text = exceptionItem.ExceptionType;

            // The condition editor is rewritten only when its text differs from the stored
            // condition, which avoids reloading identical content.
            string curText = getDhtmlText(webBrowser4ExceptCond);
            if (exceptionItem.ExceptionCond != curText)
            {
                setDhtmlTextFromString(webBrowser4ExceptCond, exceptionItem.ExceptionCond, false);
            }

            if (!string.IsNullOrEmpty(exceptionItem.ExceptionFile))
            {
                TextPair txtPair = new TextPair(exceptionItem.ExceptionType, exceptionItem.ExceptionFile);
                int iFoundIndex = comboBoxExceptionFile.Items.IndexOf(txtPair);
                if (iFoundIndex >= 0)
                {
                    comboBoxExceptionFile.SelectedIndex = iFoundIndex;
                }
                else
                {
                    comboBoxExceptionFile.InternalText = getFileText(exceptionItem.ExceptionFile, comboBoxExceptionFile);
                }
            }
            else
            {
                comboBoxExceptionFile.Clear();
            }
        }

        private void updateBaseFields()
        {
            int curBaseIndex = (int)labelPageCaption.Tag;
            // The Tag index must lie within m_Bases, which holds while the Bases children mirror
            // that list.
            Base baseItem = (Base)m_Bases[curBaseIndex];

            comboBoxBaseType.Text = baseItem.BaseType;

            if (!string.IsNullOrEmpty(baseItem.BaseLink))
            {
                TextPair txtPair = new TextPair(baseItem.BaseType, baseItem.BaseLink);
                int iFoundIndex = comboBoxBaseFile.Items.IndexOf(txtPair);
                if (iFoundIndex >= 0)
                {
                    comboBoxBaseFile.SelectedIndex = iFoundIndex;
                }
                else
                {
                    comboBoxBaseFile.InternalText = getFileText(baseItem.BaseLink, comboBoxBaseFile);
                }
            }
            else
            {
                comboBoxBaseFile.Clear();
            }
        }

        private void updateParameterFields()
        {
            int aCurIndex = (int)labelPageCaption.Tag;
            // The parameter at the caption index fills type, name and description, then the linked
            // type file is resolved as for the other lists.
            Parameter param = (Parameter)m_Parameters[aCurIndex];

            comboBoxParamType.Text = param.ParamType;
            textBoxParamName.Text = param.ParamName;
            textBoxParamDescription.Text = param.ParamDescr;

            if (!string.IsNullOrEmpty(param.ParamLink))
            {
                TextPair txtPair = new TextPair(param.ParamType, param.ParamLink);
                int iFoundIndex = comboBoxParamFile.Items.IndexOf(txtPair);
                if (iFoundIndex >= 0)
                {
                    comboBoxParamFile.SelectedIndex = iFoundIndex;
                }
                else
                {
                    comboBoxParamFile.InternalText = getFileText(param.ParamLink, comboBoxParamFile);
                }
            }
            else
            {
                comboBoxParamFile.Clear();
            }
        }

        /// <summary>
        /// Matches a direct child of a node whose text is exactly "Signature", case-sensitive. The
        /// child's own text is compared ignoring case, so "Return" matches "return".
        /// </summary>
        private bool isSignatureChildNodeWithName(string aName)
        {
            string aTopText = "Signature";
            bool bTreatAsLower = true;
            bool bRet = false;

            TreeNode aNode = fileTreeView.SelectedNode;
            if (aNode != null && aNode.Parent != null && aNode.Parent.Text == aTopText)
            {
                string nodeText = aNode.Text;
                if (bTreatAsLower)
                {
                    nodeText = nodeText.ToLower();
                    aName = aName.ToLower();
                }

                if (nodeText == aName)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns true if the selected TreeView node is a top node whose text equals <paramref name="aName"/>, ignoring case.
        /// </summary>
        private bool isTopNodeWithName(string aName)
        {
            bool bTreatAsLower = true;
            bool bRet = false;

            TreeNode curNode = fileTreeView.SelectedNode;
            // A top node is one with no parent, so children of top nodes never match even if their
            // text is equal.
            if (curNode != null && curNode.Parent == null)
            {
                string nodeText = curNode.Text;
                if (bTreatAsLower)
                {
                    nodeText = nodeText.ToLower();
                    aName = aName.ToLower();
                }

                if (nodeText == aName)
                {
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// True when the selected node's immediate parent has the given text, ignoring case.
        /// Top-level nodes and a missing selection give false.
        /// </summary>
        private bool isNodeParentNameEqual(string aName)
        {
            bool bTreatAsLower = true;
            bool bRet = false;
            TreeNode aNode = fileTreeView.SelectedNode;
            if (aNode != null && aNode.Parent != null)
            {
                string parNodeText = aNode.Parent.Text;
                if (bTreatAsLower)
                {
                    parNodeText = parNodeText.ToLower();
                    aName = aName.ToLower();
                }

                if (parNodeText == aName)
                {
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Returns the previous sibling, else the parent, which is null for the first top node. A
        /// node must be selected.
        /// </summary>
        private TreeNode getPrevNode()
        {
            TreeNode retNode = null;
            TreeNode curNode = fileTreeView.SelectedNode;
            if (curNode.PrevNode != null)
            {
                retNode = curNode.PrevNode;
            }
            else
            {
                retNode = curNode.Parent;
            }
            return retNode;
        }

        private void buttonPrevPage_Click(object sender, EventArgs e)
        {
            TreeNode curNode = fileTreeView.SelectedNode;
            if (curNode == null)
            {
                return;
            }
            bool bHandled = false;
            // Only a first child tries the group-to-group step. Any other node, or a failed
            // attempt, uses the generic reverse order.
            if (curNode.Index == 0)
            {
                bHandled = selectPrevFileTreeNode();
            }
            if (!bHandled)
            {
                selectPrevTreeNode(curNode);
            }
        }

        private void buttonNextPage_Click(object sender, EventArgs e)
        {
            TreeNode curNode = fileTreeView.SelectedNode;
            if (curNode == null)
            {
                return;
            }
            selectNextTreeNode(curNode);
        }

        /// <summary>
        /// Steps back in display order. The previous sibling's deepest last descendant is chosen,
        /// or the sibling itself when it has no children. A first child goes to its parent, and the
        /// first top node leaves the selection unchanged.
        /// </summary>
        private void selectPrevTreeNode(TreeNode sn)
        {
            TreeView view = sn.TreeView;
            if (sn.PrevNode == null)
            {
                sn = sn.Parent;
                if (sn != null)
                {
                    view.SelectedNode = sn;
                }
            }
            else
            {
                if (sn.PrevNode.Nodes.Count > 0)
                {
                    sn = sn.PrevNode.Nodes[sn.PrevNode.Nodes.Count - 1];

                    while (sn.Nodes.Count > 0)
                    {
                        sn = sn.Nodes[sn.Nodes.Count - 1];
                    }
                    view.SelectedNode = sn;
                }
                else
                {
                    view.SelectedNode = sn.PrevNode;
                }
            }
        }

        /// <summary>
        /// Steps forward in display order: first child, else next sibling, else the next sibling of
        /// the nearest ancestor that has one. On the last node in the tree, the selection is
        /// unchanged.
        /// </summary>
        private void selectNextTreeNode(TreeNode sn)
        {
            TreeView view = sn.TreeView;
            if (sn.Nodes.Count > 0)
            {
                view.SelectedNode = sn.Nodes[0];
            }
            else if (sn.NextNode != null)
            {
                view.SelectedNode = sn.NextNode;
            }
            else
            {
                sn = sn.Parent;
                while (sn != null)
                {
                    if (sn.NextNode != null)
                    {
                        view.SelectedNode = sn.NextNode;
                        break;
                    }
                    sn = sn.Parent;
                }
            }
        }

        private void checkBoxDescription_CheckedChanged(object sender, EventArgs e)
        {
            TreeNode curNode = menuTreeView.SelectedNode;
            if (curNode != null)
            {
                // Turning the description on with an empty method name fills the name with the
                // menu node's text.
                if(checkBoxDescription.Checked && string.IsNullOrEmpty(textBoxMethodName.InternalText))
                {
                    textBoxMethodName.InternalText = curNode.Text;
                }
                updateCurrentNodeIcon();
            }
            // The tree is rebuilt because the Signature, Exceptions and Remarks pages exist only
            // while the description is checked.
            rebuildFileTree();
        }

        private void forceSelectNode(TreeView tv, TreeNode tn)
        {
            // Ignores a node that belongs to another tree or a null tree.
            if (tv == null || tn.TreeView != tv)
            {
                return;
            }

            // Assigning a different node raises AfterSelect by itself. Re-assigning the already
            // selected node would not, so the handler is called directly to still refresh panels
            // and fields.
            if (tv.SelectedNode != tn)
            {
                tv.SelectedNode = tn;
                return;
            }

            TreeViewEventArgs e = new TreeViewEventArgs(tn);
            fileTreeView_AfterSelect(tv, e);
        }

        private void rebuildFileTree()
        {
            // Top nodes are added in a fixed order: Title, then Signature, Exceptions and Remarks
            // when the description is checked, then Samples, See Also and Preview.
            ArrayList arr = new ArrayList();

            createTitleNode(arr);

            if (checkBoxDescription.Checked)
            {
                createSignatureNode(arr);
                createExceptionsNode(arr);
                createRemarksNode(arr);
            }

            createSamplesNode(arr);
            createSeealsoNode(arr);
            createPreviewNode(arr);

            setFileTreeViewNodes(arr);
            // After a rebuild, the page that was open before is selected again by its remembered
            // path.
            selectLastfileTreeViewNode();
        }

        private void selectLastfileTreeViewNode()
        {
            // An empty caption, or a path that no longer resolves, falls back to the first top
            // node, which is always Title.
            string selPath = labelPageCaption.Text;
            TreeNode rootNode = fileTreeView.Nodes[0];

            if (!string.IsNullOrEmpty(selPath))
            {
                rootNode = getNodeFromPath(selPath);
                if (rootNode == null)
                {
                    rootNode = fileTreeView.Nodes[0];
                }
            }
            forceSelectNode(fileTreeView, rootNode);
        }

        /// <summary>
        /// Follows the path one level at a time, matching node text exactly. A segment with no
        /// match leaves the search at the same level. The result is null if the first segment
        /// matches nothing.
        /// </summary>
        private TreeNode getNodeFromPath(string selPath)
        {
            TreeNode selNode = null;

            string[] arr = selPath.Split(new string[] { fileTreeView.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
            TreeNodeCollection nodes = fileTreeView.Nodes;
            for (int i = 0; i < arr.Length; i++)
            {
                bool bFound = false;
                string curPart = arr[i];
                int iCount = nodes.Count;
                for (int ii = 0; ii < iCount; ii++)
                {
                    if (curPart == nodes[ii].Text)
                    {
                        selNode = nodes[ii];
                        nodes = selNode.Nodes;
                        bFound = true;
                        break;
                    }
                }
                // When the last segment is not found, for example after an item was renamed, the
                // remembered sibling index picks the child instead. Example: Tag 3 under a group
                // with 2 children is clamped to child 1.
                if (i == (arr.Length - 1) && !bFound)
                {
                    int index = (int)labelPageCaption.Tag;
                    if (selNode != null && index < selNode.Nodes.Count)
                    {
                        selNode = selNode.Nodes[index];
                    }
                    else if (selNode != null)
                    {
                        index = selNode.Nodes.Count - 1;
                        // The clamp applies only when the clamped index is above 0. With a single
                        // child, or none, the group node itself is returned.
                        if (index > 0)
                        {
                            selNode = selNode.Nodes[index];
                        }
                    }
                }
            }
            return selNode;
        }

        private void setFileTreeViewNodes(ArrayList arr)
        {
            // Blocks AfterSelect while the tree is cleared and refilled, so stale Tag indexes are
            // not used to load fields. The page is selected afterwards by
            // selectLastfileTreeViewNode.
            _blockTree = true;
            fileTreeView.Nodes.Clear();
            for (int i = 0; i < arr.Count; i++)
            {
                fileTreeView.Nodes.Add((TreeNode)arr[i]);
            }
            fileTreeView.ExpandAll();

            TreeNode previewNode = getPreviewNode();
            if (previewNode != null)
            {
                // The preview node's text is reset to "Preview" after the nodes are added.
                previewNode.Text = "Preview";
            }
            _blockTree = false;
        }

        private void createPreviewNode(ArrayList arr)
        {
            TreeNode previewNode = new TreeNode("Preview");
            arr.Add(previewNode);
        }

        private void createSeealsoNode(ArrayList arr)
        {
            TreeNode seealsoNode = new TreeNode("See Also");
            // One child per m_Seealso entry, in list order, labelled with its name. The caption
            // Tag index relies on this order.
            for (int i = 0; i < m_Seealso.Count; i++)
            {
                Seealso seealso = (Seealso)m_Seealso[i];
                seealsoNode.Nodes.Add(seealso.SeealsoName);
            }
            arr.Add(seealsoNode);
        }

        private void createSamplesNode(ArrayList arr)
        {
            TreeNode SamplesNode = new TreeNode("Samples");
            for (int i = 0; i < m_Samples.Count; i++)
            {
                Sample sample = (Sample)m_Samples[i];
                TreeNode childNode = new TreeNode();
                if (!string.IsNullOrEmpty(sample.SampleCode))
                {
                    // Samples that contain code are shown in bold.
                    childNode.NodeFont = new Font(fileTreeView.Font, FontStyle.Bold);
                }
                // Example: language "C#" and title "Basic" give the label "[C#] Basic".
                childNode.Text = "[" + sample.SampleLang + "] " + sample.SampleTitle;
                SamplesNode.Nodes.Add(childNode);
            }
            arr.Add(SamplesNode);
        }

        private void createRemarksNode(ArrayList arr)
        {
            TreeNode remarksTopNode = new TreeNode("Remarks");
            // Remarks is shown in bold when its editor holds any raw text.
            if (!string.IsNullOrEmpty(getRawDhtmlText(webBrowser2Remarks)))
            {
                remarksTopNode.NodeFont = new Font(fileTreeView.Font, FontStyle.Bold);
            }
            arr.Add(remarksTopNode);
        }

        private void createExceptionsNode(ArrayList arr)
        {
            TreeNode exceptionTopNode = new TreeNode("Exceptions");
            for (int i = 0; i < m_Exceptions.Count; i++)
            {
                ExceptionItem exceptionItem = (ExceptionItem)m_Exceptions[i];
                TreeNode childNode = new TreeNode();
                // Exceptions with a written condition are shown in bold, and each child is
                // labelled with the exception type.
                if (!string.IsNullOrEmpty(exceptionItem.ExceptionCond))
                {
                    childNode.NodeFont = new Font(fileTreeView.Font, FontStyle.Bold);
                }
                childNode.Text = exceptionItem.ExceptionType;
                exceptionTopNode.Nodes.Add(childNode);
            }
            arr.Add(exceptionTopNode);
        }
    }
}
