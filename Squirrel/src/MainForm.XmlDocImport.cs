/*
 * Builds the signature, parameter, base, return and title tree nodes for the member being edited,
 * fills type and modifier combo boxes from edited fields, and moves the shared article toolstrip
 * to the visible editor. It also imports an XML documentation file with doc/members/member entries
 * into one XML article per member plus a _Menu.xml tree. The import runs from importFromXML_Click
 * through ImportDocsFromXMLFile to buildFileFor for each member, which threads one menu document
 * through all calls. getChildrenListFromNode, writeSignatureFromNode and
 * getTypeAndFileFromParamString turn member ids into captions and relative links, rebuilding file
 * names with the same '_'-joined scheme as buildFileFor, so these naming rules must change
 * together. msgFilter.IsDhtmlFocused is cleared while modal dialogs are open, and panel visibility
 * decides which browser counts as active.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using System.Web;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace Squirrel
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region OpenSignatureNodes - Signature, Parameters, Bases, Return
		#region Create Signature Node

		/// <summary>
		/// Adds a "Signature" node whose children follow the member kind chosen by the radio
		/// buttons. A function gets Parameters and Return, a class only Bases, a property only
		/// Return, and any other kind an empty node. The node is bold once the name box has text,
		/// the same bold-means-filled rule the other node builders follow.
		/// </summary>
		private void createSignatureNode(ArrayList arr)
		{
			TreeNode signatureNode	= new TreeNode("Signature");
			if (!String.IsNullOrEmpty(textBoxMethodName.InternalText))
			{
				signatureNode.NodeFont	= new Font(fileTreeView.Font,FontStyle.Bold); 
			}
			if (radioButtonFunc.Checked)
			{
				createParametersNode(signatureNode.Nodes);
			}
			else if (radioButtonClass.Checked)
			{
				createBasesNode(signatureNode.Nodes);
			}
			if (radioButtonProp.Checked 
				|| radioButtonFunc.Checked)
			{
				createReturnNode(signatureNode.Nodes);
			}
			arr.Add(signatureNode);
		}

		/// <summary>
		/// Return is bold only when the return browser holds some raw HTML; an empty editor leaves
		/// the default font.
		/// </summary>
		private void createReturnNode(TreeNodeCollection tSignNodes)
		{
			TreeNode returnNode		= new TreeNode("Return");
			if (!String.IsNullOrEmpty(getRawDhtmlText(webBrowser3Return)) )
			{
				returnNode.NodeFont		= new Font(fileTreeView.Font,FontStyle.Bold); 
			}
			tSignNodes.Add(returnNode);

		}
		
		#endregion
	
		/// <summary>
		/// One child per m_Bases entry, in list order, labelled with its BaseType; each item is
		/// cast, so the list must hold only Base objects. Base children are never bolded.
		/// </summary>
		private void createBasesNode(TreeNodeCollection tSignNodes)
		{
			TreeNode basesNode		= new TreeNode("Bases");

			for (int i = 0; i < m_Bases.Count; i ++)
			{
				Base par		= (Base)m_Bases[i];
				basesNode.Nodes.Add(par.BaseType);
			}
			
			tSignNodes.Add(basesNode);
		}

		/// <summary>
		/// Each m_Parameters entry becomes a child labelled with its ParamName, bold when it has a
		/// description, so parameters still lacking text stand out.
		/// </summary>
		private void createParametersNode(System.Windows.Forms.TreeNodeCollection tSignNodes)
		{
			TreeNode paramNode		= new TreeNode("Parameters");
			
			for (int i = 0; i < m_Parameters.Count; i ++)
			{
				Parameter par		= (Parameter)m_Parameters[i];
				TreeNode tn			= new TreeNode();
				if (!String.IsNullOrEmpty(par.ParamDescr))
				{
					tn.NodeFont		= new Font(fileTreeView.Font,FontStyle.Bold); 
				}
				tn.Text				= par.ParamName;
				paramNode.Nodes.Add(tn);
			}
			
			tSignNodes.Add(paramNode);
		}
		#endregion

		/// <summary>
		/// Title is bold when the description browser holds raw HTML.
		/// </summary>
		private void createTitleNode(ArrayList arr)
		{
			TreeNode titleNode		= new TreeNode("Title");
			
			if (!String.IsNullOrEmpty(getRawDhtmlText(webBrowser1Description)) )
			{
				titleNode.NodeFont		= new Font(fileTreeView.Font,FontStyle.Bold); 
			}
			arr.Add(titleNode);
		}

	
		/// <summary>
		/// Only the first matching test acts: a selection under Signature's Parameters or Bases is
		/// checked before the top-level Exceptions, Samples and See Also nodes, and any other
		/// selection does nothing.
		/// </summary>
		private void buttonAddNewItem_Click(object sender, System.EventArgs e)
		{
			if (isSignatureChildNodeWithName("Parameters"))
			{
				addNewParameter(fileTreeView.SelectedNode);
			}
			else if (isSignatureChildNodeWithName("Bases"))
			{
				addNewBase(fileTreeView.SelectedNode);
			}
			else if (isTopNodeWithName("Exceptions"))
			{
				addNewException(fileTreeView.SelectedNode);
			}
			else if (isTopNodeWithName("Samples"))
			{
				addNewSample(fileTreeView.SelectedNode);
			}
			else if (isTopNodeWithName("See Also"))
			{
				addNewSeealso(fileTreeView.SelectedNode);
			}
		}
		/// <summary>
		/// Shows the raw HTML source of the description editor in a message box.
		/// </summary>
		private void panel1Title_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MessageBox.Show(getRawDhtmlText(webBrowser1Description), @"html src");
		}

		private void panel6Exception_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MessageBox.Show(getRawDhtmlText(webBrowser4ExceptCond), @"html src");
		}

		#region MainMenu and Toolbar events
		/// <summary>
		/// The text is trimmed first so the value that is checked and offered in combo boxes has no
		/// stray spaces; then the sender is classified, checkCollectionItem gets the triple, and
		/// the value is added to the matching lists. For a sender no getTypeInfoFrom overload
		/// recognizes, all three strings stay empty and no combo box changes.
		/// </summary>
		private void typesEditBox_Leave(object sender, System.EventArgs e)
		{
			string collectionName	= "";
			string typeName			= "";
			string typeValue		= "";

			trimControlText(sender);
			getTypeInfo(sender, ref collectionName, ref typeName, ref typeValue);
			checkCollectionItem(collectionName,typeName,typeValue);
			addCollectionItemToFormFields(collectionName,typeName,typeValue);
		}

		/// <summary>
		/// A type value feeds all four type combo boxes, so a type typed in one place is offered in
		/// the exception, base, parameter and method type lists; modifiers and languages each feed
		/// one list. Example: ("types", "type", "Foo") adds Foo to the four type lists.
		/// </summary>
		private void addCollectionItemToFormFields(string collectionName, string typeName, string typeValue)
		{
			if (collectionName == "types" && typeName == "type")
			{
				addItemToComboBox(typeValue, comboBoxExceptionType);
				addItemToComboBox(typeValue, comboBoxBaseType);
				addItemToComboBox(typeValue, comboBoxParamType);
				addItemToComboBox(typeValue, comboBoxMethodType);
			}
			else if (collectionName == "mod1s" && typeName == "mod1")
			{
				addItemToComboBox(typeValue, comboBoxMethodMod1);
			}
			else if (collectionName == "mod2s" && typeName == "mod2")
			{
				addItemToComboBox(typeValue, comboBoxMethodMod2);
			}
			else if (collectionName == "langs" && typeName == "lang")
			{
				addItemToComboBox(typeValue, comboBoxSampleCodeLang);
			}
		}

		/// <summary>
		/// MyComboBox is tested before ComboBox: it is passed where a ComboBox is expected, so the
		/// ComboBox branch would also match it and would read Text instead of InternalText.
		/// </summary>
		private void getTypeInfo(object ctrlSender, ref string collectionName, ref string typeName, ref string typeValue)
		{
			if (ctrlSender is MyComboBox)
			{
				getTypeInfoFrom(ctrlSender as MyComboBox, ref collectionName, ref typeName, ref typeValue);
			}
			else if (ctrlSender is ComboBox)
			{
				getTypeInfoFrom(ctrlSender as ComboBox, ref collectionName, ref typeName, ref typeValue);
			}
			else if (ctrlSender is MyTextBox)
			{
				getTypeInfoFrom(ctrlSender as MyTextBox, ref collectionName, ref typeName, ref typeValue);
			}
		}

		/// <summary>
		/// The method name counts as a new type only when the member is a class or its second
		/// modifier is "delegate" in any letter case; otherwise the ref strings keep their values.
		/// </summary>
		private void getTypeInfoFrom(MyTextBox myTextBox, ref string collectionName, ref string typeName, ref string typeValue)
		{
			if (myTextBox == textBoxMethodName)
			{
				if (radioButtonClass.Checked
					|| comboBoxMethodMod2.InternalText.ToLower() == "delegate")
				{
					collectionName	= @"types";
					typeName		= @"type";
					typeValue		= textBoxMethodName.InternalText;
				}
			}
		}

		/// <summary>
		/// The three type boxes map to the types collection and the sample language box to langs,
		/// reading plain Text.
		/// </summary>
		private void getTypeInfoFrom(ComboBox comboBox, ref string collectionName, ref string typeName, ref string typeValue)
		{
			if (comboBox == comboBoxExceptionType
				|| comboBox == comboBoxBaseType
				|| comboBox == comboBoxParamType)
			{
				collectionName	= @"types";
				typeName		= @"type";
				typeValue		= comboBox.Text;
			}
			else if (comboBox == comboBoxSampleCodeLang)
			{
				collectionName	= @"langs";
				typeName		= @"lang";
				typeValue		= comboBoxSampleCodeLang.Text;
			}
		}

		/// <summary>
		/// Modifier boxes and the method type box report InternalText rather than Text.
		/// </summary>
		private void getTypeInfoFrom(MyComboBox myComboBox, ref string collectionName, ref string typeName, ref string typeValue)
		{
			if (myComboBox == comboBoxMethodMod1)
			{
				collectionName	= @"mod1s";
				typeName		= @"mod1";
				typeValue		= comboBoxMethodMod1.InternalText;
			}
			else if (myComboBox == comboBoxMethodMod2)
			{
				collectionName	= @"mod2s";
				typeName		= @"mod2";
				typeValue		= comboBoxMethodMod2.InternalText;
			}
			else if (myComboBox == comboBoxMethodType)
			{
				collectionName	= @"types";
				typeName		= @"type";
				typeValue		= comboBoxMethodType.InternalText;
			}
		}

		/// <summary>
		/// IHintText controls are trimmed through InternalText and other controls through Text; the
		/// IHintText test comes first, so a control that is both uses InternalText.
		/// </summary>
		private void trimControlText(object obj)
		{
			if (obj is IHintText)
			{
				(obj as IHintText).InternalText = (obj as IHintText).InternalText.Trim();
			}
			else if (obj is Control)
			{
				(obj as Control).Text = (obj as Control).Text.Trim();
			}
		}

		/// <summary>
		/// Duplicates are found with Items.Contains, which compares by Equals, so adding "int"
		/// twice leaves one entry; null and empty values are ignored.
		/// </summary>
		private void addItemToComboBox(Object addItem, ComboBox cb)
		{
			if (	!cb.Items.Contains(addItem) 
				 && addItem != null 
				 && !String.IsNullOrEmpty(addItem.ToString()))
			{
				cb.Items.Add(addItem);
			}
		}

		/// <summary>
		/// The single article toolstrip is moved into the tools panel of whichever editor is
		/// visible, tested in the order Remarks, Return, Exception, with the description panel as
		/// fallback; the children-list button shows only there. getActiveDHTM uses the same order,
		/// and the two must stay in step.
		/// </summary>
		private void panels_VisibleChanged(object sender, System.EventArgs e)
		{
			if (panel7Remarks.Visible)
			{
				toolStripArticle.Parent		= panelRemarksTools;
				toolStripButtonInsertChildrenList.Visible = false;
			}
			else if (panel5Return.Visible)
			{
				toolStripArticle.Parent		= panelReturnTools;
				toolStripButtonInsertChildrenList.Visible = false;
			}
			else if (panel6Exception.Visible)
			{
				toolStripArticle.Parent		= panelExConditionTools;
				toolStripButtonInsertChildrenList.Visible = false;
			}
			else
			{
				toolStripArticle.Parent		= panelArticleTools;
				toolStripButtonInsertChildrenList.Visible = true;
			}
		}

		#endregion

		/// <summary>
		/// Picks the browser of the visible panel, with the description browser as the fallback.
		/// </summary>
		private WebBrowser getActiveDHTM()
		{
			if (panel7Remarks.Visible)
			{
				return webBrowser2Remarks;
			}
			else if (panel5Return.Visible)
			{
				return webBrowser3Return;
			}
			else if (panel6Exception.Visible)
			{
				return webBrowser4ExceptCond;
			}
			return webBrowser1Description;
		}

		/// <summary>
		/// When the message filter records that the HTML editor had focus and the active control is
		/// the current editor browser, focus is handed back to that browser on re-entry.
		/// </summary>
		private void MainForm_Enter(object sender, System.EventArgs e)
		{
			if (msgFilter.IsDhtmlFocused 
				&& ActiveControl== getActiveDHTM())
			{
				getActiveDHTM().Focus();
			}
		}

		private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The DHTML-focus flag is cleared while the modal About box is open and restored after it
		/// closes; a Yes result opens the register dialog through a simulated menu click.
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AboutForm aF			= new AboutForm(isDemo());
			bool saveDhtmlFocused	= msgFilter.IsDhtmlFocused;
			msgFilter.IsDhtmlFocused= false;
			DialogResult res		= aF.ShowDialog();
			aF.Dispose();
			msgFilter.IsDhtmlFocused	= saveDhtmlFocused;
			if (res == DialogResult.Yes)
			{
				registerToolStripMenuItem.PerformClick();
			}
		}
		/// <summary>
		/// isDemo is handed to the dialog as a delegate; the focus flag is cleared around the modal
		/// dialog, and afterwards a visible preview is rebuilt.
		/// </summary>
		private void registerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RegisterForm rf			= new RegisterForm();
			rf.chkFn				= isDemo;
			bool saveDhtmlFocused	= msgFilter.IsDhtmlFocused;
			msgFilter.IsDhtmlFocused= false;
			rf.ShowDialog();
			rf.Dispose();
			msgFilter.IsDhtmlFocused	= saveDhtmlFocused;

			if (panelAPreview.Visible)
			{
				showPreview();
			}
		}
		/// <summary>
		/// Entering the toolstrip selects its first item.
		/// </summary>
		private void toolStripArticle_Enter(object sender, EventArgs e)
		{
			toolStripArticle.Items[0].Select();
		}

		/// <summary>
		/// Returns false only when Save throws UnauthorizedAccessException, after warning the user;
		/// any other exception from Save reaches the caller.
		/// </summary>
		private bool saveXmlDocumentTo(XmlDocument xmlDoc, string filePath)
		{
			bool  ret	= true;
			
			try
			{
				xmlDoc.Save(filePath);
			}
			catch (UnauthorizedAccessException)
			{
				string msg	=	String.Format("Can't save file\n\"{0}\"\n\nYou have no permissions to do that.",filePath);
				MessageBox.Show(msg, "Warning", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				ret		= false;
			}
			return ret;
		}

		/// <summary>
		/// Pending edits are saved first, then the user picks a source XML file, starting in the
		/// current documentation folder, and a target folder. Only a successful import makes the
		/// target the DocFolder setting, clears the stored menu node state and reloads the views
		/// from it; a cancelled dialog or failed import changes no settings.
		/// </summary>
		private void importFromXML_Click(object sender, EventArgs e)
		{
			if (needSave())
			{
				saveFile();
			}
			bool saveFocus				= msgFilter.IsDhtmlFocused;
			msgFilter.IsDhtmlFocused	=false;
			OpenFileDialog ofd			= new OpenFileDialog();
			ofd.Filter					= "XML|*.xml";
			ofd.Multiselect				= false;
			ofd.InitialDirectory		= Properties.Settings.Default.DocFolder;

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				FolderBrowserDialog fbd = prepareFolderBrowserDialog("Select folder where to save documentation:");
				saveFocus				= msgFilter.IsDhtmlFocused;
				msgFilter.IsDhtmlFocused=false;
				if (fbd.ShowDialog() == DialogResult.OK)
				{
					if (ImportDocsFromXMLFile(ofd.FileName, fbd.SelectedPath))
					{
						Properties.Settings.Default.DocFolder			= fbd.SelectedPath;
						Properties.Settings.Default.MenuNodesState		= "";
						initRegExEvaluators();
						updateDhtmlsBases();
						checkXsltExists();
						loadFilesTree();
						fillLinks();
						_bWorkDirSelected = true;
						toolStripButtonSaveAll.Enabled = true;
						// Selects the first menu node only when the reloaded tree has any, so an
						// empty tree is not indexed.
						if (menuTreeView.Nodes.Count > 0)
						{
							menuTreeView.SelectedNode = menuTreeView.Nodes[0];
						}
						updateExportButton();
					}
				}
				fbd.Dispose();
				msgFilter.IsDhtmlFocused = saveFocus;
				this.Activate();
			}
			ofd.Dispose();

		}

		/// <summary>
		/// Returns false without creating anything when the source file is missing or fails to
		/// load, showing the load error. A null XmlResolver keeps the loader from fetching external
		/// DTDs or entities. Each doc/members/member goes to buildFileFor with the shared menu
		/// root, and _Menu.xml is saved after all members; the result is true even when some
		/// members were skipped.
		/// </summary>
		private bool ImportDocsFromXMLFile(string xmlPath, string saveFolderPath)
		{
			if (!File.Exists(xmlPath))
			{
				return false;
			}
			XmlDocument xmlFile				= new XmlDocument();
			xmlFile.XmlResolver				= null;

			try
			{
				xmlFile.Load(xmlPath);
			}
			catch(Exception e)
			{
				MessageBox.Show("Can't load \""+xmlPath + "\".\n\n"+ e.Message, "Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			XmlDocument menuDoc				= new XmlDocument();
			XmlDeclaration xmldecl1;
			xmldecl1						= menuDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			menuDoc.AppendChild(xmldecl1);
			XmlElement rootEl				= menuDoc.CreateElement("menu");
			menuDoc.AppendChild(rootEl);

			XmlNodeList members				= xmlFile.SelectNodes("doc/members/member");
			foreach(XmlNode member in members)
			{
				buildFileFor(member, saveFolderPath, rootEl);
			}
			menuDoc.Save(saveFolderPath + @"\_Menu.xml");
			return true;
		}

		private void buildFileFor(XmlNode member, string saveFolderPath, XmlElement rootMenuNode)											
		{
			// The backslash is added first so every path below can be built by plain
			// concatenation; the change stays local to this call.
			if (!saveFolderPath.EndsWith(@"\"))
			{
				saveFolderPath				+= @"\";
			}
			// The name attribute must have the form "X:Ns.Type.Member(params)" with at least two
			// characters: the first character is the member kind and the first two are dropped.
			string name						= XmlUtils.GetElementAttributeValue(member, "name");
			char memberType					= name[0];
			name							= name.Substring(2); //Remove type indentificator.
			
			//parse name				
			string paramString				= "";				//for functions etc
			string fullName					= name;
			// Example: "M:Ns.Cls.Method(System.Int32)" gives name "Ns.Cls.Method(System.Int32)",
			// paramString "(System.Int32)" and fullName "Method". The '(' split comes before the
			// '.' split because parameter types contain dots; a '(' at index 0 is not taken as a
			// parameter list.
			int pos							= fullName.LastIndexOf('(');
			if (pos > 0)
			{
				paramString					= fullName.Substring(pos);
				fullName					= fullName.Substring(0, pos);
			}
			pos								= fullName.LastIndexOf('.');
			fullName						= fullName.Substring(pos + 1);
				
			// name loses its parameter list so the dot split below sees only namespace, type and
			// member segments.
			if (!String.IsNullOrEmpty(paramString))
			{
				name						= name.Substring(0, name.Length - paramString.Length);
			}
				
			ArrayList seeAlso				= new ArrayList();
			ArrayList examples				= new ArrayList();

			addSeeAlsoFromNode(ref member, ref seeAlso);
			addExamplesFromNode(ref member, ref examples);

			string relFolder				= saveFolderPath;
			
			// Every segment except the last becomes part of a flat file-name prefix:
			// "Ns.Cls.Method" gives relFolder "<target>\Ns_Cls_".
			string[] folders				= name.Split(new char[]{'.'},StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < folders.Length-1; i ++)
			{
				relFolder					= relFolder + folders[i] + @"_";
			}
			
			//parse name for #ctor
			if (fullName == "#ctor")  //constructor.
			{
				//remove "#ctor"
				string preliminaryName	= name.Substring(0, name.Length - fullName.Length - 1);
				// For "Ns.Cls.#ctor", preliminaryName is "Ns.Cls" and the constructor takes the
				// type name "Cls", so its file becomes "Ns_Cls_Cls(System.String).xml". With no
				// dot in preliminaryName, fullName stays "#ctor".
				int posDot				= preliminaryName.LastIndexOf('.');
				if (posDot > 0)
				{
					fullName			= preliminaryName.Substring(posDot+1);
				}
			}

			string fileName					= fullName + paramString; 
			string savePath					= relFolder + fileName + ".xml";
			// A member whose path resolves outside the target folder is skipped entirely: no menu
			// entry and no file.
			if (!isPathInsideFolder(saveFolderPath, savePath))
			{
				return;
			}

			//create entry in file _Menu.xml
			XmlElement newMenuNode			= rootMenuNode;
			// Walks or creates one menu node per enclosing segment, matching existing children by
			// title, so members sharing a namespace or type reuse the same branch. A newly created
			// branch node points at "<segment>.xml" in the target folder and, if that file is
			// missing, gets a placeholder article.
			for(int i = 0; i < folders.Length - 1; i ++)
			{
				XmlNode node				= newMenuNode.SelectSingleNode("node[@title=\""+ folders[i] +"\"]");
				if (node == null)
				{
					XmlElement elemTmp		= newMenuNode.OwnerDocument.CreateElement("node");
					newMenuNode.AppendChild(elemTmp);
					XmlUtils.AddXmlAttribute(elemTmp, "title", folders[i]);
					XmlUtils.AddXmlAttribute(elemTmp, "file", folders[i] + ".xml");
					XmlUtils.AddXmlAttribute(elemTmp, "iconindex", "0");
					newMenuNode				= elemTmp;

					if (!File.Exists(saveFolderPath + folders[i] + ".xml"))
					{
						// create empty node file
						StreamWriter swTmp	= File.CreateText(saveFolderPath + folders[i] + ".xml");
						swTmp.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
						swTmp.WriteLine("<xml><file><title>{0}</title><descriptionarticle only=\"true\"><text>Some description.</text></descriptionarticle></file></xml>", folders[i]);
						swTmp.Close();
						swTmp.Dispose();				
					}
				}
				else
				{
					newMenuNode				= (XmlElement)node;
				}
			}
			// The member's own entry goes under the deepest branch, with its file path relative to
			// the target folder and an icon chosen from the member kind and its sq_mod value.
			XmlElement menuItem				= newMenuNode.OwnerDocument.CreateElement("node");
			newMenuNode.AppendChild(menuItem); 
			XmlUtils.AddXmlAttribute(menuItem, "title", fullName);
			string relPathToSave			= Utils.MakeRelPath(saveFolderPath, savePath);
			XmlUtils.AddXmlAttribute(menuItem, "file", relPathToSave); 

			string mode						= getModeFromNode(member);
			int iconIndex					= getIconIndexFromType(member, memberType, mode);
			XmlUtils.AddXmlAttribute(menuItem, "iconindex", iconIndex.ToString());
			
			// Make file.
			string descr					= getDescriptionFromNode(member.SelectSingleNode("summary"), false, saveFolderPath, savePath);
			string remarks					= getDescriptionFromNode(member.SelectSingleNode("remarks"), false, saveFolderPath, savePath);
			// The article is written as raw text in the order title, description with child list,
			// signature, remarks, see-also and samples; values are concatenated as they are.
			StreamWriter sw					= File.CreateText(savePath);
			sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			sw.WriteLine("<xml>");
			sw.WriteLine(@"<file>");
			sw.WriteLine("<title>"+ fullName + "</title>");
			sw.WriteLine("<descriptionarticle only=\"false\">" + descr);

			// The child search uses name, the dotted path without parameters, so it finds members
			// nested in this one.
			string childList				= getChildrenListFromNode(member, name, saveFolderPath, savePath);
			sw.WriteLine("<p><b>" + fullName + " members:</b></p>" + childList);
			sw.WriteLine("</descriptionarticle>");
			
			writeSignatureFromNode(memberType, fullName, paramString, saveFolderPath, savePath, ref member, ref sw);
			
			sw.WriteLine(@"<remarks>" + remarks + "</remarks>");
			// Each see-also entry is read as a member-id string and turned into a caption and a
			// path relative to this file.
			if (seeAlso.Count > 0)
			{
				sw.WriteLine(@"<seealso>");
				for(int i = 0; i < seeAlso.Count; i++)
				{
					string seeAlsoMember	= seeAlso[i] as string;
					string type				= "";
					string path				= "";
					getTypeAndFileFromParamString(seeAlsoMember, ref type, ref path, saveFolderPath, savePath);
					sw.WriteLine("<ref caption=\"{0}\" file=\"{1}\"/>", type, path);
				}
				sw.WriteLine(@"</seealso>");
			}
			if (examples.Count > 0)
			{
				sw.WriteLine(@"<samples>");
				for(int i = 0; i < examples.Count; i++)
				{
					// Each example becomes one sample: lang defaults to C# when the attribute is
					// empty, the title is the example's leading text node, and the code comes from
					// a <code> child or else a <c> child, re-indented by normalizeCodeSpaces. With
					// no leading text the title becomes "Sample of using <name>".
					XmlNode example			= examples[i] as XmlNode;
					string exTitle			= "";
					string code				= "";
					string lang				= XmlUtils.GetElementAttributeValue(example, "lang");
					if (String.IsNullOrEmpty(lang))
					{
						lang				= "C#";
					}
					sw.WriteLine("<sample lang=\"{0}\">", lang);
					
					if (example.FirstChild != null && example.FirstChild.NodeType == XmlNodeType.Text)
					{
						exTitle		= example.FirstChild.InnerText;
					}

					XmlNode nodCode		= example.SelectSingleNode("./code");
					XmlNode nodC		= example.SelectSingleNode("./c");
					if (nodCode != null)
					{
						code		   += nodCode.InnerText;
					}
					else if (nodC != null)
					{
						code		   += nodC.InnerText;
					}
					code				= normalizeCodeSpaces(code);
					if (String.IsNullOrEmpty(exTitle))
					{
						exTitle	= "Sample of using " + fullName;
					}
					sw.WriteLine("<sampletitle>{0}</sampletitle>", exTitle);
					sw.WriteLine("<samplecode><![CDATA[{0}]]></samplecode>",code);
					sw.WriteLine("</sample>");	
				}
				sw.WriteLine(@"</samples>");
			}
			sw.WriteLine(@"</file>");
			sw.WriteLine(@"</xml>");
			sw.Close();
			sw.Dispose();
		}


		/// <summary>
		/// Both paths are made absolute, with '/' turned into '\', and compared case-insensitively
		/// as a prefix. The trailing backslash stops "D:\Docs2\x.xml" from passing for folder
		/// "D:\Docs", and "D:\Docs\..\x.xml" resolves to "D:\x.xml" and fails.
		/// </summary>
		private static bool isPathInsideFolder(string folderPath, string filePath)
		{
			string folder					= Path.GetFullPath(folderPath).Replace('/', '\\');
			if (!folder.EndsWith(@"\"))
			{
				folder						+= @"\";
			}
			return Path.GetFullPath(filePath).Replace('/', '\\').StartsWith(folder, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Reads sq_mod, defaulting to "public" when the element is absent.
		/// </summary>
		private string getModeFromNode(XmlNode member)
		{
			string mode						= "public";
			XmlNode sqmod					= member.SelectSingleNode("sq_mod");
			if (sqmod != null)
			{
				mode						= sqmod.InnerText;
			}
			return mode;
		}

		/// <summary>
		/// Reads sq_access, defaulting to "full"; in this file only property signatures use it.
		/// </summary>
		private string getAccessFromNode(XmlNode member)
		{
			string access					= "full";
			XmlNode accessFromNode			= member.SelectSingleNode("sq_access");
			if (accessFromNode != null)
			{
				access						= accessFromNode.InnerText;
			}
			return access;
		}

		/// <summary>
		/// Maps the kind character: P to property, T to class unless sq_mtype overrides it, F to
		/// variable, E to event, and anything else, M included, to function. Both callers here pass
		/// the sq_mod value as the third argument. writeSignatureFromNode repeats this mapping, so
		/// the two must change together.
		/// </summary>
		private int getIconIndexFromType(XmlNode member, char memberType, string access)
		{
			string mtype					= "function";
			if (memberType == 'P')
			{
				mtype						= "property";
			}
			else if (memberType == 'T')
			{
				mtype						= "class";
				XmlNode sqmtype				= member.SelectSingleNode("sq_mtype");
				if (sqmtype != null)
				{
					mtype					= sqmtype.InnerText;
				}
			}
			else if (memberType == 'F')
			{
				mtype						= "variable";
			}
			else if (memberType == 'E')
			{
				mtype						= "event";
			}
			return getIconIndexByNameAndAccess(mtype, access);
		}

		/// <summary>
		/// Lists direct children of the member at dotted path fullName. The XPath skips the
		/// two-character kind prefix and requires fullName plus a dot, so "Ns.Cls" matches
		/// "Ns.Cls.X" but not "Ns.Class2.X"; deeper descendants also match and are filtered by
		/// segment count below. With no match it returns an empty string and no childlist is
		/// written.
		/// </summary>
		private string getChildrenListFromNode(XmlNode member, string fullName, string saveFolderPath, string curSavePath)
		{
			string ret						= "";
			string xpathQuery				= "doc/members/member[starts-with(substring(@name, 3), '" + 
				fullName + ".')]";
			XmlNodeList children			= member.OwnerDocument.SelectNodes(xpathQuery);
			if (children.Count == 0)
			{
				return ret;
			}
			ret								= ret + Environment.NewLine + "<childlist>";
			foreach(XmlNode child in children)
			{
				// Unlike buildFileFor, name keeps its "X:" prefix here;
				// getTypeAndFileFromParamString strips it later, and name[0] still gives the kind
				// for the icon.
				string name					= XmlUtils.GetElementAttributeValue(child, "name");
				
				//parse name				
				string paramString			= "";				//for functions etc
				int pos						= name.LastIndexOf('(');
				if (pos > 0)
				{
					paramString				= name.Substring(pos);
				}
				if (!String.IsNullOrEmpty(paramString))
				{
					name					= name.Substring(0, name.Length - paramString.Length);
				}

				string shortName			= name;
				if (pos > 0)
				{
					shortName				= name.Substring(0, pos);
				}
				pos							= shortName.LastIndexOf('.');
				shortName					= shortName.Substring(pos + 1);

				// For "M:Ns.Cls.#ctor", name2 is "M:Ns.Cls" and shortName becomes "Cls".
				if (shortName == "#ctor")
				{
					string name2			= name.Substring(0, name.Length - shortName.Length - 1); 
					pos						= name2.LastIndexOf('.');
					if (pos > 0)
					{
						shortName			= name2.Substring(pos + 1);
					}
				}
				// Constructor entries show the type name in place of "#ctor", and the link path built
				// next takes the parameter list back, so that it matches the file name buildFileFor
				// produced.
				name						= name.Replace("#ctor", shortName);
				shortName					+= paramString;

				string type					= "";
				string path					= "";
				// Example: "M:Ns.Cls.Cls" plus "(System.String)" yields caption
				// "Ns.Cls.Cls(System.String)" and a link to "Ns_Cls_Cls(System.String).xml"
				// relative to the current file's folder.
				getTypeAndFileFromParamString(name + paramString, ref type, ref path, saveFolderPath, curSavePath);
				string[] arr				= fullName.Split(new char[]{'.'}); 
				// A child is listed only if its name, without its parameter list, has exactly one
				// more dot-separated segment than the parent. Example: for parent "A.B", "A.B.C" is
				// kept and "A.B.C.D" is skipped.
				if (arr.Length + 1 == name.Split(new char[]{'.'}).Length)
				{
					// The kind prefix sits inside the first dot segment, so "M:Ns.Cls.Method"
					// counts three segments, one more than parent "Ns.Cls".
					string mode				= getModeFromNode(child);
					int iconIndex			= getIconIndexFromType(child, name[0], mode);
					ret						= ret + "<child icon=\"" + iconIndex + "\" file=\"" + path + "\">";
					ret						= ret + "<name>" + shortName + "</name>";
					ret						= ret + "<descr>" + getShortDescrFromXmlNode(child) + "</descr>";
					ret						+= "</child>";
				}
			}
			ret								= ret + Environment.NewLine + "</childlist>";
			return ret;
		}

		/// <summary>
		/// Text without Environment.NewLine is only trimmed, so code with bare "\n" line ends takes
		/// that path too. Otherwise leading and trailing blank lines are dropped and the first
		/// line's indent width is removed from every line indented at least that far; shallower
		/// lines stay as they are, and tabs and spaces each count as one. Example: "    a", "
		/// b", "  c" becomes "a", "  b", "  c". All-blank input returns "".
		/// </summary>
		private string normalizeCodeSpaces(string c)
		{
			if (!c.Contains(Environment.NewLine))
			{
				return c.Trim();
			}
			string[] lines					= c.Split(new string[]{Environment.NewLine}, StringSplitOptions.None);
			lines							= removeEmptyLines(ref lines);

			if (lines.Length > 0)
			{
				string res					= "";
				int spacesForDel			= getLineStartSpaces(lines[0]);
				for (int i = 0; i < lines.Length; i ++)
				{
					if (spacesForDel <= getLineStartSpaces(lines[i]) )
					{
						lines[i]			= lines[i].Substring(spacesForDel);
					}
					if (i > 0)
					{
						res					+= Environment.NewLine;
					}
					res						+= lines[i];
				}
				return res;
			}
			return "";
		}

		private string[] removeEmptyLines(ref string[] lines)
		{
			ArrayList removeLines			= new ArrayList();
			removeLines.AddRange(lines);
			// The increment "i--,i++" leaves i at 0, so each pass inspects the current first line
			// and removes it while it is empty or whitespace, stopping at the first non-blank line
			// or an empty list.
			for(int i = 0; i < removeLines.Count; i--,i++)
			{
				string line					= removeLines[i] as string;
				string lineTrim				= line.Trim();
				if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(lineTrim) )
				{
					break;
				}
				removeLines.RemoveAt(i);
			}
			// Blank lines are then removed from the end the same way.
			for(int i = removeLines.Count-1; i >= 0 ; i--)
			{
				string line					= removeLines[i] as string;
				string lineTrim				= line.Trim();
				if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(lineTrim) )
				{
					break;
				}
				removeLines.RemoveAt(i);
			}
			return removeLines.ToArray(typeof(string)) as string[];
		}

		/// <summary>
		/// Counts leading spaces and tabs; an all-whitespace line counts every character.
		/// </summary>
		private int getLineStartSpaces(string p)
		{
			int ret				= 0;
			foreach(char c in p)
			{
				if (c != ' ' && c != '\t')
				{
					break;
				}
				ret++;
			}
			return ret;
		}

		/// <summary>
		/// The inner signature element is named after the member kind, with the sq_mod value as
		/// mod1 and shortName as name; properties also get an access attribute.
		/// </summary>
		private void writeSignatureFromNode(char memberType, string shortName, string paramString, string saveFolderPath, string curSavePath, ref XmlNode member, ref StreamWriter sw)
		{
			string mType					= "function";
			if (memberType == 'P')
			{
				mType						= "property";
			}
			else if (memberType == 'T')
			{
				mType						= "class";
				XmlNode sqmtype				= member.SelectSingleNode("sq_mtype");
				if (sqmtype != null)
				{
					mType					= sqmtype.InnerText;
				}
			}
			else if (memberType == 'F')
			{
				mType						= "variable";
			}
			else if (memberType == 'E')
			{
				mType						= "event";
			}

			sw.WriteLine(@"<signature>");
			string mod						= getModeFromNode(member);
			string access					= "";
			if (memberType == 'P')
			{
				access						= " access=\"" + getAccessFromNode(member) + "\"";
			}
			sw.WriteLine(@"<{0}{1}><mod1>{2}</mod1><name>{3}</name>", 
				mType, access, mod, shortName);

			string type						= "";
			string path						= "";
			string descr					= "";
			// Properties and methods get a return element. Its type starts as "void", or empty for
			// constructors, and is replaced when the returns node, or for a property without one
			// its value node, carries a non-empty cref; cref "T:Ns.Cls" gives type "Ns.Cls" and a
			// link. Empty attributes are omitted, and an empty description gives a self-closing
			// tag.
			if (memberType == 'P' || memberType == 'M')
			{
				if (XmlUtils.GetElementAttributeValue(member, "name").Contains(".#ctor"))
				{
					type					= "";
				}
				else
				{
					type					= "void";
				}
				path						= "";
				XmlNode nodeReturn			= member.SelectSingleNode("returns");
				
				if (nodeReturn == null && memberType == 'P')
				{
					nodeReturn				= member.SelectSingleNode("value");
				}
				getTypeAndFileFromNode(nodeReturn, ref type, ref path, saveFolderPath, curSavePath);
				descr						= getDescriptionFromNode(nodeReturn, false, saveFolderPath, curSavePath);
				
				sw.Write("<return");
				if (!String.IsNullOrEmpty(type))
				{
					sw.Write(" type=\"{0}\"", type);
				}
				if (!String.IsNullOrEmpty(path))
				{
					sw.Write(" file=\"{0}\"", path);
				}
				if (!String.IsNullOrEmpty(descr))
				{
					sw.WriteLine(">{0}</return>", descr);
				}
				else 
				{
					sw.WriteLine(" />");
				}
			}
			if (memberType == 'M')
			{
				// Parameter types come from the id's parameter list, stripped of its parentheses
				// and split on commas, and are paired with param elements by position. Example:
				// "(System.Int32,Ns.Cls)" gives System.Int32 without a link for the first param
				// and Ns.Cls with a link for the second.
				XmlNodeList nodeParams		= member.SelectNodes("param");
				if (nodeParams.Count > 0)
				{
					if (paramString.StartsWith("(") && paramString.EndsWith(")"))
					{
						paramString			= paramString.Substring(1, paramString.Length-2);
					}
					string[] named			= paramString.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
					sw.WriteLine(@"<parameters>");
					for(int i = 0; i < nodeParams.Count; i++)
					{
						XmlNode param		= nodeParams[i];	
						string name			= XmlUtils.GetElementAttributeValue(param, "name");
						// type and path are reset for each parameter because
						// getTypeAndFileFromParamString appends to the path rather than replacing
						// it.
						type				= "";
						path				= "";
						getTypeAndFileFromParamString(named[i], ref type, ref path, saveFolderPath, curSavePath);

						descr				= getDescriptionFromNode(param, false, saveFolderPath, curSavePath);
						
						sw.Write("<parameter");
						if (!String.IsNullOrEmpty(name))
						{
							sw.Write(" name=\"{0}\"", name);
						}
						if (!String.IsNullOrEmpty(type))
						{
							sw.Write(" type=\"{0}\"", type);
						}
						if (!String.IsNullOrEmpty(path))
						{
							sw.Write(" file=\"{0}\"", path);
						}
						if (!String.IsNullOrEmpty(descr))
						{
							sw.WriteLine(">{0}</parameter>", descr);
						}
						else 
						{
							sw.WriteLine(" />");
						}
					}
					sw.WriteLine(@"</parameters>");
				}
			}
			// The closing tag reuses mType so it matches the opening element.
			sw.WriteLine(@"</{0}>", mType);
			sw.WriteLine(@"</signature>");
		}

		/// <summary>
		/// A leading "X:" is removed and a parameter list after the last '(' (not at index 0) is
		/// split off and kept in the caption. Types whose first segment is not System get a file
		/// name of the segments joined with '_', the parameter list and ".xml", made relative to
		/// the folder of curSavePath: "T:Ns.Cls" gives "Ns_Cls.xml". System types and empty input
		/// leave retPath untouched; since retPath is appended to, callers must pass it empty.
		/// </summary>
		private void getTypeAndFileFromParamString(string paramString, ref string retType, ref string retPath, string saveFolderPath, string curSavePath)
		{
			if (!String.IsNullOrEmpty(paramString))
			{
				// if string has format "[char]:[smth]" remove it
				if (paramString.Length > 2 && paramString[1] == ':')
				{
					paramString				= paramString.Substring(2);
				}
				
				string paramsPart			= "";				//for functions etc
				int pos						= paramString.LastIndexOf('(');
				if (pos > 0)
				{
					paramsPart				= paramString.Substring(pos);
				}
				if (!String.IsNullOrEmpty(paramsPart))
				{
					paramString				= paramString.Substring(0, paramString.Length - paramsPart.Length);
				}
				
				retType						=	paramString;
				string[] typePart			= retType.Split(new char[] {'.'},StringSplitOptions.RemoveEmptyEntries);
				if (typePart.Length > 0 && typePart[0] != "System")
				{
					for(int i = 0; i < typePart.Length; i++)
					{
						if (i > 0)
						{
							retPath			= retPath + "_";
						}
						retPath				= retPath + typePart[i];
					}
					retPath					= retPath + paramsPart + ".xml"; 
				
					if (!String.IsNullOrEmpty(retPath))
					{
						string curDir		= Path.GetDirectoryName(curSavePath);
						retPath				= Utils.MakeRelPath(curDir, saveFolderPath + retPath);
					}
				}
				retType						= retType + paramsPart;
			}
		}

		/// <summary>
		/// Reads the cref attribute of r and resolves it like a parameter string; an empty cref
		/// leaves both outputs as they were.
		/// </summary>
		private void getTypeAndFileFromNode(XmlNode r, ref string retType, ref string retPath, string saveFolderPath, string curSavePath)
		{
			string cref						= XmlUtils.GetElementAttributeValue(r, "cref");
			getTypeAndFileFromParamString(cref, ref retType, ref retPath, saveFolderPath, curSavePath);
		}
	}
}
