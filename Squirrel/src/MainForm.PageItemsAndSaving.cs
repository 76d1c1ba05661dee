/*
 * Lets the user edit the list items of a documentation page (parameters, bases, exceptions,
 * samples and see-also entries) from the keyboard or a context menu. It also resizes the page's
 * editor panels and writes the page and the menu tree out as XML. Each list category is a tree
 * node whose children sit at the same indexes as the matching ArrayList (m_Parameters, m_Bases,
 * m_Exceptions, m_Samples, m_Seealso). Every add, delete and move below changes both together to
 * keep those indexes aligned. Saving builds an xml/file document from the form's controls and
 * these lists, then either writes it over an existing file or returns it as a string.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using mshtml;
using NetSpell.SpellChecker;
using Microsoft.Win32;

namespace Squirrel
{
    [ComVisible(true), PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The Apps key or Shift+F10 rebuilds the menu for the current selection and shows it at
		/// the node, then returns so those keys go no further. Delete and Insert call the same
		/// helpers the menu items use.
		/// </summary>
		private void fileTreeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyValue == (int)Keys.Apps || e.KeyData == (Keys.F10 | Keys.Shift))
			{
				// The menu is rebuilt on each opening because which items appear depends on the
				// selected node.
				buildFileTreeContextMenu();
				showTreeContextMenu(fileTreeView, fileTreeContextMenu);
                return;
			}

			switch(e.KeyData)
			{
			case Keys.Delete:
				deleteCurrentFileItem();
				break;
			case Keys.Insert:
				addCurrentFileItemChild();
				break;
			}
		}

		/// <summary>
		/// Keys are mapped to menu items by their position in menuTreeContextMenu, so reordering
		/// that menu changes what each shortcut does.
		/// </summary>
		private void menuTreeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyValue == (int)Keys.Apps || e.KeyData == (Keys.F10 | Keys.Shift))
			{
				showTreeContextMenu(menuTreeView, menuTreeContextMenu);
				return;
			}

            // There is no return here, but Ctrl+F and F3 match no case in the switch below, so
            // only the item at position 10 is clicked.
            if (e.KeyData == (Keys.Control | Keys.F) || e.KeyData == Keys.F3)
                menuTreeContextMenu.Items[10].PerformClick();

			switch(e.KeyData)
			{
				case Keys.Insert:
					menuTreeContextMenu.Items[0].PerformClick();
					break;
				case Keys.Alt|Keys.Insert:
					menuTreeContextMenu.Items[1].PerformClick();
					break;
				case Keys.Alt|Keys.Enter:
					menuTreeContextMenu.Items[2].PerformClick();
					break;
				case Keys.Delete:
					menuTreeContextMenu.Items[3].PerformClick();
					break;
			}

		}

		/// <summary>
		/// Does nothing without a selection. Otherwise it opens the menu at the centre of the
		/// node's bounds, in screen coordinates. For example, bounds at (20,40) with size 100x16
		/// give the client point (70,48).
		/// </summary>
		private void showTreeContextMenu(TreeView tv, ContextMenuStrip cms)
		{
			TreeNode tn = tv.SelectedNode;
			if(null == tn) return;

            cms.Show(tv.PointToScreen(tn.Bounds.Location + new Size(tn.Bounds.Width / 2, tn.Bounds.Height / 2)));
		}

		/// <summary>
		/// Handlers are removed while the old items still exist, and only then is the list cleared.
		/// Add appears when adding is possible. Delete, Up and Down appear only when an item inside
		/// a list category is selected.
		/// </summary>
		private void buildFileTreeContextMenu()
		{
			unsubscribeFileTreeContextMenuItemsHandlers();

			fileTreeContextMenu.Items.Clear();

			if(canAddAddMenuItem())
				addAddMenuItem();
			if(canAddDelMenuItem())
			{
				addDelMenuItem();
				addUpMenuItem();
				addDownMenuItem();
			}
		}

		/// <summary>
		/// Detaches the move-down handler from each current item before buildFileTreeContextMenu
		/// clears them.
		/// </summary>
		private void unsubscribeFileTreeContextMenuItemsHandlers()
		{
			foreach(ToolStripMenuItem item in fileTreeContextMenu.Items)
				item.Click -= new EventHandler(itemMoveDown_Click);
		}

		/// <summary>
		/// True on an item inside a category, on the Parameters or Bases node under the signature,
		/// or on a top-level Exceptions, Samples or See Also node.
		/// </summary>
		private bool canAddAddMenuItem()
		{
			return canAddDelMenuItem() ||
				isSignatureChildNodeWithName("Parameters") ||
				isSignatureChildNodeWithName("Bases") ||
				isTopNodeWithName("Exceptions") ||
				isTopNodeWithName("Samples") ||
				isTopNodeWithName("See Also");
		}

		/// <summary>
		/// True only when the selected node's parent is one of the five categories, meaning an item
		/// is selected rather than a category node.
		/// </summary>
		private bool canAddDelMenuItem()
		{
			return isNodeParentNameEqual("Parameters") || 
			isNodeParentNameEqual("Bases") || 
			isNodeParentNameEqual("Exceptions") || 
			isNodeParentNameEqual("Samples") || 
			isNodeParentNameEqual("See Also");
		}

		/// <summary>
		/// Relies on the selected node having a parent, which canAddDelMenuItem ensures before this
		/// is called. With three siblings, index 2 gives 2 &lt; 2, which is false, so Down is
		/// disabled on the last item.
		/// </summary>
		private void addDownMenuItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem("Do&wn");

			item.Enabled = fileTreeView.SelectedNode.Index < fileTreeView.SelectedNode.Parent.Nodes.Count-1;
			item.Click += new EventHandler(itemMoveDown_Click);

			item.Image = Squirrel.Properties.Resources.arrow_down;
			fileTreeContextMenu.Items.Add(item);
		}

		/// <summary>
		/// Up is disabled on the first sibling, index 0.
		/// </summary>
		private void addUpMenuItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem("&Up");

			item.Enabled = fileTreeView.SelectedNode.Index > 0;
			item.Click += new EventHandler(itemMoveUp_Click);

			item.Image = Squirrel.Properties.Resources.arrow_up;
			fileTreeContextMenu.Items.Add(item);
		}

		/// <summary>
		/// The Delete shortcut shown here is also handled directly in fileTreeView_KeyDown.
		/// </summary>
		private void addDelMenuItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem("&Delete");

			item.Click += new EventHandler(itemDelChild_Click);

			item.Image = Squirrel.Properties.Resources.minus;
			item.ShortcutKeys = Keys.Delete;
			fileTreeContextMenu.Items.Add(item);
		}

		/// <summary>
		/// The Insert shortcut shown here is also handled directly in fileTreeView_KeyDown.
		/// </summary>
		private void addAddMenuItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem("&Add...");

			item.Click += new EventHandler(itemAddChild_Click);

			item.Image = Squirrel.Properties.Resources.plus;
			item.ShortcutKeys = Keys.Insert;
			fileTreeContextMenu.Items.Add(item);
		}

		private void itemAddChild_Click(object sender, EventArgs e)
		{
			addCurrentFileItemChild();
		}

		/// <summary>
		/// On an item node, clicks the Add button of its category, which adds a sibling after the
		/// existing items. The parent-name checks are mutually exclusive. On a category node
		/// itself, the last branch clicks buttonAddNewItem. Any other selection does nothing.
		/// </summary>
		private void addCurrentFileItemChild()
		{
			if(isNodeParentNameEqual("Parameters"))
				this.buttonAddParam.PerformClick();
			else
				if(isNodeParentNameEqual("Bases"))
					this.buttonAddBase.PerformClick();
				else
					if(isNodeParentNameEqual("Exceptions"))
						this.buttonAddException.PerformClick();
					else
						if(isNodeParentNameEqual("Samples"))
							this.buttonAddSample.PerformClick();
						else
							if(isNodeParentNameEqual("See Also"))
								this.buttonAddSeeAlso.PerformClick();
							else
								if(isSignatureChildNodeWithName("Parameters") ||
									isSignatureChildNodeWithName("Bases") ||
									isTopNodeWithName("Exceptions") ||
									isTopNodeWithName("Samples") ||
									isTopNodeWithName("See Also"))
									buttonAddNewItem.PerformClick();
		}

		private void itemDelChild_Click(object sender, EventArgs e)
		{
			deleteCurrentFileItem();
		}

		/// <summary>
		/// Works only on item nodes. With a category node or any other node selected, no button is
		/// clicked.
		/// </summary>
		private void deleteCurrentFileItem()
		{
			if(isNodeParentNameEqual("Parameters"))
				this.buttonDelParam.PerformClick();
			else
				if(isNodeParentNameEqual("Bases"))
					this.buttonDelBase.PerformClick();
				else
					if(isNodeParentNameEqual("Exceptions"))
						this.buttonDelException.PerformClick();
					else
						if(isNodeParentNameEqual("Samples"))
							this.buttonDelSample.PerformClick();
						else
							if(isNodeParentNameEqual("See Also"))
								this.buttonDelSeeAlso.PerformClick();
		}

		/// <summary>
		/// The index is read before the move because the tree move changes it. The list is shifted
		/// only if the tree move succeeded, which keeps list and tree indexes aligned.
		/// </summary>
		private void itemMoveUp_Click(object sender, EventArgs e)
		{
			int indexFrom = fileTreeView.SelectedNode.Index;
			if(moveTreeNodeUp(fileTreeView.SelectedNode))
				moveNodesArrayItem(fileTreeView.SelectedNode, indexFrom, indexFrom-1);
		}

		/// <summary>
		/// Same as moving up, but toward the end of the list. The destination is indexFrom+1.
		/// </summary>
		private void itemMoveDown_Click(object sender, EventArgs e)
		{
			int indexFrom = fileTreeView.SelectedNode.Index;
			if(moveTreeNodeDown(fileTreeView.SelectedNode))
				moveNodesArrayItem(fileTreeView.SelectedNode, indexFrom, indexFrom+1);
		}

		/// <summary>
		/// Does nothing for a parent that is not a known category. Moving down from 0 to 1 on
		/// [A,B,C] removes A to give [B,C], then inserts at 1 to give [B,A,C]. Moving up from 2 to
		/// 1 gives [A,C,B].
		/// </summary>
		private void moveNodesArrayItem(TreeNode tn, int indexFrom, int indexTo)
		{
			ArrayList apNodes = getNodesArray(tn);

			if(apNodes == null)
				return;

			object item = apNodes[indexFrom];
			apNodes.Remove(item);
			apNodes.Insert(indexTo, item);
		}

		/// <summary>
		/// Chooses the list from the parent node's text alone. Returns null for any other text, and
		/// needs tn.Parent to be non-null.
		/// </summary>
		private ArrayList getNodesArray(TreeNode tn)
		{
			ArrayList apNodes = null;

			switch(tn.Parent.Text)
			{
				case "Parameters":
					apNodes = m_Parameters;
					break;
				case "Bases":
					apNodes = m_Bases;
					break;
				case "Exceptions":
					apNodes = m_Exceptions;
					break;
				case "Samples":
					apNodes = m_Samples;
					break;
				case "See Also":
					apNodes = m_Seealso;
					break;
			}

			return apNodes;
		}

		/// <summary>
		/// The offset is the change in panel size. The title grows by offset.X, and the tools strip
		/// is stretched to end where the title ends.
		/// </summary>
		private void resizePanel1Title(Point offset)
		{
			resizeControlH(textBoxTitle, offset.X);

			panelArticleTools.Width = textBoxTitle.Right - panelArticleTools.Left;
			toolStripArticle.Width = panelArticleTools.Width;

			resizeControl(webBrowser1Description, offset);
		}

		/// <summary>
		/// Ignores offset and recomputes widths from the panel width. The signature box keeps equal
		/// margins on both sides, and the other controls end at its right edge. Example: with panel
		/// width 500 and signature left 8, the width is 484 and the right edge is 492. A method
		/// name box at left 100 gets 500-100-8 = 392 and also ends at 492.
		/// </summary>
		private void resizePanel2Signature(Point offset)
		{
			textBoxSignature.Width = panel2Signature.Width - 2*textBoxSignature.Left;

			textBoxMethodName.Width = panel2Signature.Width - textBoxMethodName.Left - (panel2Signature.Width - textBoxSignature.Right);

            comboBoxVarTypeFile.Width = panel2Signature.Width - comboBoxVarTypeFile.Left - (panel2Signature.Width - textBoxSignature.Right);

			groupBoxProperty.Width = panel2Signature.Width - groupBoxProperty.Left - (panel2Signature.Width - textBoxSignature.Right);

		}

		private void resizePanel3Parameter(Point offset)
		{
			resizeControlH(textBoxParamName, offset.X);
			resizeControlH(comboBoxParamFile, offset.X);
			resizeControlH(textBoxParamDescription, offset.X);
		}

		private void resizePanel4Base(Point offset)
		{
			resizeControlH(comboBoxBaseFile, offset.X);
		}

		private void resizePanel5Return(Point offset)
		{
			resizeControl(webBrowser3Return, offset);
			resizeControlH(panelReturnTools, offset.X);
			resizeControlH(comboBoxReturnFile, offset.X);
		}

		private void resizePanel6Exception(Point offset)
		{
			resizeControlH(comboBoxExceptionFile, offset.X);
			resizeControlH(panelExConditionTools, offset.X);
			resizeControl(webBrowser4ExceptCond, offset);
		}

		private void resizePanel7Remarks(Point offset)
		{
			resizeControl(webBrowser2Remarks, offset);
			resizeControlH(panelRemarksTools, offset.X);
		}

		/// <summary>
		/// The code box is sized to fill its parent down to the bottom edge instead of adding
		/// offset.Y, so its height does not drift over repeated resizes.
		/// </summary>
		private void resizePanel8Sample(Point offset)
		{
			resizeControlH(textBoxSampleTitle, offset.X);
			moveControlH(labelSampleCodeLang, offset.X);
			moveControlH(comboBoxSampleCodeLang, offset.X);
			resizeControlH(textBoxSampleCode, offset.X);
			textBoxSampleCode.Height = textBoxSampleCode.Parent.ClientRectangle.Height - textBoxSampleCode.Top;
		}

		private void resizePanel9Seealso(Point offset)
		{
			resizeControlH(comboBoxSeeAlsoFile, offset.X);
		}

		/// <summary>
		/// Location returns a copy of the Point struct, so the copy is shifted and then assigned
		/// back. Negative offsets move left or up.
		/// </summary>
		private void moveControl(Control ctrl, Point offset)
		{
			Point pt = ctrl.Location;
			pt.X += offset.X;
			pt.Y += offset.Y;
			ctrl.Location = pt;
		}

		private void moveControlH(Control ctrl, int offset)
		{
			Point pt = ctrl.Location;
			pt.X += offset;
			ctrl.Location = pt;
		}

		private void moveControlV(Control ctrl, int offset)
		{
			Point pt = ctrl.Location;
			pt.Y += offset;
			ctrl.Location = pt;
		}

		/// <summary>
		/// Negative offsets shrink the control.
		/// </summary>
		private void resizeControl(Control ctrl, Point offset)
		{
			ctrl.Width += offset.X;
			ctrl.Height += offset.Y;
		}
		
		private void resizeControlH(Control ctrl, int offset)
		{
			ctrl.Width += offset;
		}

		private void resizeControlV(Control ctrl, int offset)
		{
			ctrl.Height += offset;
		}

		/// <summary>
		/// newIndex is read before the node is added, so it points at the new node. The Sample goes
		/// at the end of m_Samples and the node at the end of the tree children, keeping their
		/// indexes equal. The node starts with empty text.
		/// </summary>
		private void addNewSample(TreeNode node)
		{
			int newIndex = node.Nodes.Count;

			Sample s = new Sample();
			m_Samples.Add(s);

			node.Nodes.Add("");

			fileTreeView.SelectedNode = node.Nodes[newIndex];

			textBoxSampleTitle.Focus();
		}

		/// <summary>
		/// Same pattern as addNewSample: the list entry and tree node are appended together. The
		/// node text is the new entry's default name.
		/// </summary>
		private void addNewSeealso(TreeNode node)
		{
			int newIndex = node.Nodes.Count;

			Seealso seealso = new Seealso();
			m_Seealso.Add(seealso);

			node.Nodes.Add(seealso.SeealsoName);

			fileTreeView.SelectedNode = node.Nodes[newIndex];

			comboBoxSeeAlsoFile.Focus();
		}

		/// <summary>
		/// Appends to m_Exceptions and the tree together. The node is labelled with the new item's
		/// default type, then the type box gets focus.
		/// </summary>
		private void addNewException(TreeNode node)
		{
			int newIndex = node.Nodes.Count;

			ExceptionItem ex = new ExceptionItem();
			m_Exceptions.Add(ex);

			node.Nodes.Add(ex.ExceptionType);

			fileTreeView.SelectedNode = node.Nodes[newIndex];

			comboBoxExceptionType.Focus();
		}

		/// <summary>
		/// Appends to m_Parameters and the tree together. The node is labelled with the default
		/// parameter name, then the type box gets focus.
		/// </summary>
		private void addNewParameter(TreeNode node)
		{
			int newIndex = node.Nodes.Count;

			Parameter param = new Parameter();
			m_Parameters.Add(param);

			node.Nodes.Add(param.ParamName);

			fileTreeView.SelectedNode = node.Nodes[newIndex];

			comboBoxParamType.Focus();
		}

		/// <summary>
		/// Appends to m_Bases and the tree together. The node is labelled with the default base
		/// type.
		/// </summary>
		private void addNewBase(TreeNode node)
		{
			int newIndex = node.Nodes.Count;

			Base mybase = new Base();
			m_Bases.Add(mybase);

			node.Nodes.Add(mybase.BaseType);

			fileTreeView.SelectedNode = node.Nodes[newIndex];

			comboBoxBaseType.Focus();
		}

		/// <summary>
		/// Uses the selected item's parent, so the new base becomes a sibling of the selected one.
		/// </summary>
		private void buttonAddBase_Click(object sender, System.EventArgs e)
		{
			addNewBase(fileTreeView.SelectedNode.Parent);
		}

		/// <summary>
		/// Nothing changes unless the user answers Yes. The node to select next is taken before
		/// removal. The list entry is removed by the node's index before the node itself is
		/// removed, because that index is lost once the node leaves the tree. Bases appear in the
		/// signature, so it is refreshed.
		/// </summary>
		private void buttonDelBase_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete base?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			TreeNode tn = getPrevNode();

			m_Bases.RemoveAt(fileTreeView.SelectedNode.Index);
			fileTreeView.SelectedNode.Remove();

			fileTreeView.SelectedNode = tn;

			updateSignature();
		}

		private void buttonAddParam_Click(object sender, System.EventArgs e)
		{
			addNewParameter(fileTreeView.SelectedNode.Parent);
		}

		private void buttonAddException_Click(object sender, System.EventArgs e)
		{
			addNewException(fileTreeView.SelectedNode.Parent);
		}

		/// <summary>
		/// Same order as deleting a base. Parameters also appear in the signature, so it is
		/// refreshed afterwards.
		/// </summary>
		private void buttonDelParam_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete parameter?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			TreeNode tn = getPrevNode();

			m_Parameters.RemoveAt(fileTreeView.SelectedNode.Index);
			fileTreeView.SelectedNode.Remove();

			fileTreeView.SelectedNode = tn;

			updateSignature();
		}

		/// <summary>
		/// Same order as the other deletes, but no signature refresh, since exceptions are not part
		/// of it.
		/// </summary>
		private void buttonDelException_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete exception?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			TreeNode tn = getPrevNode();

			m_Exceptions.RemoveAt(fileTreeView.SelectedNode.Index);
			fileTreeView.SelectedNode.Remove();

			fileTreeView.SelectedNode = tn;
		}

		private void buttonDelSeeAlso_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete seealso?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			TreeNode tn = getPrevNode();

			m_Seealso.RemoveAt(fileTreeView.SelectedNode.Index);
			fileTreeView.SelectedNode.Remove();

			fileTreeView.SelectedNode = tn;
		}

		/// <summary>
		/// With nothing selected, returns "" even if text was typed. For MyComboBox the selected
		/// TextPair gives its trimmed Path, and any other item gives its ToString. Other combo
		/// boxes return their trimmed text.
		/// </summary>
		private string getFileFromCombobox( ComboBox cb )
		{
			if( cb.SelectedIndex == -1 )
				return "";

			if( cb is MyComboBox )
			{
				object o = cb.SelectedItem;

				if( o is TextPair )
					return ((TextPair)o).Path.Trim();

				return o.ToString();
			}

			return cb.Text.Trim();
		}

		/// <summary>
		/// Maps a path back to its display name using the first TextPair with an exactly equal
		/// Path. Falls back to the path itself when none matches.
		/// </summary>
		private string getFileText( string filePath, ComboBox cb )
		{
			foreach( object item in cb.Items )
			{
				if( item is TextPair )
				{
					TextPair tp = (TextPair)item;
					if( tp.Path == filePath )
						return tp.Name;
				}
			}

			return filePath;
		}

		private void buttonAddSeeAlso_Click(object sender, System.EventArgs e)
		{
			addNewSeealso(fileTreeView.SelectedNode.Parent);
		}

		private void buttonAddSample_Click(object sender, System.EventArgs e)
		{
			addNewSample(fileTreeView.SelectedNode.Parent);
		}

		private void buttonDelSample_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Do you really want to delete sample?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			TreeNode tn = getPrevNode();

			m_Samples.RemoveAt(fileTreeView.SelectedNode.Index);
			fileTreeView.SelectedNode.Remove();

			fileTreeView.SelectedNode = tn;
		}



		/// <summary>
		/// An empty tree writes nothing and returns false. Only the children of the first root node
		/// are saved, under a &lt;menu&gt; element in _Menu.xml inside DocFolder. The result is
		/// that of saveXmlDocumentTo.
		/// </summary>
		private bool saveMenu()
		{
			if( menuTreeView.Nodes.Count == 0 )
				return false;

			string menuPath = Properties.Settings.Default.DocFolder + "\\_Menu.xml";

			XmlDocument xmlDoc = createNewXmlDocument(false);

			XmlElement xmlNode = xmlDoc.CreateElement("menu");

			saveTreeNodeToXmlNode(menuTreeView.Nodes[0], xmlNode);

			xmlDoc.AppendChild(xmlNode);

			return saveXmlDocumentTo(xmlDoc, menuPath);
		}

		/// <summary>
		/// Each child becomes a &lt;node&gt; with title, file and icon index, followed by its ref
		/// children. Nested nodes are then written recursively into it, so tree order and depth are
		/// kept.
		/// </summary>
		private void saveTreeNodeToXmlNode(TreeNode treeNode, XmlElement xmlNode)
		{
			foreach( TreeNode n in treeNode.Nodes )
			{
				XmlElement childNode = xmlNode.OwnerDocument.CreateElement("node");

				XmlUtils.AddXmlAttribute(childNode, "title", n.Text);
				XmlUtils.AddXmlAttribute(childNode, "file", getFileFromNodeTag(n));
				XmlUtils.AddXmlAttribute(childNode, "iconindex", n.ImageIndex.ToString());

				appendXmlElementReferers(n, childNode);

				if( n.Nodes.Count > 0 )
					saveTreeNodeToXmlNode(n, childNode);

				xmlNode.AppendChild(childNode);
			}
		}

		/// <summary>
		/// Writes one ref element per stored referer, but only for links whose file currently
		/// exists under DocFolder.
		/// </summary>
		private void appendXmlElementReferers(TreeNode n, XmlElement elem)
		{
			MyNodeTag mnt = n.Tag as MyNodeTag;
			if(mnt != null)
			{
				for(int i=0; i<mnt.RefCount; i++)
				{
					string link = mnt.NodeReferers[i].ToString();
					// only write child node if reference exists
					if( File.Exists( Properties.Settings.Default.DocFolder + "\\" + link ) )
						XmlUtils.AddChildNode(elem, "ref", link);
				}
			}
		}

		/// <summary>
		/// Saves only when a node is selected, a file is open and the node has a file. True means a
		/// save was started for that node's file.
		/// </summary>
		private bool saveFile()
		{
			TreeNode tn = menuTreeView.SelectedNode;

			if( tn != null && _bFileOpened && isNodeWithFile(tn) )
			{
				string fileName = Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(tn);

				saveFile(fileName);

				return true;
			}

			return false;
		}

		private string saveFileToString()
		{
			return saveFile(null, false);
		}

		private void saveFile(string fileName)
		{
			saveFile(fileName, false);
		}

		/// <summary>
		/// A null name means serialize to a string: nothing is written and the XML text is
		/// returned. A name whose file does not exist returns "" without writing, so this path
		/// never creates new files. Ref links are processed only for file saves, and a file save
		/// returns "".
		/// </summary>
		private string saveFile(string fileName, bool writeXsl)
		{
			bool bFile = (fileName != null);

			if( bFile && !File.Exists(fileName) )
				return "";

			XmlDocument xmlDoc = createNewXmlDocument(writeXsl);

			saveFieldsToXmlDocument(xmlDoc);

			string text = "";

			if( bFile )
			{
				// process ref links if saved to file
				processRefLinks( xmlDoc.SelectSingleNode("xml/file") );

				saveXmlDocumentTo(xmlDoc, fileName);
			}
			else
			{
				text = xmlDoc.InnerXml;
			}
			return text;
		}

		private void saveFieldsToXmlDocument(XmlDocument xmlDoc)
		{
			XmlElement xmlNode = xmlDoc.CreateElement("xml");

			XmlElement xmlElementFile = createXmlElementFile(xmlDoc);

			xmlNode.AppendChild(xmlElementFile);

			xmlDoc.AppendChild(xmlNode);
		}

		/// <summary>
		/// Children are appended in a fixed order: title, breadcrumbs, description, samples,
		/// see-also. The signature, exceptions and remarks are added only when checkBoxDescription
		/// is checked.
		/// </summary>
		private XmlElement createXmlElementFile(XmlDocument xmlDoc)
		{
			XmlElement xe = xmlDoc.CreateElement("file");

			appendXmlElementTitle(xe);

			
			appendBreadcrumbs(xe);

			appendXmlElementDescription(xe);
			
			appendXmlElementSamples(xe);
			appendXmlElementSeealso(xe);

			if( checkBoxDescription.Checked )
			{
				appendXmlElementSignature(xe);
				appendXmlElementExceptions(xe);
				appendXmlElementRemarks(xe);
			}

			return xe;
		}

		/// <summary>
		/// Walks up from the selected node, collecting each ancestor that has a file, and stops
		/// below the first top-level node. Ancestors without a file are skipped. Paths are made
		/// relative to the current file's folder. For example, with Top &gt; Guide(guide file) &gt;
		/// API(no file) &gt; Foo selected, API is skipped, Guide is kept, and the walk stops at
		/// Guide. If the current node has no file, nothing is appended.
		/// </summary>
		private void appendBreadcrumbs(XmlElement xmlElementFile)
		{
			XmlElement xmlBreadcrumbs = xmlElementFile.OwnerDocument.CreateElement("breadcumbs");

			string currFilePath = getFileFromNodeTag(menuTreeView.SelectedNode);

			if( currFilePath.Length == 0 )
				return;

			string currFullFolder = Path.GetDirectoryName(Properties.Settings.Default.DocFolder + "\\" + currFilePath);
	
			ArrayList alNames = new ArrayList();

			for( TreeNode tn = menuTreeView.SelectedNode; tn.Parent != null && tn.Parent != menuTreeView.Nodes[0]; tn = tn.Parent )
			{
				TextPair tp;
				tp.Name = tn.Parent.Text;

				string filePath = getFileFromNodeTag(tn.Parent);
				if( filePath.Length > 0 )
				{
					string fullFilePath = Properties.Settings.Default.DocFolder + "\\" + filePath;
					tp.Path = Utils.MakeRelPath(currFullFolder, fullFilePath);
					alNames.Add(tp);
				}
			}

			if( alNames.Count > 0 )
			{
				// The walk collects nearest ancestors first, so the list is reversed to put the
				// outermost first.
				alNames.Reverse();

				string xml = "";
	
				for( int i=0; i<alNames.Count; i++ )
				{
					TextPair tp = (TextPair)alNames[i];

					// The markup is built as a string and set through InnerXml, so path and name
					// are escaped here.
					xml += "<link file=\"" + System.Security.SecurityElement.Escape(tp.Path) + "\">";
					xml += "<text>" + System.Security.SecurityElement.Escape(tp.Name) + "</text></link>";

					// The " :: " separator goes only between links, never after the last one.
					if( i < alNames.Count-1 )
						xml += "<text> :: </text>";
				}

				xmlBreadcrumbs.InnerXml = xml;
 
				XmlUtils.AppendChildToElement(xmlElementFile, xmlBreadcrumbs);
			}
		}

		private void appendXmlElementSignature(XmlElement xmlElementFile)
		{
			XmlElement xmlElementSignature = xmlElementFile.OwnerDocument.CreateElement("signature");

			appendXmlElementSignatureBody(xmlElementSignature);

			XmlUtils.AppendChildToElement(xmlElementFile, xmlElementSignature);
		}

		/// <summary>
		/// The element is named after the object kind. Property gets an access attribute. Every
		/// kind gets mod1, and all but delegate get mod2. Function, property and delegate get a
		/// return element, while event and variable get a type element. Function and delegate get
		/// parameters. Any other kind, such as the class kinds from comboBoxClassType, gets bases.
		/// </summary>
		private void appendXmlElementSignatureBody(XmlElement signature)
		{
			string xmlElementType = getCurrentObjectTypeName();

			XmlElement xmlElementObject = signature.OwnerDocument.CreateElement(xmlElementType);

			if( xmlElementType == "property" )
				appendAccessAttribute(xmlElementObject);

			appendXmlElementMod1(xmlElementObject);
			
			if( xmlElementType != "delegate" )
				appendXmlElementMod2(xmlElementObject);
			
			appendXmlElementName(xmlElementObject);

			if( xmlElementType == "function" || xmlElementType == "property" || xmlElementType == "delegate" )
				appendXmlElementReturn(xmlElementObject);
			else if( xmlElementType == "event" || xmlElementType == "variable" )
				appendXmlElementType(xmlElementObject);

			if( xmlElementType == "function" || xmlElementType == "delegate" )
				appendXmlElementParameters(xmlElementObject);
			else if( xmlElementType != "property" && xmlElementType != "event" && xmlElementType != "variable" )
				appendXmlElementBases(xmlElementObject);

			XmlUtils.AppendChildToElement(signature, xmlElementObject);
		}

		/// <summary>
		/// A base element is kept only if it received at least one attribute.
		/// </summary>
		private void appendXmlElementBases(XmlElement signatureBody)
		{
			XmlElement xmlElementBases = signatureBody.OwnerDocument.CreateElement( "bases" );

			for( int i=0; i<m_Bases.Count; i++ )
			{
				Base mybase = (Base)m_Bases[i];

				XmlElement xmlElementObject = createXmlElementBase(mybase, signatureBody.OwnerDocument);
				if( xmlElementObject.Attributes.Count > 0 )
					xmlElementBases.AppendChild(xmlElementObject);
			}

			XmlUtils.AppendChildToElement(signatureBody, xmlElementBases);
		}

		private XmlElement createXmlElementBase(Base b, XmlDocument xmlDocument)
		{
			XmlElement xmlElementBase = xmlDocument.CreateElement("base");

			XmlUtils.AddXmlAttribute(xmlElementBase, "type", b.BaseType);
			XmlUtils.AddXmlAttribute(xmlElementBase, "file", b.BaseLink);

			return xmlElementBase;
		}

		/// <summary>
		/// Every parameter is written in list order, with its description as inner text.
		/// </summary>
		private void appendXmlElementParameters(XmlElement signatureBody)
		{
			XmlElement xmlElementParams = signatureBody.OwnerDocument.CreateElement("parameters");

			for( int i=0; i<m_Parameters.Count; i++ )
			{
				Parameter p = (Parameter)m_Parameters[i];

				XmlElement xmlElementParam = createXmlElementParameter(p, signatureBody.OwnerDocument);
				XmlUtils.AppendChildToElement(xmlElementParams, xmlElementParam);
			}

			XmlUtils.AppendChildToElement(signatureBody, xmlElementParams);
		}

		private XmlElement createXmlElementParameter(Parameter p, XmlDocument xmlDocument)
		{
			XmlElement xmlElementParam = xmlDocument.CreateElement("parameter");

			XmlUtils.AddXmlAttribute(xmlElementParam, "name", p.ParamName);
			XmlUtils.AddXmlAttribute(xmlElementParam, "type", p.ParamType);
			XmlUtils.AddXmlAttribute(xmlElementParam, "file", p.ParamLink);

			XmlUtils.SetXmlInnerText(xmlElementParam, p.ParamDescr);

			return xmlElementParam;
		}

		/// <summary>
		/// The file attribute comes from the type-file combo box. The typed type name becomes the
		/// inner text.
		/// </summary>
		private void appendXmlElementType(XmlElement signatureBody)
		{
			XmlElement xmlElementObject = signatureBody.OwnerDocument.CreateElement("type");

			XmlUtils.AddXmlAttribute(xmlElementObject, "file", getFileFromCombobox(comboBoxVarTypeFile));

			string propType = comboBoxVarType.InternalText;

			XmlUtils.SetXmlInnerText(xmlElementObject, propType);

			XmlUtils.AppendChildToElement(signatureBody, xmlElementObject);
		}

		/// <summary>
		/// The return type comes from comboBoxMethodType, and the return description text is turned
		/// into the element's content by makeArticle.
		/// </summary>
		private void appendXmlElementReturn(XmlElement signatureBody)
		{
			XmlElement xmlElementReturn = signatureBody.OwnerDocument.CreateElement("return");
			
			string funcReturnType = comboBoxMethodType.InternalText;
			XmlUtils.AddXmlAttribute(xmlElementReturn, "type", funcReturnType);
			XmlUtils.AddXmlAttribute(xmlElementReturn, "file", getFileFromCombobox(comboBoxReturnFile));

			makeArticle( getDhtmlText(webBrowser3Return), xmlElementReturn ); 
			
			XmlUtils.AppendChildToElement(signatureBody, xmlElementReturn);
		}

		private void appendXmlElementMod2(XmlElement signatureBody)
		{
			XmlUtils.AddChildNode(signatureBody, "mod2", comboBoxMethodMod2.InternalText);
		}

		private void appendXmlElementMod1(XmlElement signatureBody)
		{
			XmlUtils.AddChildNode(signatureBody, "mod1", comboBoxMethodMod1.InternalText);
		}

		private void appendXmlElementName(XmlElement signatureBody)
		{
			XmlUtils.AddChildNode(signatureBody, "name", textBoxMethodName.InternalText);
		}

		/// <summary>
		/// When neither the Read nor the Write radio button is checked, the value is "full".
		/// </summary>
		private void appendAccessAttribute(XmlElement signatureBody)
		{
			XmlAttribute accessAttr = signatureBody.OwnerDocument.CreateAttribute("access");
			if( radioButtonRead.Checked )
				accessAttr.Value = "read";
			else if( radioButtonWrite.Checked )
				accessAttr.Value = "write";
			else
				accessAttr.Value = "full";
			signatureBody.Attributes.Append( accessAttr );
		}

		/// <summary>
		/// A function whose mod2 text is "delegate" is reported as "delegate". For a class with no
		/// kind selected, the first entry is selected in the UI and its text is used. With no radio
		/// button checked, the result is null.
		/// </summary>
		private string getCurrentObjectTypeName()
		{
			string objectTypeName = null;

			if( radioButtonFunc.Checked )
			{
				objectTypeName = "function";
				if( this.comboBoxMethodMod2.InternalText == "delegate" )
					objectTypeName = "delegate";
			}
			else if( radioButtonProp.Checked )
				objectTypeName = "property";
			else if( radioButtonEvent.Checked )
				objectTypeName = "event";
			else if( radioButtonVar.Checked )
				objectTypeName = "variable";
			else if( radioButtonClass.Checked )
			{
				if( comboBoxClassType.SelectedIndex == -1 )
					comboBoxClassType.SelectedIndex = 0;
				objectTypeName = comboBoxClassType.Text;
			}

			return objectTypeName;
		}

		/// <summary>
		/// Every exception is written in list order. Each condition is converted from its stored
		/// DHTML into article content.
		/// </summary>
		private void appendXmlElementExceptions(XmlElement xmlElementFile)
		{
			XmlElement xmlElementExceptions = xmlElementFile.OwnerDocument.CreateElement("exceptions");
			
			for( int i=0; i<m_Exceptions.Count; i++ )
			{
				ExceptionItem ex = (ExceptionItem)m_Exceptions[i];

				XmlElement xmlElementException = createXmlElementException(ex, xmlElementFile.OwnerDocument);
				XmlUtils.AppendChildToElement(xmlElementExceptions, xmlElementException);
			}
			
			XmlUtils.AppendChildToElement(xmlElementFile, xmlElementExceptions);
		}

		private XmlElement createXmlElementException(ExceptionItem ex, XmlDocument xmlDocument)
		{
			XmlElement xmlElementException = xmlDocument.CreateElement("exception");

			XmlUtils.AddXmlAttribute(xmlElementException, "type", ex.ExceptionType);
			XmlUtils.AddXmlAttribute(xmlElementException, "file", ex.ExceptionFile);

			makeArticle( getDhtmlText(ex.ExceptionCond), xmlElementException ); 

			return xmlElementException;
		}

		/// <summary>
		/// Remarks come from webBrowser2Remarks and are converted to article content inside
		/// &lt;remarks&gt;.
		/// </summary>
		private void appendXmlElementRemarks(XmlElement xmlElementFile)
		{
			XmlElement xmlElementRemarks = xmlElementFile.OwnerDocument.CreateElement("remarks");

			makeArticle( getDhtmlText(webBrowser2Remarks), xmlElementRemarks ); 

			XmlUtils.AppendChildToElement(xmlElementFile, xmlElementRemarks);
		}

		/// <summary>
		/// Each see-also entry becomes a child element in list order. The &lt;seealso&gt; element
		/// is appended even when the list is empty.
		/// </summary>
		private void appendXmlElementSeealso(XmlElement xmlElementFile)
		{
			XmlElement xmlElementSeealso = xmlElementFile.OwnerDocument.CreateElement("seealso");

			for( int i=0; i<m_Seealso.Count; i++ )
			{
				Seealso see = (Seealso)m_Seealso[i];
				
				XmlElement xmlElementRef = createXmlElementRef(see, xmlElementFile.OwnerDocument);

				XmlUtils.AppendChildToElement(xmlElementSeealso, xmlElementRef);
			}

			XmlUtils.AppendChildToElement(xmlElementFile, xmlElementSeealso);
		}
		
  	}
}
