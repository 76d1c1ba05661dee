/*
 * Runs the editor toolbar's text, table, child-list and export actions. Simple editing buttons
 * forward one command to the active browser document and then refresh the toolbar. Table actions
 * climb from the current element to the nearest table, row or cell. When there is no current cell,
 * they test each cell against the text selection. Child lists walk the tree recursively and build
 * HTML rows or XML elements, each with a relative link, an icon index and a short description
 * taken from the child's XML file. Export fills an ExportForm from saved settings and shows it
 * modally, then writes the values back.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Win32;
using mshtml;
using NetSpell.SpellChecker.Dictionary;

namespace Squirrel
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Climbs from the element to the nearest p or h6, checking the element itself first and
		/// comparing tag names without regard to case. The result is null when the input is null or
		/// no ancestor matches, because the loop stops once parentElement returns null.
		/// </summary>
		private IHTMLElement getH6orPParent(IHTMLElement element)
		{
			if (element != null)
				while (element.tagName.ToLower() != "p" &&
					   element.tagName.ToLower() != "h6")
				{
					element = element.parentElement;
					if (element == null) break;
				}
			return element;
		}

		/// <summary>
		/// This handler and the list and indent handlers below each send one editing command to the
		/// active document and then refresh the toolbar, so button states follow the changed
		/// document.
		/// </summary>
		void toolStripButtonUndo_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Undo", false, null);
			refreshDhtmlToolbar();
		}
		
		void toolStripButtonRedo_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Redo", false, null);
			refreshDhtmlToolbar();
		}
		
		void toolStripButtonOrderedList_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("InsertOrderedList", false, null);
			refreshDhtmlToolbar();
		}
		
		void toolStripButtonUnorderedList_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("InsertUnorderedList", false, null);
			refreshDhtmlToolbar();
		}
		
		void toolStripButtonIndent_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Indent", false, null);
			refreshDhtmlToolbar();
		}
		
		void toolStripButtonOutdent_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Outdent", false, null);
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Replaces the selection with the selected tree node's child list as HTML. A control
		/// selection is replaced only when it holds exactly one element; a larger one is left
		/// unchanged. A text selection gets the markup pasted in place. Any exception, including a
		/// failed cast, shows the warning instead.
		/// </summary>
		void toolStripButtonInsertChildrenList_Click(object sender, EventArgs e)
		{
			IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
			object range = null;
			try
			{
				string childList = buildChildList(menuTreeView.SelectedNode, false);
				range = dhtmlSelection.createRange();
				// createRange gives a control range when an object is selected and a text range
				// otherwise; the else branch casts on that assumption.
				if (range is IHTMLControlRange)
				{
					IHTMLControlRange crange = (IHTMLControlRange)range;
					int rangeLen = crange.length;
					if (rangeLen == 1)
					{
						IHTMLElement elem = crange.item(0);
						elem.outerHTML = childList;
					}
				}
				else
				{
					IHTMLTxtRange selRange = (IHTMLTxtRange)range;
					selRange.pasteHTML(childList);
				}
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(
					"Can't insert children list in current selection.",
					"Warning",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Returns "" for a null node. The XML form wraps the entries in a childlist element. The
		/// HTML form is a table marked childlist="true", with a first caption row that spans the
		/// three columns written by makeHtmlChildString.
		/// </summary>
		private string buildChildList(TreeNode node, bool asXml)
		{
			string result = "";
			if (node != null)
			{
				// Child links are made relative to the parent node's own directory, so they
				// resolve from the parent's document.
				string strHomeDir = getNodesHomeDir(node);
				if (asXml)
				{
					result = "<childlist>";
					result += buildChildListFromNodes(node.Nodes, strHomeDir, asXml);
					result += "</childlist>";
				}
				else
				{
					result = "<table childlist=\"true\" style=\"background-color: #fefefe;\">";
					result += "<tr><td colspan=\"3\"><i><small>Auto generated list</small></i></td></tr>";
					result += buildChildListFromNodes(node.Nodes, strHomeDir, asXml);
					result += "</table>";
				}
			}
			return result;
		}

		/// <summary>
		/// Concatenates the entries of the nodes in collection order; an empty collection yields
		/// "".
		/// </summary>
		private string buildChildListFromNodes(TreeNodeCollection nodes,
											  string strHomeDir, bool asXml)
		{
			string result = "";
			foreach (TreeNode childNode in nodes)
			{
				result += buildChildListFromNode(childNode, strHomeDir, asXml);
			}
			return result;
		}

		/// <summary>
		/// Gives the directory of the node's file relative to DocFolder, with no leading backslash.
		/// Example with DocFolder "C:\Docs": "C:\Docs\a\b.xml" gives "C:\Docs\a", then "\a", then
		/// "a". A name with no backslash, such as "b.xml", gives "". A null or empty value from
		/// getFileFromNodeTag is returned unchanged.
		/// </summary>
		private string getNodesHomeDir(TreeNode node)
		{
			string s = getFileFromNodeTag(node);
			if (!string.IsNullOrEmpty(s))
			{
				int p = s.LastIndexOf('\\');
				if (p > -1)
				{
					s = s.Substring(0, p);
					if (s.StartsWith(Properties.Settings.Default.DocFolder))
						s = s.Substring(Properties.Settings.Default.DocFolder.Length);
					if (s.StartsWith("\\"))
						s = s.Substring(1);
				}
				else
				{
					s = "";
				}
			}
			return s;
		}

		/// <summary>
		/// A node with empty text contributes nothing, and neither do its descendants. A node
		/// without a file is passed through: its children are listed at this same level in its
		/// place, against the same home directory.
		/// </summary>
		private string buildChildListFromNode(TreeNode child,
											 string strHomeDir, bool asXml)
		{
			if (child.Text.Length == 0) return "";
				
			string result = "";
			string childFilePath = getFileFromNodeTag(child);
			if (string.IsNullOrEmpty(childFilePath))
			{
				result += buildChildListFromNodes(child.Nodes, strHomeDir, asXml);
			}
			else
			{
				// The icon is looked up from the full path under DocFolder before the path is
				// rewritten, because the relative form is only valid from strHomeDir.
				int childIconIndex = getIconIndex(Properties.Settings.Default.DocFolder + "\\" + childFilePath);
				childFilePath = Utils.MakeRelPath(strHomeDir, childFilePath);
				if (asXml)
				{
					result += makeXmlChildString(child.Text, childFilePath,
											   childIconIndex,
											   getShortDescription(child));
				}
				else
				{
					result += makeHtmlChildString(child.Text, childFilePath,
											   childIconIndex,
											   getShortDescription(child));
				}
			}
			return result;
		}

		/// <summary>
		/// Builds one table row with three cells: icon, link and description. The name and
		/// description are HTML-encoded; the href value is inserted as given.
		/// </summary>
		private string makeHtmlChildString(string childName,
										  string childFilePath,
										  int childIconIndex,
										  string childDescr)
		{
			string result = "<tr><td>";
			// The image source is a res: URL into the running executable, resolved by resource
			// name. For example, icon index 3 gives ".../I3.PNG".
			result += "<img src=\"res://" + Application.ExecutablePath + "/I" + childIconIndex + ".PNG\"/>";
			result += "</td>";
			result += "<td>";
			result += "<a href=\"" + childFilePath + "\">";
			result += System.Net.WebUtility.HtmlEncode(childName);
			result += "</a>";
			result += "</td>";
			result += "<td>";
			result += System.Net.WebUtility.HtmlEncode(childDescr);
			result += "</td></tr>\n";
			return result;
		}

		/// <summary>
		/// SecurityElement.Escape replaces the five XML special characters in the name and
		/// description. The file attribute value is inserted without escaping.
		/// </summary>
		private string makeXmlChildString(string childName,
										  string childFilePath,
										  int childIconIndex,
										  string childDescr)
		{
			string result = "<child icon=\"" + childIconIndex + "\"";
			result += " file=\"" + childFilePath + "\"";
			result += ">";
			result += "<name>" + System.Security.SecurityElement.Escape(childName) + "</name>";
			result += "<descr>" + System.Security.SecurityElement.Escape(childDescr) + "</descr>";
			result += "</child>" + "\n";
			return result;
		}

		/// <summary>
		/// Returns "" when the node has no file, the file does not exist under DocFolder, or
		/// loadXmlDocument returns null.
		/// </summary>
		private string getShortDescription(TreeNode node)
		{
			string result = "";
			string path = getFileFromNodeTag(node);
			if (!string.IsNullOrEmpty(path))
			{
				path = Properties.Settings.Default.DocFolder + "\\" + path;
				if (File.Exists(path))
				{
					XmlDocument xd = loadXmlDocument(path, true);
					if (xd != null)
					{
						result = getShortDescrFromXml(xd);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Removes the first childlist element and every table before flattening the text, so
		/// generated lists and tables do not end up in the description. The leading "//" searches
		/// the whole owning document, not only this node, and the removals change the loaded
		/// document in place.
		/// </summary>
		private string getShortDescrFromXmlNode(XmlNode xmlNode)
		{
			string result = "";
			XmlNode n = xmlNode.SelectSingleNode("//childlist");
			if (n != null)
			{
				n.ParentNode.RemoveChild(n);
			}
			XmlNodeList nl = xmlNode.SelectNodes("//table");
			foreach (XmlNode table in nl)
			{
				table.ParentNode.RemoveChild(table);
			}
			result = getNodeText(xmlNode);
			// Text longer than 100 characters is cut after the first period that is followed by
			// something other than a letter or digit. For "Version 1.2 adds X. More", the period
			// in "1.2" is skipped because '2' follows it, and the cut falls after "X.". The cut
			// may land beyond 100 characters.
			if (result.Length > 100)
			{
				int p = result.IndexOf('.');
				if (p == -1)
				{
					// With no period at all, the first 100 characters plus "..." are returned.
					return result.Substring(0, 100) + "...";
				}
				// If every period is followed by a letter or digit, or the only period is the last
				// character, the loop ends and the full text is returned.
				while ((p > -1) && (p < result.Length - 1))
				{
					if (!Char.IsLetterOrDigit(result[p + 1]))
					{
						return result.Substring(0, p + 1);
					}
					p = result.IndexOf('.', p + 1);
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the description from file/descriptionarticle under the document element; "" when
		/// that element is absent.
		/// </summary>
		private string getShortDescrFromXml(XmlDocument doc)
		{
			string result = "";
			XmlNode xmlNode = doc.DocumentElement.SelectSingleNode("file/descriptionarticle");
			if (xmlNode != null)
			{
				result = getShortDescrFromXmlNode(xmlNode);
			}
			return result;
		}

		/// <summary>
		/// Concatenates leaf texts depth first and appends a space after each leaf, so adjacent
		/// elements do not run together. For example, &lt;p&gt;a&lt;b&gt;b&lt;/b&gt;&lt;/p&gt;
		/// gives "a b ", with a trailing space.
		/// </summary>
		string getNodeText(XmlNode xmlNode)
		{
			string result = "";
			if (xmlNode.HasChildNodes)
			{
				foreach (XmlNode child in xmlNode.ChildNodes)
				{
					result += getNodeText(child);
				}
			}
			else
			{
				result = xmlNode.InnerText + " ";
			}
			return result;
		}

		/// <summary>
		/// Copy and Cut go to the browser's own commands, but Paste below does not.
		/// </summary>
		void toolStripButtonCopy_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Copy", false, null);
			refreshDhtmlToolbar();
		}

		void toolStripButtonCut_Click(object sender, EventArgs e)
		{
			getActiveDHTM().Document.ExecCommand("Cut", false, null);
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Paste acts only while the editor has focus. It inserts the clipboard as escaped plain
		/// text, so clipboard formatting is never brought in.
		/// </summary>
		void toolStripButtonPaste_Click(object sender, EventArgs e)
		{
			if (getActiveDHTM().Focused)
			{
				pastePlainText();
				refreshDhtmlToolbar();
			}
		}

		/// <summary>
		/// Climbs from the current element, starting with the element itself, to the nearest table;
		/// null when there is none. The cell and row helpers below work the same way for td/th and
		/// tr.
		/// </summary>
		HTMLTableClass getCurTableElement()
		{
			IHTMLElement elem = getCurHtmlElement();
			HTMLTableClass result = null;
			while (elem != null)
			{
				if (elem.tagName.ToLower() == "table")
				{
					result = (HTMLTableClass)elem;
					break;
				}
				elem = elem.parentElement;
			}
			return result;
		}

		HTMLTableCellClass getCurTableCellElement()
		{
			IHTMLElement elem = getCurHtmlElement();
			HTMLTableCellClass result = null;
			while (elem != null)
			{
				if (elem.tagName.ToLower() == "td" ||
					elem.tagName.ToLower() == "th")
				{
					result = (HTMLTableCellClass)elem;
					break;
				}
				elem = elem.parentElement;
			}
			return result;
		}

		HTMLTableRowClass getCurTableRowElement()
		{
			IHTMLElement elem = getCurHtmlElement();
			HTMLTableRowClass result = null;
			while (elem != null)
			{
				if (elem.tagName.ToLower() == "tr")
				{
					result = (HTMLTableRowClass)elem;
					break;
				}
				elem = elem.parentElement;
			}
			return result;
		}

		/// <summary>
		/// insertCell at the current cell's index places the new empty cell before the current one,
		/// which shifts right. The cast assumes the cell's parent is a row.
		/// </summary>
		void toolStripButtonAddCell_Click(object sender, EventArgs e)
		{
			HTMLTableCellClass curCell = getCurTableCellElement();
			if (curCell != null)
			{
				HTMLTableRowClass parentRow = (HTMLTableRowClass)curCell.parentElement;
				parentRow.insertCell(curCell.cellIndex);
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// The new row is inserted at the current row's index, so it goes above it. It gets as many
		/// cells as the current row has cell elements, with colspan not counted.
		/// </summary>
		void toolStripButtonAddRow_Click(object sender, EventArgs e)
		{
			HTMLTableRowClass curRow = getCurTableRowElement();
			if (curRow != null)
			{
				HTMLTableClass curTable = (HTMLTableClass)curRow.offsetParent;
				HTMLTableRowClass newRow = (HTMLTableRowClass)curTable.insertRow(
					curRow.rowIndex);
				int nCellsInRow = curRow.cells.length;
				for (int i = 0; i < nCellsInRow; i++)
				{
					newRow.insertCell(-1);
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Inserts a cell at the current cell's index in every row, left of the current column.
		/// Placement follows each row's cell index, so rows with spanning cells may not line up
		/// visually.
		/// </summary>
		void toolStripButtonAddColumn_Click(object sender, EventArgs e)
		{
			HTMLTableCellClass curCell = getCurTableCellElement();
			if (curCell != null)
			{
				int cellIndex = curCell.cellIndex;
				HTMLTableClass curTable = (HTMLTableClass)curCell.offsetParent;
				int curRowsCount = curTable.rows.length;
				for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
				{
					HTMLTableRowClass row = (HTMLTableRowClass)curTable.rows.item(rowIt, rowIt);
					row.insertCell(cellIndex);
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// With the caret in a cell, only that cell is deleted. Otherwise every cell inside the
		/// text selection is deleted. Rows left empty are removed, and an emptied table is removed
		/// too. Exceptions are ignored.
		/// </summary>
		void toolStripButtonDelCells_Click(object sender, EventArgs e)
		{
			HTMLTableCellClass curCell = getCurTableCellElement();
			HTMLTableClass curTable = getCurTableElement();
			if (curCell != null)
			{
				HTMLTableRowClass curRow = (HTMLTableRowClass)curCell.parentElement;
				curRow.deleteCell(curCell.cellIndex);
			}
			else if (curTable != null)
			{
				IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
				object range = null;
				try
				{
					range = dhtmlSelection.createRange();
					if (!(range is IHTMLControlRange))
					{
						IHTMLTxtRange selRange = (IHTMLTxtRange)range;
						int curRowsCount = curTable.rows.length;
						for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
						{
							HTMLTableRowClass row = (HTMLTableRowClass)curTable.rows.item(rowIt, rowIt);
							int cellsInRow = row.cells.length;
							for (int cellIt = 0; cellIt < cellsInRow; cellIt++)
							{
								HTMLTableCellClass cell = (HTMLTableCellClass)row.cells.item(cellIt, cellIt);
								IHTMLTxtRange cellRange = createTxtRangeFromElement(cell);
								if (selRange.inRange(cellRange))
								{
									// After a delete, the next cell moves into this index, so the
									// counter and limit step back to recheck it. Example: cells A,
									// B, C with A and B selected: A at 0 is deleted, B moves to 0
									// and is deleted, then C at 0 fails the test.
									row.deleteCell(cellIt);
									cellIt--;
									cellsInRow--;
								}
							}
							if (row.cells.length == 0)
							{
								curTable.deleteRow(rowIt);
								rowIt--;
								curRowsCount--;
							}
						}
						// The caret goes to the start of the table, or to the element just before
						// it once the table is gone.
						IHTMLElement toFocus = curTable;
						if (curTable.rows.length == 0)
						{
							// previousSibling is read before outerHTML is cleared, because the
							// table is detached afterwards. A missing or non-element sibling makes
							// the cast or range creation throw, which the catch ignores.
							toFocus = (IHTMLElement)curTable.previousSibling;
							curTable.outerHTML = "";
						}
						IHTMLTxtRange rng = createTxtRangeFromElement(toFocus);
						// collapse(true) shrinks the range to its start, and select makes that the
						// visible caret.
						rng.collapse(true);
						rng.select();
					}
				}
				catch (Exception)
				{
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Deletes the current row. With no current row, it deletes each row that has any cell in
		/// the selection; the break leaves the cell loop because the row no longer exists.
		/// </summary>
		void toolStripButtonDelRows_Click(object sender, EventArgs e)
		{
			HTMLTableRowClass curRow = getCurTableRowElement();
			HTMLTableClass curTable = getCurTableElement();
			if (curRow != null)
			{
				// A row found by climbing ancestors lies inside the table found by the same climb,
				// so curTable is set here.
				curTable.deleteRow(curRow.rowIndex);
			}
			else if (curTable != null)
			{
				IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
				object range = null;
				try
				{
					range = dhtmlSelection.createRange();
					if (!(range is IHTMLControlRange))
					{
						IHTMLTxtRange selRange = (IHTMLTxtRange)range;
						int curRowsCount = curTable.rows.length;
						for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
						{
							HTMLTableRowClass row = (HTMLTableRowClass)curTable.rows.item(rowIt, rowIt);
							int cellsInRow = row.cells.length;
							for (int cellIt = 0; cellIt < cellsInRow; cellIt++)
							{
								HTMLTableCellClass cell = (HTMLTableCellClass)row.cells.item(cellIt, cellIt);
								IHTMLTxtRange cellRange = createTxtRangeFromElement(cell);
								if (selRange.inRange(cellRange))
								{
									curTable.deleteRow(rowIt);
									rowIt--;
									curRowsCount--;
									break;
								}
							}
						}
						IHTMLElement toFocus = curTable;
						if (curTable.rows.length == 0)
						{
							toFocus = (IHTMLElement)curTable.previousSibling;
							curTable.outerHTML = "";
						}
						IHTMLTxtRange rng = createTxtRangeFromElement(toFocus);
						rng.collapse(true);
						rng.select();
					}
				}
				catch (Exception)
				{
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Deletes columns by cell index across all rows. In selection mode, a selected cell at
		/// index i removes index i from every row, and the counter steps back to recheck the cell
		/// that shifted in.
		/// </summary>
		void toolStripButtonDelColumns_Click(object sender, EventArgs e)
		{
			HTMLTableCellClass curCell = getCurTableCellElement();
			HTMLTableClass curTable = getCurTableElement();
			if (curCell != null)
			{
				deleteTableColumn(curTable, curCell.cellIndex);
			}
			else if (curTable != null)
			{
				IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
				object range = null;
				try
				{
					range = dhtmlSelection.createRange();
					if (!(range is IHTMLControlRange))
					{
						IHTMLTxtRange selRange = (IHTMLTxtRange)range;
						int curRowsCount = curTable.rows.length;
						for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
						{
							HTMLTableRowClass row = (HTMLTableRowClass)curTable.rows.item(rowIt, rowIt);
							int cellsInRow = row.cells.length;
							for (int cellIt = 0; cellIt < cellsInRow; cellIt++)
							{
								HTMLTableCellClass cell = (HTMLTableCellClass)row.cells.item(cellIt, cellIt);
								IHTMLTxtRange cellRange = createTxtRangeFromElement(cell);
								if (selRange.inRange(cellRange))
								{
									deleteTableColumn(curTable, cellIt);
									cellIt--;
									cellsInRow--;
								}
							}
							if (row.cells.length == 0)
							{
								curTable.deleteRow(rowIt);
								rowIt--;
								curRowsCount--;
							}
						}
						IHTMLElement toFocus = curTable;
						if (curTable.rows.length == 0)
						{
							toFocus = (IHTMLElement)curTable.previousSibling;
							curTable.outerHTML = "";
						}
						IHTMLTxtRange rng = createTxtRangeFromElement(toFocus);
						rng.collapse(true);
						rng.select();
					}
				}
				catch (Exception)
				{
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Removes the cell at columnIndex from each row; the index counts cells and does not
		/// account for colspan.
		/// </summary>
		void deleteTableColumn(HTMLTableClass table, int columnIndex)
		{
			int curRowsCount = table.rows.length;
			for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
			{
				HTMLTableRowClass row = (HTMLTableRowClass)table.rows.item(rowIt, rowIt);
				row.deleteCell(columnIndex);
			}
		}
		
		/// <summary>
		/// Adds one to the colspan of the cell at columnIndex in each row except the one whose
		/// rowIndex equals rowSkipIndex.
		/// </summary>
		void increaseTableColumnColSpan(HTMLTableClass table, int columnIndex, int rowSkipIndex)
		{
			int curRowsCount = table.rows.length;
			for (int rowIt = 0; rowIt < curRowsCount; rowIt++)
			{
				HTMLTableRowClass row = (HTMLTableRowClass)table.rows.item(rowIt, rowIt);
				if (rowSkipIndex != row.rowIndex)
				{
					HTMLTableCellClass cell = (HTMLTableCellClass)row.cells.item(columnIndex, columnIndex);
					int curColSpan = Convert.ToInt32(cell.getAttribute("colspan", 0));
					cell.setAttribute("colspan", curColSpan + 1, 0);
				}
			}
		}

		/// <summary>
		/// A cell with colspan above 1 gives up one column to a new cell on its right, so the row
		/// width stays the same. Otherwise a new cell is added and the same-index cell in every
		/// other row is widened. Example: in a 2x2 table, splitting cell (0,0) gives row 0 three
		/// cells and row 1's first cell colspan 2.
		/// </summary>
		void toolStripButtonSplitCell_Click(object sender, EventArgs e)
		{
			HTMLTableCellClass curCell = getCurTableCellElement();
			if (curCell != null)
			{
				int curSpan = Convert.ToInt32(curCell.getAttribute("colspan", 0));
				if (curSpan > 1)
				{
					curCell.setAttribute("colspan", curSpan - 1, 0);
					HTMLTableRowClass row = (HTMLTableRowClass)curCell.parentElement;
					row.insertCell(curCell.cellIndex + 1);
				}
				else
				{
					HTMLTableClass curTable = (HTMLTableClass)curCell.offsetParent;
					HTMLTableRowClass curRow = (HTMLTableRowClass)curCell.parentElement;
					curRow.insertCell(curCell.cellIndex + 1);
					increaseTableColumnColSpan(curTable, curCell.cellIndex, curRow.rowIndex);
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Within the current row, the first selected cell takes in the HTML of each later selected
		/// cell, joined by a space. The absorbed cells are deleted, and their colspans are added to
		/// the first cell. Example: with spans 1, 1, 2 all selected, deltaSpan is 3 and the first
		/// cell ends with colspan 4.
		/// </summary>
		void toolStripButtonMergeCells_Click(object sender, EventArgs e)
		{
			HTMLTableRowClass curRow = getCurTableRowElement();
			if (curRow != null)
			{
				IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
				object range = null;
				try
				{
					range = dhtmlSelection.createRange();
					if (!(range is IHTMLControlRange))
					{
						IHTMLTxtRange selRange = (IHTMLTxtRange)range;
						int cellsInRow = curRow.cells.length;
						HTMLTableCellClass firstSelectedCell = null;
						int deltaSpan = 0;
						for (int cellIt = 0; cellIt < cellsInRow; cellIt++)
						{
							HTMLTableCellClass cell = (HTMLTableCellClass)curRow.cells.item(cellIt, cellIt);
							IHTMLTxtRange cellRange = createTxtRangeFromElement(cell);
							if (selRange.inRange(cellRange))
							{
								if (firstSelectedCell == null)
								{
									firstSelectedCell = cell;
								}
								else
								{
									firstSelectedCell.innerHTML = 
										firstSelectedCell.innerHTML + " " +
										cell.innerHTML;
									int curSpan = Convert.ToInt32(cell.getAttribute("colspan", 0));
									curRow.deleteCell(cellIt);
									cellIt--;
									cellsInRow--;
									deltaSpan += curSpan;
								}
							}
						}
						if (deltaSpan > 0)
						{
							int curSpan = Convert.ToInt32(firstSelectedCell.getAttribute("colspan", 0));
							firstSelectedCell.setAttribute("colspan", curSpan + deltaSpan, 0);
						}
						IHTMLTxtRange rng = createTxtRangeFromElement(firstSelectedCell);
						rng.collapse(true);
						rng.select();
					}
				}
				catch (Exception)
				{
				}
			}
			refreshDhtmlToolbar();
		}

		/// <summary>
		/// Pumps the message loop until the browser is Complete and not busy. _bWaitingDhtml is
		/// true only while DoEvents runs inside this loop. Returns the trimmed body innerHTML, or
		/// "" when there is no browser, document or body.
		/// </summary>
		private string getRawDhtmlText(WebBrowser b)
		{
			if (b == null) return "";
			Cursor oldCursor = Cursor;
			while (
				b.ReadyState != WebBrowserReadyState.Complete ||
				b.IsBusy
				)
			{
				_bWaitingDhtml = true;
				Application.DoEvents();
				_bWaitingDhtml = false;
			}
			Cursor = oldCursor;
			if (b.Document == null || b.Document.Body == null) return "";
			string txt = b.Document.Body.InnerHtml ?? "";
            
			return txt.Trim();
		}
        

		/// <summary>
		/// Both overloads pass null for the other source, so the text comes either from the browser
		/// or from src.
		/// </summary>
		private string getDhtmlText(string src)
		{
			return getDhtmlText(null, src);
		}

		private string getDhtmlText(WebBrowser b)
		{
			return getDhtmlText(b, null);
		}

		/// <summary>
		/// Returns "" when the markup has no visible content. After all tags and &amp;#160; are
		/// stripped, only whitespace may remain and no &lt;img may appear. For example,
		/// "&lt;p&gt;&amp;#160;&lt;/p&gt;" gives "", while text or an image keeps the converted
		/// markup.
		/// </summary>
		private string getDhtmlText(WebBrowser b, string src)
		{
			string txt = "";
			if (b != null)
			{
				txt += getRawDhtmlText(b);
			}
			else
			{
				txt += src;
			}

// Convert all <.*> into </.*>
			txt = RegExUtils.ConvertHtmlTagsToXml(txt);
			string resStr = Regex.Replace(txt, "<[^>]+>", "", RegexOptions.Singleline);
			resStr = resStr.Replace("&#160;", "");
			resStr = resStr.Trim();
			// The "<img" check is case-sensitive and runs on the converted markup, not on the
			// stripped text.
			if (resStr.Length > 0 || txt.IndexOf("<img") != -1)
			{
				return txt;
			}
			else
				return "";
		}

		/// <summary>
		/// Pastes the escaped clipboard text over a text selection, or over a control selection
		/// only when that selection has exactly one element. Other cases and all exceptions do
		/// nothing.
		/// </summary>
		private void pastePlainText()
		{
			IHTMLSelectionObject dhtmlSelection = getActiveDHTMSelection();
			object range = null;
			try
			{
				string clText = getClipboardPlainText();
				range = dhtmlSelection.createRange();
				if (range is IHTMLTxtRange)
				{
					IHTMLTxtRange selRange = (IHTMLTxtRange)range;
					selRange.pasteHTML(clText);
				}
				else if (range is IHTMLControlRange)
				{
					IHTMLControlRange crange = (IHTMLControlRange)range;
					int rangeLen = crange.length;
					if (rangeLen == 1)
					{
						IHTMLElement elem = crange.item(0);
						elem.outerHTML = clText;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Ampersands and angle brackets are escaped so that pasteHTML inserts the clipboard text
		/// as literal text and not as markup. Only CRLF pairs become line breaks.
		/// </summary>
		private string getClipboardPlainText()
		{
			string s = Clipboard.GetText();
			// Ampersands are escaped first; otherwise the &lt; and &gt; added next would turn into
			// &amp;lt; and &amp;gt;.
			s = s.Replace("&", "&amp;");
			s = s.Replace("<", "&lt;");
			s = s.Replace(">", "&gt;");
			// A lone \n or \r is left unchanged.
			s = s.Replace("\r\n", "<br/>");
			return s;
		}

		/// <summary>
		/// Returns when the root has no child nodes, matching updateExportButton. Unsaved changes
		/// are saved first, so the export reads current files. The message filter's focus flag is
		/// cleared while the modal dialog is open and restored afterwards. Settings are saved
		/// however the dialog closes.
		/// </summary>
		private void toolStripButtonExport_Click(object sender, EventArgs e)
		{
			if (menuTreeView.Nodes[0].Nodes.Count == 0) return;
			if (needSave())
				saveFile();
			ExportForm expForm = prepareExportForm();
			if (expForm != null)
			{
				bool oldCheck = msgFilter.IsDhtmlFocused;
				msgFilter.IsDhtmlFocused = false;
				expForm.ShowDialog(this);
				msgFilter.IsDhtmlFocused = oldCheck;
				saveExportSettings(expForm);
				expForm.Dispose();
			}
		}

		/// <summary>
		/// Paths to templates under DocFolder are stored relative to it through cropDocFolder;
		/// output paths are stored as given.
		/// </summary>
		private void saveExportSettings(ExportForm ef)
		{
			Properties.Settings.Default.ExportDocTitle = ef.DocTitle;
			Properties.Settings.Default.ExportHtmlContainerPath = cropDocFolder(ef.HtmlContainerPath);
			Properties.Settings.Default.ExportXslMenuPath = cropDocFolder(ef.XslMenuPath);
			Properties.Settings.Default.ExportXslFilePathChm = cropDocFolder(ef.XslFilePathChm);
			Properties.Settings.Default.ExportXslFilePathHtml = cropDocFolder(ef.XslFilePathHtml);
			Properties.Settings.Default.ExportOutChmPath = ef.OutChmPath;
			Properties.Settings.Default.ExportOutHtmlPath = ef.OutHtmlPath;
			Properties.Settings.Default.ExportDefaultDocName = ef.DefaultDoc.Name;
			Properties.Settings.Default.ExportDefaultDocPath = ef.DefaultDoc.Path;
			Properties.Settings.Default.ExportChmChecked = ef.ChmChecked;
			Properties.Settings.Default.ExportHtmlChecked = ef.HtmlChecked;
			Properties.Settings.Default.ExportOpenChmChecked = ef.OpenChmChecked;
			Properties.Settings.Default.ExportOpenHtmlChecked = ef.OpenHtmlChecked;
			Properties.Settings.Default.ExportBuildFullMenu = ef.BuildFullMenuChecked;
		}

		/// <summary>
		/// Example with DocFolder "C:\Docs": "C:\Docs\t.xsl" becomes "t.xsl". Replace removes every
		/// occurrence of the prefix, not only the leading one.
		/// </summary>
		private string cropDocFolder(string path)
		{
			string leadPath = Properties.Settings.Default.DocFolder + "\\";
			if (path.StartsWith(leadPath))
			{
				path = path.Replace(leadPath, "");
			}
			return path;
		}

		/// <summary>
		/// Returns null after a warning when doc2chm.exe is not next to the application executable;
		/// the caller then skips the dialog. Settings are loaded after the executable path is set,
		/// and the default-document list comes last.
		/// </summary>
		private ExportForm prepareExportForm()
		{
			ExportForm result = new ExportForm();

			result.DocFolderPath = Path.GetFullPath(Properties.Settings.Default.DocFolder);
			string doc2chmPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\doc2chm.exe";

			if (!File.Exists(doc2chmPath))
			{
				System.Windows.Forms.MessageBox.Show(
					"File \"" + doc2chmPath + "\" is not found.",
					"Warning",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Warning);
				return null;
			}
			result.ExecutablePath = doc2chmPath;
			loadExportSettings(result);
			TextPair[] defDocs = makeProjFilesArray();
			result.setDefaultDocs(defDocs);
			return result;
		}

		/// <summary>
		/// An empty setting falls back to defPath, and any result not already under DocFolder + "\"
		/// gets that prefix. This reverses cropDocFolder. Example: "" with "_TemplateMenu.xsl"
		/// gives "C:\Docs\_TemplateMenu.xsl".
		/// </summary>
		private string loadPathFromSettings(string path, string defPath)
		{
			string result = "";
			if (string.IsNullOrEmpty(path))
			{
				result = defPath;
			}
			else
			{
				result = path;
			}
			if (!result.StartsWith(Properties.Settings.Default.DocFolder + "\\"))
			{
				result = Properties.Settings.Default.DocFolder + "\\" + result;
			}
			return result;
		}

		private void loadExportSettings(ExportForm ef)
		{
			ef.XslFilePathChm = loadPathFromSettings(Properties.Settings.Default.ExportXslFilePathChm, "_TemplateMSDN.xsl");
			ef.XslFilePathHtml = loadPathFromSettings(Properties.Settings.Default.ExportXslFilePathHtml, "_TemplateMSDN_HTML2Pilots.xsl");
			ef.XslMenuPath = loadPathFromSettings(Properties.Settings.Default.ExportXslMenuPath, "_TemplateMenu.xsl");
			ef.HtmlContainerPath = loadPathFromSettings(Properties.Settings.Default.ExportHtmlContainerPath, "_Html2PilotsTemplate.htm");
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportOutChmPath))
			{
				ef.OutChmPath = Properties.Settings.Default.ExportOutChmPath;
			}
			else
			{
				// Nodes[0].Nodes[0] needs at least one top-level item; the guard in the export
				// click handler makes sure of that before this runs.
				ef.OutChmPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
					+ "\\" + menuTreeView.Nodes[0].Nodes[0].Text + ".chm";
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportOutHtmlPath))
			{
				ef.OutHtmlPath = Properties.Settings.Default.ExportOutHtmlPath;
			}
			else
			{
				ef.OutHtmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
					+ "\\DocHTML";
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportDocTitle))
			{
				ef.DocTitle = Properties.Settings.Default.ExportDocTitle;
			}
			else
			{
				ef.DocTitle = "DocTitle";
			}
			// The name and path are each replaced only when their setting is non-empty; otherwise
			// the TextPair.Empty values remain.
			TextPair defDoc = TextPair.Empty;
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportDefaultDocName))
			{
				defDoc.Name = Properties.Settings.Default.ExportDefaultDocName;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.ExportDefaultDocPath))
			{
				defDoc.Path = Properties.Settings.Default.ExportDefaultDocPath;
			}
			ef.DefaultDoc = defDoc;
			ef.ChmChecked = Properties.Settings.Default.ExportChmChecked;
			ef.HtmlChecked = Properties.Settings.Default.ExportHtmlChecked;
			ef.OpenChmChecked = Properties.Settings.Default.ExportOpenChmChecked;
			ef.OpenHtmlChecked = Properties.Settings.Default.ExportOpenHtmlChecked;
			ef.BuildFullMenuChecked = Properties.Settings.Default.ExportBuildFullMenu;
		}


		/// <summary>
		/// Passes _Menu.xml, _Types.xml and each file named in the menu, all under DocFolder, to
		/// Utils.svnAddFile. It then calls Utils.svnProceed with the TrackSvn setting.
		/// </summary>
		private void toolStripButtonSvnProcess_Click(object sender, EventArgs e)
		{
			Utils.svnAddFile(Properties.Settings.Default.DocFolder + "\\_Menu.xml");
			Utils.svnAddFile(Properties.Settings.Default.DocFolder + "\\_Types.xml");
			ArrayList files = getAllMenuFiles();
			foreach (string file in files)
			{
				Utils.svnAddFile(Properties.Settings.Default.DocFolder + "\\" + file);
			}
			Utils.svnProceed(Properties.Settings.Default.TrackSvn);
		}

		/// <summary>
		/// Collects the file attribute of every node element in _Menu.xml, at any depth. If loading
		/// or reading fails, a message is shown and the list gathered so far is returned, which is
		/// empty when Load itself failed.
		/// </summary>
		private ArrayList getAllMenuFiles()
		{
			ArrayList result = new ArrayList();
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(Properties.Settings.Default.DocFolder + "\\_Menu.xml");
				XmlNodeList nl = doc.SelectNodes("//node[@file]");
				foreach (XmlNode node in nl)
				{
					result.Add(node.Attributes["file"].Value);
				}
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(
					"Menu file is corrupted.",
					"Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
			}
			return result;
		}

		/// <summary>
		/// Export is enabled only when the root has child nodes, the same condition the export
		/// handler checks.
		/// </summary>
		private void updateExportButton()
		{
			toolStripButtonExport.Enabled = menuTreeView.Nodes[0].Nodes.Count > 0;
		}
		
		private TextPair[] makeProjFilesArray()
		{
			return makeProjFilesArray(null);
		}
		
		/// <summary>
		/// Builds one or more entries for each top-level node under the root through
		/// addTextPairFromNode, passing aBaseDir, which is null from the overload above.
		/// </summary>
		private TextPair[] makeProjFilesArray(string aBaseDir)
		{
			List<TextPair> result = new List<TextPair>();
			if (menuTreeView.Nodes[0] != null && menuTreeView.Nodes[0].Nodes.Count > 0) {
				foreach (TreeNode node in menuTreeView.Nodes[0].Nodes) {
					addTextPairFromNode(node, result, aBaseDir);
				}
			}
			return result.ToArray();
		}
	}
}
