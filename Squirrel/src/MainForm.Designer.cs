using System;
using System.Drawing;
using System.Windows.Forms;

namespace Squirrel
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// <remarks>
        /// Controls inside the page panels are placed absolutely: MainForm_Resize moves and widens
        /// them by the change in panel size, so they carry no anchors. The page area's own Resize
        /// runs that layout too: under Mono the pages' width changes without any splitter event when
        /// splitContainer2 is shown again. Events are wired at the end, once every control has its
        /// parent, so hint texts set here raise no handler.
        /// </remarks>
        private void InitializeComponent()
        {
            menuStripMain = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            changeFolderToolStripMenuItem = new ToolStripMenuItem();
            saveAllToolStripMenuItem = new ToolStripMenuItem();
            importFromXMLToolStripMenuItem = new ToolStripMenuItem();
            exportToolStripMenuItem = new ToolStripMenuItem();
            exitToolStripMenuItem = new ToolStripMenuItem();
            projectItemsToolStripMenuItem = new ToolStripMenuItem();
            addChildNodeToolStripMenuItem = new ToolStripMenuItem();
            addSiblingNodeToolStripMenuItem = new ToolStripMenuItem();
            editNodeToolStripMenuItem = new ToolStripMenuItem();
            deleteNodeToolStripMenuItem = new ToolStripMenuItem();
            moveUpToolStripMenuItem = new ToolStripMenuItem();
            moveDownToolStripMenuItem = new ToolStripMenuItem();
            sortSubnodesToolStripMenuItem = new ToolStripMenuItem();
            expandSubnodesToolStripMenuItem = new ToolStripMenuItem();
            collapseSubnodesToolStripMenuItem = new ToolStripMenuItem();
            findNodeToolStripMenuItem = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            optionsToolStripMenuItem = new ToolStripMenuItem();
            sVNProcessToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            squirrelHelpToolStripMenuItem = new ToolStripMenuItem();
            registerToolStripMenuItem = new ToolStripMenuItem();
            aboutToolStripMenuItem = new ToolStripMenuItem();
            toolStripTree = new ToolStrip();
            toolStripButtonAdd = new ToolStripButton();
            toolStripButtonAddSibling = new ToolStripButton();
            toolStripButtonEdit = new ToolStripButton();
            toolStripButtonDel = new ToolStripButton();
            toolStripButtonNodeUp = new ToolStripButton();
            toolStripButtonNodeDown = new ToolStripButton();
            toolStripButtonChangeDir = new ToolStripButton();
            toolStripButtonSaveAll = new ToolStripButton();
            toolStripButtonExport = new ToolStripButton();
            toolStripButtonSvnProcess = new ToolStripButton();
            toolStripButtonOptions = new ToolStripButton();
            toolStripArticle = new ToolStrip();
            toolStripButtonUndo = new ToolStripButton();
            toolStripButtonRedo = new ToolStripButton();
            toolStripButtonCopy = new ToolStripButton();
            toolStripButtonCut = new ToolStripButton();
            toolStripButtonPaste = new ToolStripButton();
            toolStripButtonAddImg = new ToolStripButton();
            toolStripButtonAddLink = new ToolStripButton();
            toolStripButtonAddTable = new ToolStripButton();
            toolStripButtonBold = new ToolStripButton();
            toolStripButtonItalic = new ToolStripButton();
            toolStripButtonUnderline = new ToolStripButton();
            toolStripButtonAlignLeft = new ToolStripButton();
            toolStripButtonAlignCenter = new ToolStripButton();
            toolStripButtonAlignRight = new ToolStripButton();
            toolStripButtonCode = new ToolStripButton();
            toolStripButtonInsertChildrenList = new ToolStripButton();
            toolStripButtonOrderedList = new ToolStripButton();
            toolStripButtonUnorderedList = new ToolStripButton();
            toolStripButtonIndent = new ToolStripButton();
            toolStripButtonOutdent = new ToolStripButton();
            toolStripButtonAddCell = new ToolStripButton();
            toolStripButtonAddRow = new ToolStripButton();
            toolStripButtonAddColumn = new ToolStripButton();
            toolStripButtonDelCells = new ToolStripButton();
            toolStripButtonDelRows = new ToolStripButton();
            toolStripButtonDelColumns = new ToolStripButton();
            toolStripButtonSplitCell = new ToolStripButton();
            toolStripButtonMergeCells = new ToolStripButton();
            splitContainer1 = new SplitContainer();
            menuTreeView = new TreeView();
            labelCategoryItem = new Label();
            linkLabelAddProperties = new LinkLabel();
            splitContainer2 = new SplitContainer();
            labelPageCaption = new Label();
            buttonPrevPage = new Button();
            buttonNextPage = new Button();
            fileTreeView = new TreeView();
            panel1Title = new Panel();
            textBoxTitle = new TextBox();
            checkBoxDescription = new CheckBox();
            panelArticleTools = new Panel();
            webBrowser1Description = new WebBrowser();
            panel2Signature = new Panel();
            textBoxSignature = new TextBox();
            radioButtonClass = new RadioButton();
            radioButtonFunc = new RadioButton();
            radioButtonProp = new RadioButton();
            radioButtonVar = new RadioButton();
            radioButtonEvent = new RadioButton();
            comboBoxMethodMod1 = new MyComboBox();
            comboBoxMethodMod2 = new MyComboBox();
            comboBoxMethodType = new MyComboBox();
            textBoxMethodName = new MyTextBox();
            label7 = new Label();
            comboBoxClassType = new ComboBox();
            labelVarType = new Label();
            comboBoxVarType = new MyComboBox();
            labelVarTypeFile = new Label();
            comboBoxVarTypeFile = new MyComboBox();
            groupBoxProperty = new GroupBox();
            radioButtonFull = new RadioButton();
            radioButtonRead = new RadioButton();
            radioButtonWrite = new RadioButton();
            panel3Parameter = new Panel();
            comboBoxParamType = new ComboBox();
            textBoxParamName = new TextBox();
            comboBoxParamFile = new MyComboBox();
            textBoxParamDescription = new TextBox();
            buttonAddParam = new Button();
            buttonDelParam = new Button();
            panel4Base = new Panel();
            comboBoxBaseType = new ComboBox();
            comboBoxBaseFile = new MyComboBox();
            buttonAddBase = new Button();
            buttonDelBase = new Button();
            panel5Return = new Panel();
            comboBoxReturnFile = new MyComboBox();
            panelReturnTools = new Panel();
            webBrowser3Return = new WebBrowser();
            panel6Exception = new Panel();
            comboBoxExceptionType = new ComboBox();
            comboBoxExceptionFile = new MyComboBox();
            buttonAddException = new Button();
            buttonDelException = new Button();
            panelExConditionTools = new Panel();
            webBrowser4ExceptCond = new WebBrowser();
            panel7Remarks = new Panel();
            panelRemarksTools = new Panel();
            webBrowser2Remarks = new WebBrowser();
            panel8Sample = new Panel();
            textBoxSampleTitle = new TextBox();
            labelSampleCodeLang = new Label();
            comboBoxSampleCodeLang = new ComboBox();
            buttonAddSample = new Button();
            buttonDelSample = new Button();
            textBoxSampleCode = new TextBox();
            panel9Seealso = new Panel();
            textBoxSeeAlsoCaption = new TextBox();
            comboBoxSeeAlsoFile = new MyComboBox();
            buttonAddSeeAlso = new Button();
            buttonDelSeeAlso = new Button();
            panelAPreview = new Panel();
            webBrowserPreview = new WebBrowser();
            panelBAddNew = new Panel();
            buttonAddNewItem = new Button();
            SuspendLayout();
            // 
            // menuStripMain
            // 
            menuStripMain.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, projectItemsToolStripMenuItem,
                toolsToolStripMenuItem, helpToolStripMenuItem });
            menuStripMain.Name = "menuStripMain";
            fileToolStripMenuItem.Text = "&File";
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { changeFolderToolStripMenuItem,
                saveAllToolStripMenuItem, new ToolStripSeparator(), importFromXMLToolStripMenuItem,
                exportToolStripMenuItem, new ToolStripSeparator(), exitToolStripMenuItem });
            changeFolderToolStripMenuItem.Text = "&Change Folder...";
            saveAllToolStripMenuItem.Text = "&Save All";
            importFromXMLToolStripMenuItem.Text = "&Import from XML...";
            exportToolStripMenuItem.Text = "E&xport...";
            exitToolStripMenuItem.Text = "E&xit";
            projectItemsToolStripMenuItem.Text = "&Project";
            projectItemsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { addChildNodeToolStripMenuItem,
                addSiblingNodeToolStripMenuItem, editNodeToolStripMenuItem, deleteNodeToolStripMenuItem,
                new ToolStripSeparator(), moveUpToolStripMenuItem, moveDownToolStripMenuItem, new ToolStripSeparator(),
                sortSubnodesToolStripMenuItem, expandSubnodesToolStripMenuItem, collapseSubnodesToolStripMenuItem,
                findNodeToolStripMenuItem });
            addChildNodeToolStripMenuItem.Enabled = false;
            addChildNodeToolStripMenuItem.Image = Properties.Resources.add_child1;
            addChildNodeToolStripMenuItem.Text = "Add &Child Node...";
            addSiblingNodeToolStripMenuItem.Enabled = false;
            addSiblingNodeToolStripMenuItem.Image = Properties.Resources.add_node1;
            addSiblingNodeToolStripMenuItem.Text = "Add &Sibling Node...";
            editNodeToolStripMenuItem.Enabled = false;
            editNodeToolStripMenuItem.Image = Properties.Resources.star;
            editNodeToolStripMenuItem.Text = "&Edit Node...";
            deleteNodeToolStripMenuItem.Enabled = false;
            deleteNodeToolStripMenuItem.Image = Properties.Resources.minus;
            deleteNodeToolStripMenuItem.Text = "&Delete Node";
            moveUpToolStripMenuItem.Enabled = false;
            moveUpToolStripMenuItem.Image = Properties.Resources.arrow_up;
            moveUpToolStripMenuItem.Text = "Move &Up";
            moveDownToolStripMenuItem.Enabled = false;
            moveDownToolStripMenuItem.Image = Properties.Resources.arrow_down;
            moveDownToolStripMenuItem.Text = "Move Do&wn";
            sortSubnodesToolStripMenuItem.Enabled = false;
            sortSubnodesToolStripMenuItem.Image = Properties.Resources.sort_subnodes;
            sortSubnodesToolStripMenuItem.Text = "So&rt Subnodes";
            expandSubnodesToolStripMenuItem.Enabled = false;
            expandSubnodesToolStripMenuItem.Image = Properties.Resources.expand_all;
            expandSubnodesToolStripMenuItem.Text = "E&xpand Subnodes";
            collapseSubnodesToolStripMenuItem.Enabled = false;
            collapseSubnodesToolStripMenuItem.Image = Properties.Resources.collapse_all;
            collapseSubnodesToolStripMenuItem.Text = "Co&llapse Subnodes";
            findNodeToolStripMenuItem.Image = Properties.Resources.find_node;
            findNodeToolStripMenuItem.Text = "&Find Node...";
            toolsToolStripMenuItem.Text = "&Tools";
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { optionsToolStripMenuItem,
                sVNProcessToolStripMenuItem });
            optionsToolStripMenuItem.Text = "&Options...";
            sVNProcessToolStripMenuItem.Text = "&SVN Process";
            helpToolStripMenuItem.Text = "&Help";
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { squirrelHelpToolStripMenuItem,
                registerToolStripMenuItem, aboutToolStripMenuItem });
            squirrelHelpToolStripMenuItem.Text = "Squirrel &Help";
            registerToolStripMenuItem.Text = "&Register...";
            aboutToolStripMenuItem.Text = "&About...";
            // 
            // toolStripTree: the add child button is first, see enableInitGUI; the node buttons
            // start disabled and updateUI enables them for the selected node.
            // 
            toolStripTree.Items.AddRange(new ToolStripItem[] { toolStripButtonAdd, toolStripButtonAddSibling,
                toolStripButtonEdit, toolStripButtonDel, toolStripButtonNodeUp, toolStripButtonNodeDown,
                new ToolStripSeparator(), toolStripButtonChangeDir, toolStripButtonSaveAll, toolStripButtonExport,
                toolStripButtonSvnProcess, toolStripButtonOptions });
            toolStripTree.Name = "toolStripTree";
            toolStripButtonAdd.Enabled = false;
            toolStripButtonAdd.Image = Properties.Resources.add_child1;
            toolStripButtonAdd.Text = "Add Child";
            toolStripButtonAddSibling.Enabled = false;
            toolStripButtonAddSibling.Image = Properties.Resources.add_node1;
            toolStripButtonAddSibling.Text = "Add Sibling";
            toolStripButtonEdit.Enabled = false;
            toolStripButtonEdit.Image = Properties.Resources.star;
            toolStripButtonEdit.Text = "Edit";
            toolStripButtonDel.Enabled = false;
            toolStripButtonDel.Image = Properties.Resources.minus;
            toolStripButtonDel.Text = "Delete";
            toolStripButtonNodeUp.Enabled = false;
            toolStripButtonNodeUp.Image = Properties.Resources.arrow_up;
            toolStripButtonNodeUp.Text = "Up";
            toolStripButtonNodeDown.Enabled = false;
            toolStripButtonNodeDown.Image = Properties.Resources.arrow_down;
            toolStripButtonNodeDown.Text = "Down";
            toolStripButtonChangeDir.Text = "Change Folder";
            toolStripButtonSaveAll.Text = "Save All";
            toolStripButtonExport.Text = "Export";
            toolStripButtonSvnProcess.Text = "SVN";
            toolStripButtonOptions.Text = "Options";
            // 
            // toolStripArticle: moved between the tool panels of the HTML pages by
            // panels_VisibleChanged.
            // 
            toolStripArticle.GripStyle = ToolStripGripStyle.Hidden;
            toolStripArticle.Items.AddRange(new ToolStripItem[] { toolStripButtonUndo, toolStripButtonRedo,
                new ToolStripSeparator(), toolStripButtonCopy, toolStripButtonCut, toolStripButtonPaste,
                new ToolStripSeparator(), toolStripButtonAddImg, toolStripButtonAddLink, toolStripButtonAddTable,
                new ToolStripSeparator(), toolStripButtonBold, toolStripButtonItalic, toolStripButtonUnderline,
                toolStripButtonAlignLeft, toolStripButtonAlignCenter, toolStripButtonAlignRight,
                new ToolStripSeparator(), toolStripButtonCode, toolStripButtonInsertChildrenList,
                toolStripButtonOrderedList, toolStripButtonUnorderedList, toolStripButtonIndent, toolStripButtonOutdent,
                new ToolStripSeparator(), toolStripButtonAddCell, toolStripButtonAddRow, toolStripButtonAddColumn,
                toolStripButtonDelCells, toolStripButtonDelRows, toolStripButtonDelColumns, toolStripButtonSplitCell,
                toolStripButtonMergeCells });
            toolStripArticle.Name = "toolStripArticle";
            toolStripButtonUndo.Image = Properties.Resources.undo;
            toolStripButtonUndo.Text = "Undo";
            toolStripButtonRedo.Image = Properties.Resources.redo;
            toolStripButtonRedo.Text = "Redo";
            toolStripButtonCopy.Image = Properties.Resources.copy;
            toolStripButtonCopy.Text = "Copy";
            toolStripButtonCut.Image = Properties.Resources.cut;
            toolStripButtonCut.Text = "Cut";
            toolStripButtonPaste.Image = Properties.Resources.paste;
            toolStripButtonPaste.Text = "Paste";
            toolStripButtonAddImg.Image = Properties.Resources.insert_image;
            toolStripButtonAddImg.Text = "Image";
            toolStripButtonAddLink.Image = Properties.Resources.insert_link;
            toolStripButtonAddLink.Text = "Link";
            toolStripButtonAddTable.Image = Properties.Resources.table;
            toolStripButtonAddTable.Text = "Table";
            toolStripButtonBold.Image = Properties.Resources.bold;
            toolStripButtonBold.Text = "B";
            toolStripButtonItalic.Image = Properties.Resources.italic;
            toolStripButtonItalic.Text = "I";
            toolStripButtonUnderline.Image = Properties.Resources.underlined;
            toolStripButtonUnderline.Text = "U";
            toolStripButtonAlignLeft.Image = Properties.Resources.align_left;
            toolStripButtonAlignLeft.Text = "Left";
            toolStripButtonAlignCenter.Image = Properties.Resources.align_center;
            toolStripButtonAlignCenter.Text = "Center";
            toolStripButtonAlignRight.Image = Properties.Resources.align_right;
            toolStripButtonAlignRight.Text = "Right";
            toolStripButtonCode.Image = Properties.Resources.code;
            toolStripButtonCode.Text = "Code";
            toolStripButtonInsertChildrenList.Image = Properties.Resources.node_list;
            toolStripButtonInsertChildrenList.Text = "Child List";
            toolStripButtonOrderedList.Image = Properties.Resources.ol;
            toolStripButtonOrderedList.Text = "Ordered List";
            toolStripButtonUnorderedList.Image = Properties.Resources.ul;
            toolStripButtonUnorderedList.Text = "Unordered List";
            toolStripButtonIndent.Image = Properties.Resources.indent;
            toolStripButtonIndent.Text = "Indent";
            toolStripButtonOutdent.Image = Properties.Resources.outdent;
            toolStripButtonOutdent.Text = "Outdent";
            toolStripButtonAddCell.Image = Properties.Resources.insert_cell;
            toolStripButtonAddCell.Text = "Insert Cell";
            toolStripButtonAddRow.Image = Properties.Resources.insert_row;
            toolStripButtonAddRow.Text = "Insert Row";
            toolStripButtonAddColumn.Image = Properties.Resources.insert_column;
            toolStripButtonAddColumn.Text = "Insert Column";
            toolStripButtonDelCells.Image = Properties.Resources.delete_cell;
            toolStripButtonDelCells.Text = "Delete Cells";
            toolStripButtonDelRows.Image = Properties.Resources.delete_row;
            toolStripButtonDelRows.Text = "Delete Rows";
            toolStripButtonDelColumns.Image = Properties.Resources.delete_column;
            toolStripButtonDelColumns.Text = "Delete Columns";
            toolStripButtonSplitCell.Image = Properties.Resources.split_cells;
            toolStripButtonSplitCell.Text = "Split Cell";
            toolStripButtonMergeCells.Image = Properties.Resources.merge_cells;
            toolStripButtonMergeCells.Text = "Merge Cells";
            // 
            // splitContainer1: the menu tree on the left, the page area on the right. Its bounds
            // are set again by resizePanels on every resize.
            // 
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new Point(0, 49);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(menuTreeView);
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer1.Panel2.Controls.Add(labelCategoryItem);
            splitContainer1.Panel2.Controls.Add(linkLabelAddProperties);
            splitContainer1.Size = new Size(1000, 651);
            splitContainer1.SplitterDistance = 250;
            // 
            // menuTreeView
            // 
            menuTreeView.AllowDrop = true;
            menuTreeView.Dock = DockStyle.Fill;
            menuTreeView.HideSelection = false;
            menuTreeView.Name = "menuTreeView";
            // 
            // labelCategoryItem, linkLabelAddProperties: shown in place of the pages for a node
            // without a file; resizeCommonControls centres them.
            // 
            labelCategoryItem.AutoSize = true;
            labelCategoryItem.Name = "labelCategoryItem";
            labelCategoryItem.Text = "This item is just a category and don't have any properties.";
            labelCategoryItem.Visible = false;
            linkLabelAddProperties.AutoSize = true;
            linkLabelAddProperties.Name = "linkLabelAddProperties";
            linkLabelAddProperties.Text = "Add properties...";
            linkLabelAddProperties.Visible = false;
            // 
            // splitContainer2: the pages on the left, the page tree on the right.
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.FixedPanel = FixedPanel.Panel2;
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Panel1.Controls.AddRange(new Control[] { labelPageCaption, buttonPrevPage, buttonNextPage,
                panel1Title, panel2Signature, panel3Parameter, panel4Base, panel5Return, panel6Exception, panel7Remarks,
                panel8Sample, panel9Seealso, panelAPreview, panelBAddNew });
            splitContainer2.Panel2.Controls.Add(fileTreeView);
            splitContainer2.Size = new Size(746, 651);
            splitContainer2.SplitterDistance = 560;
            labelPageCaption.AutoSize = true;
            labelPageCaption.Font = new Font(Font, FontStyle.Bold);
            labelPageCaption.Location = new Point(8, 11);
            labelPageCaption.Name = "labelPageCaption";
            buttonPrevPage.Location = new Point(484, 6);
            buttonPrevPage.Name = "buttonPrevPage";
            buttonPrevPage.Size = new Size(35, 23);
            buttonPrevPage.Text = "<";
            buttonNextPage.Location = new Point(521, 6);
            buttonNextPage.Name = "buttonNextPage";
            buttonNextPage.Size = new Size(35, 23);
            buttonNextPage.Text = ">";
            fileTreeView.AllowDrop = true;
            fileTreeView.Dock = DockStyle.Fill;
            fileTreeView.HideSelection = false;
            fileTreeView.Name = "fileTreeView";
            // 
            // The pages: all share the bounds set by resizePanels; only the page of the selected
            // node in fileTreeView is visible.
            // 
            foreach (Panel p in new Panel[] { panel1Title, panel2Signature, panel3Parameter, panel4Base, panel5Return,
                panel6Exception, panel7Remarks, panel8Sample, panel9Seealso, panelAPreview, panelBAddNew })
            {
                p.Location = new Point(0, 35);
                p.Size = new Size(560, 616);
                p.Visible = false;
            }
            // 
            // panel1Title
            // 
            panel1Title.Name = "panel1Title";
            panel1Title.Visible = true;
            panel1Title.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Title:" });
            panel1Title.Controls.AddRange(new Control[] { textBoxTitle, checkBoxDescription, panelArticleTools,
                webBrowser1Description });
            textBoxTitle.Location = new Point(110, 8);
            textBoxTitle.Name = "textBoxTitle";
            textBoxTitle.Size = new Size(442, 20);
            checkBoxDescription.AutoSize = true;
            checkBoxDescription.Location = new Point(110, 34);
            checkBoxDescription.Name = "checkBoxDescription";
            checkBoxDescription.Text = "Code object (signature, exceptions, remarks)";
            panelArticleTools.Controls.Add(toolStripArticle);
            panelArticleTools.Location = new Point(8, 58);
            panelArticleTools.Name = "panelArticleTools";
            panelArticleTools.Size = new Size(544, 27);
            webBrowser1Description.Location = new Point(8, 88);
            webBrowser1Description.Name = "webBrowser1Description";
            webBrowser1Description.Size = new Size(544, 520);
            // 
            // panel2Signature: comboBoxClassType, comboBoxVarType and groupBoxProperty share one
            // row (setInitControlsValues), one of them shown for the object kind.
            // 
            panel2Signature.Name = "panel2Signature";
            panel2Signature.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 66), Text = "Access:" });
            panel2Signature.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 93), Text = "Modifier:" });
            panel2Signature.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 120), Text = "Type:" });
            panel2Signature.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 147), Text = "Name:" });
            panel2Signature.Controls.AddRange(new Control[] { textBoxSignature, radioButtonClass, radioButtonFunc,
                radioButtonProp, radioButtonVar, radioButtonEvent, comboBoxMethodMod1, comboBoxMethodMod2,
                comboBoxMethodType, textBoxMethodName, label7, comboBoxClassType, labelVarType, comboBoxVarType,
                labelVarTypeFile, comboBoxVarTypeFile, groupBoxProperty });
            textBoxSignature.Location = new Point(8, 8);
            textBoxSignature.Name = "textBoxSignature";
            textBoxSignature.ReadOnly = true;
            textBoxSignature.Size = new Size(544, 20);
            radioButtonClass.Location = new Point(8, 36);
            radioButtonClass.Name = "radioButtonClass";
            radioButtonClass.Size = new Size(95, 24);
            radioButtonClass.Text = "Class";
            radioButtonFunc.Checked = true;
            radioButtonFunc.Location = new Point(108, 36);
            radioButtonFunc.Name = "radioButtonFunc";
            radioButtonFunc.Size = new Size(95, 24);
            radioButtonFunc.Text = "Function";
            radioButtonProp.Location = new Point(208, 36);
            radioButtonProp.Name = "radioButtonProp";
            radioButtonProp.Size = new Size(95, 24);
            radioButtonProp.Text = "Property";
            radioButtonVar.Location = new Point(308, 36);
            radioButtonVar.Name = "radioButtonVar";
            radioButtonVar.Size = new Size(95, 24);
            radioButtonVar.Text = "Variable";
            radioButtonEvent.Location = new Point(408, 36);
            radioButtonEvent.Name = "radioButtonEvent";
            radioButtonEvent.Size = new Size(95, 24);
            radioButtonEvent.Text = "Event";
            comboBoxMethodMod1.Hint = "access";
            comboBoxMethodMod1.Location = new Point(120, 63);
            comboBoxMethodMod1.Name = "comboBoxMethodMod1";
            comboBoxMethodMod1.Size = new Size(150, 21);
            comboBoxMethodMod2.Hint = "modifier";
            comboBoxMethodMod2.Location = new Point(120, 90);
            comboBoxMethodMod2.Name = "comboBoxMethodMod2";
            comboBoxMethodMod2.Size = new Size(150, 21);
            comboBoxMethodType.Hint = "type";
            comboBoxMethodType.Location = new Point(120, 117);
            comboBoxMethodType.Name = "comboBoxMethodType";
            comboBoxMethodType.Size = new Size(150, 21);
            textBoxMethodName.Hint = "name";
            textBoxMethodName.Location = new Point(120, 144);
            textBoxMethodName.Name = "textBoxMethodName";
            textBoxMethodName.Size = new Size(432, 20);
            label7.AutoSize = true;
            label7.Location = new Point(8, 174);
            label7.Name = "label7";
            label7.Text = "Class Type:";
            comboBoxClassType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxClassType.Items.AddRange(new object[] { "class", "interface", "struct", "enum", "union" });
            comboBoxClassType.Location = new Point(120, 171);
            comboBoxClassType.Name = "comboBoxClassType";
            comboBoxClassType.Size = new Size(150, 21);
            labelVarType.AutoSize = true;
            labelVarType.Location = new Point(8, 174);
            labelVarType.Name = "labelVarType";
            labelVarType.Text = "Variable Type:";
            comboBoxVarType.Hint = "type";
            comboBoxVarType.Location = new Point(120, 171);
            comboBoxVarType.Name = "comboBoxVarType";
            comboBoxVarType.Size = new Size(150, 21);
            labelVarTypeFile.AutoSize = true;
            labelVarTypeFile.Location = new Point(8, 198);
            labelVarTypeFile.Name = "labelVarTypeFile";
            labelVarTypeFile.Text = "Variable Type File:";
            comboBoxVarTypeFile.Hint = "file";
            comboBoxVarTypeFile.Location = new Point(120, 198);
            comboBoxVarTypeFile.Name = "comboBoxVarTypeFile";
            comboBoxVarTypeFile.Size = new Size(432, 21);
            groupBoxProperty.Controls.AddRange(new Control[] { radioButtonFull, radioButtonRead, radioButtonWrite });
            groupBoxProperty.Location = new Point(8, 171);
            groupBoxProperty.Name = "groupBoxProperty";
            groupBoxProperty.Size = new Size(544, 45);
            groupBoxProperty.Text = "Access";
            radioButtonFull.Checked = true;
            radioButtonFull.Location = new Point(10, 18);
            radioButtonFull.Name = "radioButtonFull";
            radioButtonFull.Size = new Size(95, 24);
            radioButtonFull.Text = "Read/Write";
            radioButtonRead.Location = new Point(110, 18);
            radioButtonRead.Name = "radioButtonRead";
            radioButtonRead.Size = new Size(95, 24);
            radioButtonRead.Text = "Read";
            radioButtonWrite.Location = new Point(210, 18);
            radioButtonWrite.Name = "radioButtonWrite";
            radioButtonWrite.Size = new Size(95, 24);
            radioButtonWrite.Text = "Write";
            // 
            // panel3Parameter
            // 
            panel3Parameter.Name = "panel3Parameter";
            panel3Parameter.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Type:" });
            panel3Parameter.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 38), Text = "Name:" });
            panel3Parameter.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 65), Text = "Type File:" });
            panel3Parameter.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 92), Text = "Description:" });
            panel3Parameter.Controls.AddRange(new Control[] { comboBoxParamType, textBoxParamName, comboBoxParamFile,
                textBoxParamDescription, buttonAddParam, buttonDelParam });
            comboBoxParamType.Location = new Point(110, 8);
            comboBoxParamType.Name = "comboBoxParamType";
            comboBoxParamType.Size = new Size(200, 21);
            textBoxParamName.Location = new Point(110, 35);
            textBoxParamName.Name = "textBoxParamName";
            textBoxParamName.Size = new Size(442, 20);
            comboBoxParamFile.Hint = "file";
            comboBoxParamFile.Location = new Point(110, 62);
            comboBoxParamFile.Name = "comboBoxParamFile";
            comboBoxParamFile.Size = new Size(442, 21);
            textBoxParamDescription.Location = new Point(110, 89);
            textBoxParamDescription.Multiline = true;
            textBoxParamDescription.Name = "textBoxParamDescription";
            textBoxParamDescription.ScrollBars = ScrollBars.Vertical;
            textBoxParamDescription.Size = new Size(442, 100);
            buttonAddParam.Location = new Point(110, 197);
            buttonAddParam.Name = "buttonAddParam";
            buttonAddParam.Text = "Add";
            buttonDelParam.Location = new Point(190, 197);
            buttonDelParam.Name = "buttonDelParam";
            buttonDelParam.Text = "Delete";
            // 
            // panel4Base
            // 
            panel4Base.Name = "panel4Base";
            panel4Base.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Type:" });
            panel4Base.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 38), Text = "Type File:" });
            panel4Base.Controls.AddRange(new Control[] { comboBoxBaseType, comboBoxBaseFile, buttonAddBase,
                buttonDelBase });
            comboBoxBaseType.Location = new Point(110, 8);
            comboBoxBaseType.Name = "comboBoxBaseType";
            comboBoxBaseType.Size = new Size(200, 21);
            comboBoxBaseFile.Hint = "file";
            comboBoxBaseFile.Location = new Point(110, 35);
            comboBoxBaseFile.Name = "comboBoxBaseFile";
            comboBoxBaseFile.Size = new Size(442, 21);
            buttonAddBase.Location = new Point(110, 62);
            buttonAddBase.Name = "buttonAddBase";
            buttonAddBase.Text = "Add";
            buttonDelBase.Location = new Point(190, 62);
            buttonDelBase.Name = "buttonDelBase";
            buttonDelBase.Text = "Delete";
            // 
            // panel5Return
            // 
            panel5Return.Name = "panel5Return";
            panel5Return.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Type File:" });
            panel5Return.Controls.AddRange(new Control[] { comboBoxReturnFile, panelReturnTools, webBrowser3Return });
            comboBoxReturnFile.Hint = "file";
            comboBoxReturnFile.Location = new Point(110, 8);
            comboBoxReturnFile.Name = "comboBoxReturnFile";
            comboBoxReturnFile.Size = new Size(442, 21);
            panelReturnTools.Location = new Point(8, 35);
            panelReturnTools.Name = "panelReturnTools";
            panelReturnTools.Size = new Size(544, 27);
            webBrowser3Return.Location = new Point(8, 65);
            webBrowser3Return.Name = "webBrowser3Return";
            webBrowser3Return.Size = new Size(544, 543);
            // 
            // panel6Exception
            // 
            panel6Exception.Name = "panel6Exception";
            panel6Exception.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Type:" });
            panel6Exception.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 38), Text = "Type File:" });
            panel6Exception.Controls.AddRange(new Control[] { comboBoxExceptionType, comboBoxExceptionFile,
                buttonAddException, buttonDelException, panelExConditionTools, webBrowser4ExceptCond });
            comboBoxExceptionType.Location = new Point(110, 8);
            comboBoxExceptionType.Name = "comboBoxExceptionType";
            comboBoxExceptionType.Size = new Size(200, 21);
            comboBoxExceptionFile.Hint = "file";
            comboBoxExceptionFile.Location = new Point(110, 35);
            comboBoxExceptionFile.Name = "comboBoxExceptionFile";
            comboBoxExceptionFile.Size = new Size(442, 21);
            buttonAddException.Location = new Point(110, 62);
            buttonAddException.Name = "buttonAddException";
            buttonAddException.Text = "Add";
            buttonDelException.Location = new Point(190, 62);
            buttonDelException.Name = "buttonDelException";
            buttonDelException.Text = "Delete";
            panelExConditionTools.Location = new Point(8, 91);
            panelExConditionTools.Name = "panelExConditionTools";
            panelExConditionTools.Size = new Size(544, 27);
            webBrowser4ExceptCond.Location = new Point(8, 121);
            webBrowser4ExceptCond.Name = "webBrowser4ExceptCond";
            webBrowser4ExceptCond.Size = new Size(544, 487);
            // 
            // panel7Remarks
            // 
            panel7Remarks.Name = "panel7Remarks";
            panel7Remarks.Controls.AddRange(new Control[] { panelRemarksTools, webBrowser2Remarks });
            panelRemarksTools.Location = new Point(8, 8);
            panelRemarksTools.Name = "panelRemarksTools";
            panelRemarksTools.Size = new Size(544, 27);
            webBrowser2Remarks.Location = new Point(8, 38);
            webBrowser2Remarks.Name = "webBrowser2Remarks";
            webBrowser2Remarks.Size = new Size(544, 570);
            // 
            // panel8Sample
            // 
            panel8Sample.Name = "panel8Sample";
            panel8Sample.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Title:" });
            panel8Sample.Controls.AddRange(new Control[] { textBoxSampleTitle, labelSampleCodeLang,
                comboBoxSampleCodeLang, buttonAddSample, buttonDelSample, textBoxSampleCode });
            textBoxSampleTitle.Location = new Point(110, 8);
            textBoxSampleTitle.Name = "textBoxSampleTitle";
            textBoxSampleTitle.Size = new Size(250, 20);
            labelSampleCodeLang.AutoSize = true;
            labelSampleCodeLang.Location = new Point(370, 11);
            labelSampleCodeLang.Name = "labelSampleCodeLang";
            labelSampleCodeLang.Text = "Language:";
            comboBoxSampleCodeLang.Location = new Point(440, 8);
            comboBoxSampleCodeLang.Name = "comboBoxSampleCodeLang";
            comboBoxSampleCodeLang.Size = new Size(112, 21);
            buttonAddSample.Location = new Point(110, 35);
            buttonAddSample.Name = "buttonAddSample";
            buttonAddSample.Text = "Add";
            buttonDelSample.Location = new Point(190, 35);
            buttonDelSample.Name = "buttonDelSample";
            buttonDelSample.Text = "Delete";
            textBoxSampleCode.Font = new Font(FontFamily.GenericMonospace, 9F);
            textBoxSampleCode.Location = new Point(8, 64);
            textBoxSampleCode.Multiline = true;
            textBoxSampleCode.Name = "textBoxSampleCode";
            textBoxSampleCode.ScrollBars = ScrollBars.Both;
            textBoxSampleCode.Size = new Size(544, 544);
            textBoxSampleCode.WordWrap = false;
            // 
            // panel9Seealso
            // 
            panel9Seealso.Name = "panel9Seealso";
            panel9Seealso.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 11), Text = "Caption:" });
            panel9Seealso.Controls.Add(new Label { AutoSize = true, Location = new Point(8, 38), Text = "File:" });
            panel9Seealso.Controls.AddRange(new Control[] { textBoxSeeAlsoCaption, comboBoxSeeAlsoFile,
                buttonAddSeeAlso, buttonDelSeeAlso });
            textBoxSeeAlsoCaption.Location = new Point(110, 8);
            textBoxSeeAlsoCaption.Name = "textBoxSeeAlsoCaption";
            textBoxSeeAlsoCaption.Size = new Size(250, 20);
            comboBoxSeeAlsoFile.Hint = "file";
            comboBoxSeeAlsoFile.Location = new Point(110, 35);
            comboBoxSeeAlsoFile.Name = "comboBoxSeeAlsoFile";
            comboBoxSeeAlsoFile.Size = new Size(442, 21);
            buttonAddSeeAlso.Location = new Point(110, 62);
            buttonAddSeeAlso.Name = "buttonAddSeeAlso";
            buttonAddSeeAlso.Text = "Add";
            buttonDelSeeAlso.Location = new Point(190, 62);
            buttonDelSeeAlso.Name = "buttonDelSeeAlso";
            buttonDelSeeAlso.Text = "Delete";
            // 
            // panelAPreview
            // 
            panelAPreview.Name = "panelAPreview";
            panelAPreview.Controls.Add(webBrowserPreview);
            webBrowserPreview.Dock = DockStyle.Fill;
            webBrowserPreview.Name = "webBrowserPreview";
            // 
            // panelBAddNew: shown for an empty Parameters, Bases, Exceptions, Samples or See Also
            // group.
            // 
            panelBAddNew.Name = "panelBAddNew";
            panelBAddNew.Controls.Add(buttonAddNewItem);
            buttonAddNewItem.Location = new Point(8, 8);
            buttonAddNewItem.Name = "buttonAddNewItem";
            buttonAddNewItem.Size = new Size(120, 23);
            buttonAddNewItem.Text = "Add New Item";
            // 
            // MainForm
            // 
            ClientSize = new Size(1000, 700);
            Controls.Add(splitContainer1);
            Controls.Add(toolStripTree);
            Controls.Add(menuStripMain);
            MainMenuStrip = menuStripMain;
            Name = "MainForm";
            Text = "Squirrel";
            ResumeLayout(false);
            PerformLayout();
            // 
            // Events
            // 
            Load += new EventHandler(MainForm_Load);
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            Resize += new EventHandler(MainForm_Resize);
            KeyDown += new KeyEventHandler(MainForm_KeyDown);
            Enter += new EventHandler(MainForm_Enter);
            changeFolderToolStripMenuItem.Click += new EventHandler(changeFolder_Click);
            saveAllToolStripMenuItem.Click += new EventHandler(saveAll_Click);
            importFromXMLToolStripMenuItem.Click += new EventHandler(importFromXML_Click);
            exportToolStripMenuItem.Click += new EventHandler(toolStripButtonExport_Click);
            exitToolStripMenuItem.Click += new EventHandler(ExitToolStripMenuItem_Click);
            addChildNodeToolStripMenuItem.Click += new EventHandler(addNode_Click);
            addSiblingNodeToolStripMenuItem.Click += new EventHandler(addNodeSibling_Click);
            editNodeToolStripMenuItem.Click += new EventHandler(editNode_Click);
            deleteNodeToolStripMenuItem.Click += new EventHandler(delNode_Click);
            moveUpToolStripMenuItem.Click += new EventHandler(moveNodeUp_Click);
            moveDownToolStripMenuItem.Click += new EventHandler(moveNodeDown_Click);
            sortSubnodesToolStripMenuItem.Click += new EventHandler(sortSubnodes_Click);
            expandSubnodesToolStripMenuItem.Click += new EventHandler(expandAll_Click);
            collapseSubnodesToolStripMenuItem.Click += new EventHandler(collapseAll_Click);
            findNodeToolStripMenuItem.Click += new EventHandler(findNode_Click);
            optionsToolStripMenuItem.Click += new EventHandler(options_Click);
            sVNProcessToolStripMenuItem.Click += new EventHandler(toolStripButtonSvnProcess_Click);
            squirrelHelpToolStripMenuItem.Click += new EventHandler(squirrelHelpToolStripMenuItem_Click);
            registerToolStripMenuItem.Click += new EventHandler(registerToolStripMenuItem_Click);
            aboutToolStripMenuItem.Click += new EventHandler(aboutToolStripMenuItem_Click);
            toolStripButtonAdd.Click += new EventHandler(addNode_Click);
            toolStripButtonAddSibling.Click += new EventHandler(addNodeSibling_Click);
            toolStripButtonEdit.Click += new EventHandler(editNode_Click);
            toolStripButtonDel.Click += new EventHandler(delNode_Click);
            toolStripButtonNodeUp.Click += new EventHandler(moveNodeUp_Click);
            toolStripButtonNodeDown.Click += new EventHandler(moveNodeDown_Click);
            toolStripButtonChangeDir.Click += new EventHandler(changeFolder_Click);
            toolStripButtonSaveAll.Click += new EventHandler(saveAll_Click);
            toolStripButtonExport.Click += new EventHandler(toolStripButtonExport_Click);
            toolStripButtonSvnProcess.Click += new EventHandler(toolStripButtonSvnProcess_Click);
            toolStripButtonOptions.Click += new EventHandler(options_Click);
            toolStripArticle.Enter += new EventHandler(toolStripArticle_Enter);
            toolStripButtonUndo.Click += new EventHandler(toolStripButtonUndo_Click);
            toolStripButtonRedo.Click += new EventHandler(toolStripButtonRedo_Click);
            toolStripButtonCopy.Click += new EventHandler(toolStripButtonCopy_Click);
            toolStripButtonCut.Click += new EventHandler(toolStripButtonCut_Click);
            toolStripButtonPaste.Click += new EventHandler(toolStripButtonPaste_Click);
            toolStripButtonAddImg.Click += new EventHandler(toolStripButtonAddImg_Click);
            toolStripButtonAddLink.Click += new EventHandler(toolStripButtonAddLink_Click);
            toolStripButtonAddTable.Click += new EventHandler(toolStripButtonAddTable_Click);
            toolStripButtonBold.Click += new EventHandler(toolStripButtonBold_Click);
            toolStripButtonItalic.Click += new EventHandler(toolStripButtonItalic_Click);
            toolStripButtonUnderline.Click += new EventHandler(toolStripButtonUnderline_Click);
            toolStripButtonAlignLeft.Click += new EventHandler(toolStripButtonAlignLeft_Click);
            toolStripButtonAlignCenter.Click += new EventHandler(toolStripButtonAlignCenter_Click);
            toolStripButtonAlignRight.Click += new EventHandler(toolStripButtonAlignRight_Click);
            toolStripButtonCode.Click += new EventHandler(toolStripButtonCode_Click);
            toolStripButtonInsertChildrenList.Click += new EventHandler(toolStripButtonInsertChildrenList_Click);
            toolStripButtonOrderedList.Click += new EventHandler(toolStripButtonOrderedList_Click);
            toolStripButtonUnorderedList.Click += new EventHandler(toolStripButtonUnorderedList_Click);
            toolStripButtonIndent.Click += new EventHandler(toolStripButtonIndent_Click);
            toolStripButtonOutdent.Click += new EventHandler(toolStripButtonOutdent_Click);
            toolStripButtonAddCell.Click += new EventHandler(toolStripButtonAddCell_Click);
            toolStripButtonAddRow.Click += new EventHandler(toolStripButtonAddRow_Click);
            toolStripButtonAddColumn.Click += new EventHandler(toolStripButtonAddColumn_Click);
            toolStripButtonDelCells.Click += new EventHandler(toolStripButtonDelCells_Click);
            toolStripButtonDelRows.Click += new EventHandler(toolStripButtonDelRows_Click);
            toolStripButtonDelColumns.Click += new EventHandler(toolStripButtonDelColumns_Click);
            toolStripButtonSplitCell.Click += new EventHandler(toolStripButtonSplitCell_Click);
            toolStripButtonMergeCells.Click += new EventHandler(toolStripButtonMergeCells_Click);
            splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
            splitContainer2.Panel1.Resize += new EventHandler(MainForm_Resize);
            menuTreeView.AfterCollapse += new TreeViewEventHandler(menuTreeView_AfterCollapse);
            menuTreeView.AfterExpand += new TreeViewEventHandler(menuTreeView_AfterExpand);
            menuTreeView.BeforeSelect += new TreeViewCancelEventHandler(menuTreeView_BeforeSelect);
            menuTreeView.AfterSelect += new TreeViewEventHandler(menuTreeView_AfterSelect);
            menuTreeView.Enter += new EventHandler(menuTreeView_Enter);
            menuTreeView.KeyDown += new KeyEventHandler(menuTreeView_KeyDown);
            menuTreeView.MouseClick += new MouseEventHandler(menuTreeView_MouseClick);
            menuTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(menuTreeView_NodeMouseClick);
            linkLabelAddProperties.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelAddProperties_LinkClicked);
            buttonPrevPage.Click += new EventHandler(buttonPrevPage_Click);
            buttonNextPage.Click += new EventHandler(buttonNextPage_Click);
            fileTreeView.BeforeSelect += new TreeViewCancelEventHandler(fileTreeView_BeforeSelect);
            fileTreeView.AfterSelect += new TreeViewEventHandler(fileTreeView_AfterSelect);
            fileTreeView.KeyDown += new KeyEventHandler(fileTreeView_KeyDown);
            fileTreeView.MouseClick += new MouseEventHandler(fileTreeView_MouseClick);
            fileTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(fileTreeView_NodeMouseClick);
            panel1Title.VisibleChanged += new EventHandler(panels_VisibleChanged);
            panel5Return.VisibleChanged += new EventHandler(panels_VisibleChanged);
            panel6Exception.VisibleChanged += new EventHandler(panels_VisibleChanged);
            panel7Remarks.VisibleChanged += new EventHandler(panels_VisibleChanged);
            panel1Title.MouseDoubleClick += new MouseEventHandler(panel1Title_MouseDoubleClick);
            panel6Exception.MouseDoubleClick += new MouseEventHandler(panel6Exception_MouseDoubleClick);
            textBoxTitle.Leave += new EventHandler(textBoxTitle_Leave);
            checkBoxDescription.CheckedChanged += new EventHandler(checkBoxDescription_CheckedChanged);
            radioButtonClass.CheckedChanged += new EventHandler(radioButtonFunc_CheckedChanged);
            radioButtonFunc.CheckedChanged += new EventHandler(radioButtonFunc_CheckedChanged);
            radioButtonProp.CheckedChanged += new EventHandler(radioButtonFunc_CheckedChanged);
            radioButtonVar.CheckedChanged += new EventHandler(radioButtonFunc_CheckedChanged);
            radioButtonEvent.CheckedChanged += new EventHandler(radioButtonFunc_CheckedChanged);
            radioButtonFull.CheckedChanged += new EventHandler(radioButtonRead_CheckedChanged);
            radioButtonRead.CheckedChanged += new EventHandler(radioButtonRead_CheckedChanged);
            radioButtonWrite.CheckedChanged += new EventHandler(radioButtonRead_CheckedChanged);
            comboBoxMethodMod1.TextChanged += new EventHandler(signature_TextChanged);
            comboBoxMethodMod2.TextChanged += new EventHandler(signature_TextChanged);
            comboBoxMethodType.TextChanged += new EventHandler(signature_TextChanged);
            textBoxMethodName.TextChanged += new EventHandler(signature_TextChanged);
            comboBoxClassType.SelectedIndexChanged += new EventHandler(signature_TextChanged);
            comboBoxVarType.TextChanged += new EventHandler(signature_TextChanged);
            comboBoxMethodMod1.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxMethodMod2.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxMethodType.Leave += new EventHandler(typesEditBox_Leave);
            textBoxMethodName.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxParamType.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxBaseType.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxExceptionType.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxSampleCodeLang.Leave += new EventHandler(typesEditBox_Leave);
            comboBoxVarTypeFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxReturnFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxParamFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxBaseFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxExceptionFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxSeeAlsoFile.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBoxParamType.TextChanged += new EventHandler(params_TextChanged);
            textBoxParamName.TextChanged += new EventHandler(params_TextChanged);
            comboBoxParamFile.TextChanged += new EventHandler(params_TextChanged);
            textBoxParamDescription.TextChanged += new EventHandler(params_TextChanged);
            buttonAddParam.Click += new EventHandler(buttonAddParam_Click);
            buttonDelParam.Click += new EventHandler(buttonDelParam_Click);
            comboBoxBaseType.TextChanged += new EventHandler(bases_TextChanged);
            comboBoxBaseFile.TextChanged += new EventHandler(bases_TextChanged);
            buttonAddBase.Click += new EventHandler(buttonAddBase_Click);
            buttonDelBase.Click += new EventHandler(buttonDelBase_Click);
            comboBoxExceptionType.TextChanged += new EventHandler(exception_TextChanged);
            comboBoxExceptionFile.TextChanged += new EventHandler(exception_TextChanged);
            buttonAddException.Click += new EventHandler(buttonAddException_Click);
            buttonDelException.Click += new EventHandler(buttonDelException_Click);
            textBoxSampleTitle.TextChanged += new EventHandler(sample_TextChanged);
            comboBoxSampleCodeLang.TextChanged += new EventHandler(sample_TextChanged);
            textBoxSampleCode.TextChanged += new EventHandler(sample_TextChanged);
            buttonAddSample.Click += new EventHandler(buttonAddSample_Click);
            buttonDelSample.Click += new EventHandler(buttonDelSample_Click);
            textBoxSeeAlsoCaption.TextChanged += new EventHandler(seeAlso_TextChanged);
            comboBoxSeeAlsoFile.TextChanged += new EventHandler(seeAlso_TextChanged);
            buttonAddSeeAlso.Click += new EventHandler(buttonAddSeeAlso_Click);
            buttonDelSeeAlso.Click += new EventHandler(buttonDelSeeAlso_Click);
            buttonAddNewItem.Click += new EventHandler(buttonAddNewItem_Click);
        }

        #endregion

        private MenuStrip menuStripMain;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem changeFolderToolStripMenuItem;
        private ToolStripMenuItem saveAllToolStripMenuItem;
        private ToolStripMenuItem importFromXMLToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem projectItemsToolStripMenuItem;
        private ToolStripMenuItem addChildNodeToolStripMenuItem;
        private ToolStripMenuItem addSiblingNodeToolStripMenuItem;
        private ToolStripMenuItem editNodeToolStripMenuItem;
        private ToolStripMenuItem deleteNodeToolStripMenuItem;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ToolStripMenuItem sortSubnodesToolStripMenuItem;
        private ToolStripMenuItem expandSubnodesToolStripMenuItem;
        private ToolStripMenuItem collapseSubnodesToolStripMenuItem;
        private ToolStripMenuItem findNodeToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem sVNProcessToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem squirrelHelpToolStripMenuItem;
        private ToolStripMenuItem registerToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStrip toolStripTree;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonAddSibling;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripButton toolStripButtonDel;
        private ToolStripButton toolStripButtonNodeUp;
        private ToolStripButton toolStripButtonNodeDown;
        private ToolStripButton toolStripButtonChangeDir;
        private ToolStripButton toolStripButtonSaveAll;
        private ToolStripButton toolStripButtonExport;
        private ToolStripButton toolStripButtonSvnProcess;
        private ToolStripButton toolStripButtonOptions;
        private ToolStrip toolStripArticle;
        private ToolStripButton toolStripButtonUndo;
        private ToolStripButton toolStripButtonRedo;
        private ToolStripButton toolStripButtonCopy;
        private ToolStripButton toolStripButtonCut;
        private ToolStripButton toolStripButtonPaste;
        private ToolStripButton toolStripButtonAddImg;
        private ToolStripButton toolStripButtonAddLink;
        private ToolStripButton toolStripButtonAddTable;
        private ToolStripButton toolStripButtonBold;
        private ToolStripButton toolStripButtonItalic;
        private ToolStripButton toolStripButtonUnderline;
        private ToolStripButton toolStripButtonAlignLeft;
        private ToolStripButton toolStripButtonAlignCenter;
        private ToolStripButton toolStripButtonAlignRight;
        private ToolStripButton toolStripButtonCode;
        private ToolStripButton toolStripButtonInsertChildrenList;
        private ToolStripButton toolStripButtonOrderedList;
        private ToolStripButton toolStripButtonUnorderedList;
        private ToolStripButton toolStripButtonIndent;
        private ToolStripButton toolStripButtonOutdent;
        private ToolStripButton toolStripButtonAddCell;
        private ToolStripButton toolStripButtonAddRow;
        private ToolStripButton toolStripButtonAddColumn;
        private ToolStripButton toolStripButtonDelCells;
        private ToolStripButton toolStripButtonDelRows;
        private ToolStripButton toolStripButtonDelColumns;
        private ToolStripButton toolStripButtonSplitCell;
        private ToolStripButton toolStripButtonMergeCells;
        private SplitContainer splitContainer1;
        private TreeView menuTreeView;
        private Label labelCategoryItem;
        private LinkLabel linkLabelAddProperties;
        private SplitContainer splitContainer2;
        private Label labelPageCaption;
        private Button buttonPrevPage;
        private Button buttonNextPage;
        private TreeView fileTreeView;
        private Panel panel1Title;
        private TextBox textBoxTitle;
        private CheckBox checkBoxDescription;
        private Panel panelArticleTools;
        private WebBrowser webBrowser1Description;
        private Panel panel2Signature;
        private TextBox textBoxSignature;
        private RadioButton radioButtonClass;
        private RadioButton radioButtonFunc;
        private RadioButton radioButtonProp;
        private RadioButton radioButtonVar;
        private RadioButton radioButtonEvent;
        private MyComboBox comboBoxMethodMod1;
        private MyComboBox comboBoxMethodMod2;
        private MyComboBox comboBoxMethodType;
        private MyTextBox textBoxMethodName;
        private Label label7;
        private ComboBox comboBoxClassType;
        private Label labelVarType;
        private MyComboBox comboBoxVarType;
        private Label labelVarTypeFile;
        private MyComboBox comboBoxVarTypeFile;
        private GroupBox groupBoxProperty;
        private RadioButton radioButtonFull;
        private RadioButton radioButtonRead;
        private RadioButton radioButtonWrite;
        private Panel panel3Parameter;
        private ComboBox comboBoxParamType;
        private TextBox textBoxParamName;
        private MyComboBox comboBoxParamFile;
        private TextBox textBoxParamDescription;
        private Button buttonAddParam;
        private Button buttonDelParam;
        private Panel panel4Base;
        private ComboBox comboBoxBaseType;
        private MyComboBox comboBoxBaseFile;
        private Button buttonAddBase;
        private Button buttonDelBase;
        private Panel panel5Return;
        private MyComboBox comboBoxReturnFile;
        private Panel panelReturnTools;
        private WebBrowser webBrowser3Return;
        private Panel panel6Exception;
        private ComboBox comboBoxExceptionType;
        private MyComboBox comboBoxExceptionFile;
        private Button buttonAddException;
        private Button buttonDelException;
        private Panel panelExConditionTools;
        private WebBrowser webBrowser4ExceptCond;
        private Panel panel7Remarks;
        private Panel panelRemarksTools;
        private WebBrowser webBrowser2Remarks;
        private Panel panel8Sample;
        private TextBox textBoxSampleTitle;
        private Label labelSampleCodeLang;
        private ComboBox comboBoxSampleCodeLang;
        private Button buttonAddSample;
        private Button buttonDelSample;
        private TextBox textBoxSampleCode;
        private Panel panel9Seealso;
        private TextBox textBoxSeeAlsoCaption;
        private MyComboBox comboBoxSeeAlsoFile;
        private Button buttonAddSeeAlso;
        private Button buttonDelSeeAlso;
        private Panel panelAPreview;
        private WebBrowser webBrowserPreview;
        private Panel panelBAddNew;
        private Button buttonAddNewItem;
    }
}
