/*
 * Builds the XML for a help page from the form's editors, tracks which files link to which in the
 * menu tree, and renders a preview of the page through an XSLT template. Editor HTML goes through
 * makeArticle, which uses addTextTags to wrap loose text in <text> elements, swaps child-list
 * tables for a generated list, escapes ampersands and stores the result as an element's InnerXml.
 * For a preview, showPreview serializes the current edits, and loadHTMLFromString either
 * transforms them or shows the stored file. The samples, parameters, bases, exceptions and
 * see-also lists are indexed by each child node's position in its fileTreeView group, and the
 * TextChanged handlers keep the lists, the node captions and the signature box in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security;
using System.Drawing.Design;
using mshtml;
using NetSpell.SpellChecker;

namespace Squirrel
{
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public partial class MainForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Builds a &lt;ref&gt; element with caption and file attributes but does not append it, so
		/// the caller must insert it into the same xmlDocument.
		/// </summary>
		private XmlElement createXmlElementRef(Seealso see, XmlDocument xmlDocument)
		{
			XmlElement elementnode = xmlDocument.CreateElement("ref");
			XmlUtils.AddXmlAttribute(elementnode, "caption", see.SeealsoName);
			XmlUtils.AddXmlAttribute(elementnode, "file", see.SeealsoFile);
			return elementnode;
		}

		/// <summary>
		/// Writes one &lt;samples&gt; element with a &lt;sample&gt; for each entry of m_Samples, in
		/// list order. An empty list still produces an empty &lt;samples/&gt; element.
		/// </summary>
		private void appendXmlElementSamples(XmlElement xmlElementFile)
		{
			XmlElement elementSamples = xmlElementFile.OwnerDocument.CreateElement("samples");
			for (int i = 0; i < m_Samples.Count; i++)
			{
				Sample sample = (Sample)m_Samples[i];
				XmlElement elementSample = createXmlElementSample(sample, xmlElementFile.OwnerDocument);
				XmlUtils.AppendChildToElement(elementSamples, elementSample);
			}
			XmlUtils.AppendChildToElement(xmlElementFile, elementSamples);
		}

		private XmlElement createXmlElementSample(Sample s, XmlDocument xmlDoc)
		{
			// The language goes into an attribute, while the title and code become child elements.
			XmlElement elementSample = xmlDoc.CreateElement("sample");
			XmlUtils.AddXmlAttribute(elementSample, "lang", s.SampleLang);
			XmlUtils.AddChildNode(elementSample, "sampletitle", s.SampleTitle);
			XmlUtils.AddChildNodeWithCDATA(elementSample, "samplecode", s.SampleCode);
			return elementSample;
		}

		private void appendXmlElementDescription(XmlElement xmlElementFile)
		{
			XmlElement elementDescription = xmlElementFile.OwnerDocument.CreateElement("descriptionarticle");
			// The attribute is the inverse of the checkbox: a checked box writes only="false".
			XmlUtils.AddXmlAttribute(elementDescription, "only", (checkBoxDescription.Checked) ? "false" : "true");
			// makeArticle may leave the element empty when the editor holds no text content.
			makeArticle(getDhtmlText(webBrowser1Description), elementDescription);
			XmlUtils.AppendChildToElement(xmlElementFile, elementDescription);
		}

		private void appendXmlElementTitle(XmlElement xmlElementFile)
		{
			XmlUtils.AddChildNode(xmlElementFile, "title", textBoxTitle.Text);
		}

		/// <summary>
		/// Starts a UTF-8 document with its declaration. A stylesheet processing instruction is
		/// added only when writeXsl is set and a template is configured.
		/// </summary>
		private XmlDocument createNewXmlDocument(bool writeXsl)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlDeclaration xmldecl;
			xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDoc.AppendChild(xmldecl);

			if (writeXsl && !string.IsNullOrEmpty(Properties.Settings.Default.XsltTemplateName))
			{
				// href holds only the template's file name, so a browser opening the saved XML
				// looks for the stylesheet in that file's own folder.
				XmlProcessingInstruction pi = xmlDoc.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + Path.GetFileName(Properties.Settings.Default.XsltTemplateName) + "\"");
				xmlDoc.AppendChild(pi);
			}
			return xmlDoc;
		}

		/// <summary>
		/// First drops referers that no longer link to the selected file, then records that file as
		/// a referer on every node it links to. Nothing happens if there is no selection or its tag
		/// is not a MyNodeTag.
		/// </summary>
		private void processRefLinks(XmlNode xmlNode)
		{
			if (menuTreeView.SelectedNode != null)
			{
				MyNodeTag currTag = menuTreeView.SelectedNode.Tag as MyNodeTag;
				if (currTag == null)
				{
					return;
				}
				removeIrrelevantReferers(currTag);
				addSelfAsReferer(currTag.NodeFile, xmlNode);
			}
		}
		/// <summary>
		/// "//" searches the whole document that xmlNode belongs to. Each distinct non-empty file
		/// value is handled once, and the check is case-sensitive, so "A.xml" and "a.xml" are both
		/// processed.
		/// </summary>
		private void addSelfAsReferer(string refValue, XmlNode xmlNode)
		{
			ArrayList links = new ArrayList();
			foreach (XmlNode n in xmlNode.SelectNodes("//*[@file]"))
			{
				string lnk = XmlUtils.GetElementAttributeValue(n, "file");
				if (lnk.Length > 0 && !links.Contains(lnk))
				{
					addRefererToNode(refValue, lnk);
					links.Add(lnk);
				}
			}
		}
		/// <summary>
		/// Referers are stored relative to DocFolder. For each one, this computes how the link to
		/// this node would be written inside that referer, which is the node file relative to the
		/// referer's folder, and keeps the referer only if its file contains that link.
		/// </summary>
		private void removeIrrelevantReferers(MyNodeTag tag)
		{
			for (int j = 0; j < tag.RefCount; j++)
			{
				string refFile = tag.NodeReferers[j].ToString();

				string refFilePath = Properties.Settings.Default.DocFolder + "\\" + refFile;
				refFile = Utils.MakeRelPath(Path.GetDirectoryName(refFilePath), Properties.Settings.Default.DocFolder + "\\" + tag.NodeFile);

				bool refHas = FileHasLink(refFilePath, refFile);
				if (!refHas)
				{
					tag.NodeReferers.RemoveAt(j);
					// After RemoveAt the next referer moves into slot j, so j is stepped back to
					// avoid skipping it.
					j--;
				}
			}
		}
		/// <summary>
		/// Returns false when the file is missing or cannot be parsed. Otherwise it returns true if
		/// any file attribute equals linkValue, with case ignored but no other normalization.
		/// </summary>
		private bool FileHasLink(string filePath, string linkValue)
		{
			bool result = false;
			if (File.Exists(filePath))
			{
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops the load from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(filePath);
				}
				catch (Exception)
				{
					return false;
				}
				foreach (XmlNode n in xmlDoc.SelectNodes("//*[@file]"))
				{
					string sAttribute = XmlUtils.GetElementAttributeValue(n, "file");
					if (linkValue.ToLower() == sAttribute.ToLower())
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Turns a link written in the current file into a DocFolder-relative path and adds
		/// refererValue to every tree node for that file, since one file may appear under several
		/// nodes. It expects a selected node with a MyNodeTag, which processRefLinks checks.
		/// </summary>
		private void addRefererToNode(string refererValue, string nodeFileRelPath)
		{
			nodeFileRelPath = nodeFileRelPath.Trim();
			//if referenced file begins with ".\\" or "./", cut this
			if (nodeFileRelPath.StartsWith(@".\") || nodeFileRelPath.StartsWith("./"))
			{
				nodeFileRelPath = nodeFileRelPath.Substring(2);
			}
			MyNodeTag currTag = menuTreeView.SelectedNode.Tag as MyNodeTag;
			string whichFile = Utils.GetAbsPath(Properties.Settings.Default.DocFolder + "\\" + currTag.NodeFile, nodeFileRelPath);
			// Strips the DocFolder prefix, with forward slashes first turned into backslashes. For
			// example, if GetAbsPath returns "C:\Docs\api\y.xml" and DocFolder is "C:\Docs", the
			// result is "api\y.xml".
			whichFile = whichFile.Replace(Properties.Settings.Default.DocFolder.Replace('/', '\\') + "\\", "");
			TreeNode[] ns = findTreeNodesWithFileName(whichFile, this.menuTreeView.Nodes, true);
			foreach (TreeNode node in ns)
			{
				if (node.Tag == null)
				{
					// Nodes without a tag get a new MyNodeTag built from their text, so the
					// referer can be stored on them.
					node.Tag = new MyNodeTag(node.Text);
				}
				MyNodeTag ntag = node.Tag as MyNodeTag;
				ntag.AddRef(refererValue);
				node.Tag = ntag;
			}
		}
		/// <summary>
		/// Depth-first search that compares file names without regard to case. Matches in a node's
		/// children are added before the node itself, and bChildren set to false limits the search
		/// to colWhere. It returns an empty array when nothing matches.
		/// </summary>
		private TreeNode[] findTreeNodesWithFileName(string searchFileName, TreeNodeCollection colWhere, bool bChildren)
		{
			List<TreeNode> al = new List<TreeNode>();
			foreach (TreeNode n in colWhere)
			{
				if (bChildren && n.Nodes.Count > 0)
				{
					foreach (TreeNode node in findTreeNodesWithFileName(searchFileName, n.Nodes, bChildren))
					{
						al.Add(node);
					}
				}
				MyNodeTag currTag = n.Tag as MyNodeTag;
				if (currTag != null && currTag.NodeFile.ToLower() == searchFileName.ToLower())
				{
					al.Add(n);
				}
			}
			return al.ToArray();
		}

		/// <summary>
		/// Null or empty text leaves elem untouched.
		/// </summary>
		private void makeArticle(string aText, XmlElement elem)
		{
			if (string.IsNullOrEmpty(aText))
			{
				return;
			}
			string text = addTextTags(aText);
			string childListString = buildChildList(menuTreeView.SelectedNode, true);
			// Each <table> carrying childlist="true" is replaced by the generated child list.
			// Singleline lets "." span line breaks, and the lazy ".*?" ends each match at the
			// first </table>.
			text = Regex.Replace(text, @"<table\s+.*?childlist\s*=\s*""true"".*?>.*?</table>", childListString, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// Escape any ampersand that does not already start an entity such as &amp; or &#160;,
			// so that InnerXml can parse the text. For example, "A & B" becomes "A &amp; B".
			text = Regex.Replace(text, @"&(?!([A-Za-z0-9]+;)|(#\d+;))", "&amp;");
			// text2 is the text with every tag removed. If nothing remains, for example "<p></p>",
			// the element gets empty content, so markup with no text is dropped.
			string text2 = Regex.Replace(text, @"<[^>]+>", "");
			try
			{
				elem.InnerXml = (text2.Length > 0) ? text : "";
			}
			catch (Exception ex)
			{
				// InnerXml throws when the text is not well-formed XML. The error is shown and
				// elem keeps whatever content it had.
				MessageBox.Show("Makearticle() failed:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// One pass alternates between tags, which are copied unchanged, and text runs. A non-blank
		/// run is wrapped as "&lt;text&gt;…&lt;/text&gt; " when the last opening tag passes
		/// canContainText and no codesnip is open. Inside a codesnip, text is copied as it is, even
		/// when blank. For example, "&lt;p&gt;Hi &lt;b&gt;x&lt;/b&gt;&lt;/p&gt;" becomes
		/// "&lt;p&gt;&lt;text&gt;Hi &lt;/text&gt; &lt;b&gt;&lt;text&gt;x&lt;/text&gt;
		/// &lt;/b&gt;&lt;/p&gt;".
		/// </summary>
		private string addTextTags(string text)
		{
			string result = "";
			int i = 0;
			string lastTag = "";
			bool codeSnip = false;
			while (i < text.Length)
			{
				if (text[i] == '<')
				{
					string tagname, tag;
					// Every '<' needs a later '>'. Otherwise j is -1 and Substring throws.
					int j = text.IndexOf('>', i + 1);
					tag = text.Substring(i, j - i + 1);
					int length = tag.Length;
					// A '/' just before '>' marks a self-closing tag such as "<br/>", which
					// changes neither lastTag nor the codesnip state.
					if (tag[length - 2] == '/')
					{
						int k = tag.IndexOf(' ');
						if (k == -1)
						{
							k = tag.IndexOf('/');
						}
						tagname = tag.Substring(1, k);
					}
					else if (tag[1] == '/')
					{
						// For a closing tag the name lies between "</" and ">". Closing tags do
						// not reset lastTag, so text after "</b>" is still judged by the last
						// opening tag.
						tagname = tag.Substring(2, tag.Length - 3);
						if (tagname.ToLower().Trim() == "codesnip")
						{
							codeSnip = false;
						}
					}
					else
					{
						int k = tag.IndexOf(' ');
						if (k == -1)
						{
							k = tag.IndexOf('>');
						}
						// An opening tag's name ends at the first space or at '>'. lastTag keeps
						// the original case, so canContainText treats "P" differently from "p".
						tagname = tag.Substring(1, k - 1);
						if (tagname.ToLower().Trim() == "codesnip")
						{
							codeSnip = true;
						}
						lastTag = tagname;
					}
					result += tag;
					i += tag.Length;
				}
				else
				{
					string m;
					int j = text.IndexOf('<', i + 1);
					if (j > -1)
					{
						m = text.Substring(i, j - i);
					}
					else
					{
						m = text.Substring(i);
					}
					string tmp = m.Trim();
					if (tmp.Length > 0 || codeSnip)
					{
						if (canContainText(lastTag) && !codeSnip)
						{
							result += "<text>" + m + "</text> ";
						}
						else
						{
							result += m;
						}
					}
					i += m.Length;
				}
			}
			return result;
		}

		/// <summary>
		/// The empty name is included so that text appearing before any opening tag is wrapped as
		/// well.
		/// </summary>
		private bool canContainText(string aTag)
		{
			return (aTag == "" || aTag == "p" || aTag == "td" || aTag == "th" || aTag == "b" || aTag == "u" || aTag == "i" || aTag == "link" || aTag == "ul" || aTag == "li");
		}

		/// <summary>
		/// Previews only a selected node that has a file. The page is serialized through
		/// saveFileToString, so unsaved edits are shown.
		/// </summary>
		private void showPreview()
		{
			TreeNode n = menuTreeView.SelectedNode;
			if (n == null || !isNodeWithFile(n))
			{
				return;
			}
			string s = saveFileToString();
			loadHTMLFromString(s);
		}

		/// <summary>
		/// Simulates a click on the options button when no template is configured or the configured
		/// file does not exist.
		/// </summary>
		private void checkXsltTemplate()
		{
			string s = getXsltFullPath();
			if (!string.IsNullOrEmpty(s) && File.Exists(s))
			{
				return;
			}
			toolStripButtonOptions.PerformClick();
		}

		/// <summary>
		/// A relative template name is resolved against DocFolder and normalized by GetFullPath, so
		/// "tpl\page.xslt" becomes the full path of DocFolder\tpl\page.xslt. A null or empty
		/// setting is returned unchanged.
		/// </summary>
		private string getXsltFullPath()
		{
			string s = Properties.Settings.Default.XsltTemplateName;
			if (!string.IsNullOrEmpty(s))
			{
				if (!Path.IsPathRooted(s))
				{
					s = Properties.Settings.Default.DocFolder + "\\" + s;
				}
				s = Path.GetFullPath(s);
			}
			return s;
		}

		private void loadHTMLFromFile(string absXmlPath)
		{
			using (StreamReader sr = new StreamReader(absXmlPath))
			{
				loadHTMLFromString(sr.ReadToEnd());
			}
		}

		private void loadHTMLFromString(string xml)
		{
			string xsltPath = getXsltFullPath();
			// File.Exists is false for a null or empty path, so an unset template falls back to
			// the untransformed view.
			if (!File.Exists(xsltPath))
			{
				showUnTransformedXml();
				return;
			}
			showTransformedXml(xml, xsltPath);
		}

		/// <summary>
		/// Navigates to the node's file on disk, so this view shows the stored file rather than the
		/// XML string being previewed.
		/// </summary>
		private void showUnTransformedXml()
		{
			TreeNode n = menuTreeView.SelectedNode;
			if (n != null)
			{
				webBrowserPreview.Navigate(Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(n));
			}
			else
			{
				webBrowserPreview.DocumentText = "<p>Can't show prewiew.<br/>This node has no file.</p>";
			}
		}

		private void showTransformedXml(string xml, string xsltPath)
		{
			// The previous cursor is restored in the finally block, and also before the early
			// return when the template fails to load.
			Cursor curCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				XslCompiledTransform xslTransformer = new XslCompiledTransform();
				try
				{
					xslTransformer.Load(xsltPath);
				}
				catch (Exception ex)
				{
					string sMsg = "Can't load XSLT. Exception occurred:\n" + ex.Message;
					// The inner exception's message is added because XSLT compile errors often
					// carry their detail there.
					if (ex.InnerException != null)
					{
						sMsg += "\n" + ex.InnerException.Message;
					}
					MessageBox.Show(sMsg);
					showUnTransformedXml();
					this.Cursor = curCursor;
					return;
				}
				string sHtml = getHtmlString(xml, xslTransformer);
				// Browser versions below 7 are first sent to about:blank. Messages are then pumped
				// until the blank page is complete, and only after that is the HTML written into
				// the document. Newer versions take DocumentText directly.
				if (webBrowserPreview.Version.Major < 7)
				{
					webBrowserPreview.Navigate("about:blank");
					while (webBrowserPreview.ReadyState != WebBrowserReadyState.Complete)
					{
						Application.DoEvents();
					}
					webBrowserPreview.Document.Write(sHtml);
				}
				else
				{
					webBrowserPreview.DocumentText = sHtml;
				}
			}
			finally
			{
				this.Cursor = curCursor;
			}
		}

		/// <summary>
		/// Rewrites image references relative to the node file's folder and applies the XSLT with
		/// no arguments. The HTML is then passed to GetPreviewHtmlString together with every file
		/// path listed in comboBoxParamFile.
		/// </summary>
		private string getHtmlString(string strXmlText, XslCompiledTransform xslt)
		{
			string nodeFileDir = Path.GetDirectoryName(getFileFromNodeTag(menuTreeView.SelectedNode));
			strXmlText = RegExUtils.ProcessImages(strXmlText, nodeFileDir);
			XmlReader xmlR = XmlReader.Create(new StringReader(strXmlText));
			StringWriter sw = new StringWriter();
			xslt.Transform(xmlR, null, sw);
			string s = sw.ToString();
			string[] links = getFilesLinks();
			s = RegExUtils.GetPreviewHtmlString(s, links);
			if (isDemo())
			{
				// In demo mode a notice div is inserted right after the first <body> tag. Without
				// a body tag the HTML is left unchanged.
				Match m = Regex.Match(s, @"<body[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (m.Success)
				{
					int pos = s.IndexOf(m.Value);
					int len = m.Value.Length;
					s = s.Substring(0, pos + len) + "<div class=\"\" style=\"border: #999999 1px solid; background-color: #cccccc; font-family: Verdana; font-size: 13px; color: #666666;\" align=\"center\">This help file was created with the Trial Version of Squirrel&trade;.</div>" + s.Substring(pos + len);
				}
			}
			return s;
		}

		/// <summary>
		/// Collects the Path of each TextPair in comboBoxParamFile, in list order. The cast throws
		/// if an item is not a TextPair.
		/// </summary>
		private string[] getFilesLinks()
		{
			string[] links = new string[comboBoxParamFile.Items.Count];
			for (int k = 0; k < comboBoxParamFile.Items.Count; k++)
			{
				TextPair twp = (TextPair)comboBoxParamFile.Items[k];
				links[k] = twp.Path;
			}
			return links;
		}

		/// <summary>
		/// initPreviewWebBrowser exposes this form as ObjectForScripting, so script in the preview
		/// page can call this public method through window.external.
		/// </summary>
		public void myNavigate(string url)
		{
			MyNodeTag ntag = (MyNodeTag)menuTreeView.SelectedNode.Tag;
			if (string.IsNullOrEmpty(_loadedPath))
			{
				// When no path has been loaded yet, the selected node's file is the base against
				// which relative URLs are resolved.
				_loadedPath = Properties.Settings.Default.DocFolder + "\\" + ntag.NodeFile;
			}
			string absSource = Utils.GetAbsPath(_loadedPath, url);
			// Only a target that exists on disk and matches a tree node changes the selection. The
			// first match from the depth-first search is chosen.
			if (File.Exists(absSource))
			{
				string searchFileName = absSource.Replace(Properties.Settings.Default.DocFolder + "\\", "");
				TreeNode[] tns = findTreeNodesWithFileName(searchFileName, this.menuTreeView.Nodes, true);
				if (tns.Length > 0)
				{
					menuTreeView.SelectedNode = tns[0];
				}
			}
		}

		/// <summary>
		/// Inserts the key or overwrites its value, so each key holds exactly one entry.
		/// </summary>
		private void updateLastComboboxValue(int sKey, string sValue)
		{
			if (!m_LastComboboxValues.ContainsKey(sKey))
			{
				m_LastComboboxValues.Add(sKey, sValue);
			}
			else
			{
				m_LastComboboxValues[sKey] = sValue;
			}
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if (cb != null)
			{
				// A combo box's Tag holds its bound control, as set in bindFormFields. Combo boxes
				// without a Control in their Tag are ignored.
				Control ct = cb.Tag as Control;
				if (ct != null)
				{
					updateBindedControlText(cb, ct);
				}
			}
		}

		/// <summary>
		/// Copies the chosen item's name into the bound control only if that control is empty or
		/// still holds the last value this method wrote, so text the user typed or a page loaded is
		/// kept.
		/// </summary>
		private void updateBindedControlText(ComboBox cb, Control ct)
		{
			// For example, on the first selection of "Foo" into an empty control, no key exists
			// and the text is empty, so "Foo" is written and recorded. If the user then types
			// "Bar", the text differs from "Foo" and is not empty, so the method returns and the
			// typed text is kept.
			string ctText = ct is IHintText ? ((IHintText)ct).InternalText : ct.Text;
			if ((!m_LastComboboxValues.ContainsKey(cb.GetHashCode()) || ctText != m_LastComboboxValues[cb.GetHashCode()]) && !string.IsNullOrEmpty(ctText))
			{
				return;
			}
			if (cb.SelectedItem != null)
			{
				string s = null;
				if (cb.SelectedItem is TextPair)
				{
					s = ((TextPair)cb.SelectedItem).Name;
				}
				else
				{
					s = cb.SelectedItem.ToString();
				}
				if (ct is IHintText)
				{
					((IHintText)ct).InternalText = s;
				}
				else
				{
					ct.Text = s;
				}
				// Entries are keyed by the combo box's hash code. The value stored is the text
				// written to the control, which the next selection compares with.
				updateLastComboboxValue(cb.GetHashCode(), s);
			}
		}

		/// <summary>
		/// Copies the text of the first &lt;title&gt; element into ct. A missing file, a parse
		/// error or no title leaves ct unchanged.
		/// </summary>
		private void setTitleFromFile(Control ct, string fileName)
		{
			if (File.Exists(fileName))
			{
				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(fileName);
					XmlNodeList nl = xmlDoc.GetElementsByTagName("title");
					if (nl.Count > 0)
					{
						ct.Text = nl[0].InnerText;
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Acts only when the selected node sits under "Samples". n.Index is used as the index into
		/// m_Samples, so that group's children must stay in the same order as the list. The node
		/// reads "[lang] title", for example "[C#] Hello", and turns bold when code is present,
		/// unless _blockTree is set.
		/// </summary>
		private void sample_TextChanged(object sender, EventArgs e)
		{
			if (!isNodeParentNameEqual("Samples"))
			{
				return;
			}
			TreeNode n = fileTreeView.SelectedNode;
			Sample sample = (Sample)m_Samples[n.Index];
			if (sender == comboBoxSampleCodeLang) { sample.SampleLang = comboBoxSampleCodeLang.Text; }
			if (sender == textBoxSampleTitle) { sample.SampleTitle = textBoxSampleTitle.Text; }
			if (sender == textBoxSampleCode) { sample.SampleCode = textBoxSampleCode.Text; }
			m_Samples[n.Index] = sample;
			n.Text = "[" + sample.SampleLang + "] " + sample.SampleTitle;
			if (n.Text.Length > 0) { labelPageCaption.Text = n.FullPath; }
			if (!_blockTree)
			{
				highlightNode(n, !string.IsNullOrEmpty(textBoxSampleCode.Text));
			}
		}

		/// <summary>
		/// Same scheme as the samples handler, for m_Parameters. The signature is rebuilt after
		/// each edit, and a node is bold when its parameter has a description.
		/// </summary>
		private void params_TextChanged(object sender, EventArgs e)
		{
			if (!isNodeParentNameEqual("Parameters"))
			{
				return;
			}
			TreeNode n = fileTreeView.SelectedNode;
			Parameter param = (Parameter)m_Parameters[n.Index];
			if (sender == textBoxParamName)
			{
				param.ParamName = textBoxParamName.Text;
				n.Text = param.ParamName;
			}
			if (sender == comboBoxParamType) { param.ParamType = comboBoxParamType.Text; }
			if (sender == comboBoxParamFile) { param.ParamLink = getFileFromCombobox(comboBoxParamFile); }
			if (sender == textBoxParamDescription) { param.ParamDescr = textBoxParamDescription.Text; }
			m_Parameters[n.Index] = param;
			updateSignature();
			if (n.Text.Length > 0) { labelPageCaption.Text = n.FullPath; }

			if (!_blockTree)
			{
				highlightNode(n, !string.IsNullOrEmpty(textBoxParamDescription.Text));
			}
		}

		/// <summary>
		/// Same scheme for m_Bases, with the base type used as the node caption.
		/// </summary>
		private void bases_TextChanged(object sender, EventArgs e)
		{
			if (!isNodeParentNameEqual("Bases"))
			{
				return;
			}
			TreeNode n = fileTreeView.SelectedNode;
			Base curBase = (Base)m_Bases[n.Index];
			if (sender == comboBoxBaseType)
			{
				curBase.BaseType = comboBoxBaseType.Text;
				n.Text = curBase.BaseType;
			}
			if (sender == comboBoxBaseFile) { curBase.BaseLink = getFileFromCombobox(comboBoxBaseFile); }
			m_Bases[n.Index] = curBase;
			updateSignature();
			if (n.Text.Length > 0) { labelPageCaption.Text = n.FullPath; }
		}

		/// <summary>
		/// Skipped while _blockTextChange is set. Otherwise it sets both image indexes from
		/// getCurObjectIconIndex, but only when they differ. It assumes a node is selected.
		/// </summary>
		private void updateCurrentNodeIcon()
		{
			if (_blockTextChange)
			{
				return;
			}
			TreeNode n = menuTreeView.SelectedNode;
			int ind = getCurObjectIconIndex();
			if (ind != n.ImageIndex)
			{
				n.ImageIndex = n.SelectedImageIndex = ind;
			}
		}

		private void signature_TextChanged(object sender, EventArgs e)
		{
			updateCurrentNodeIcon();
			updateSignature();
		}

		/// <summary>
		/// An empty name clears the signature. Modifier and method-type combo boxes still showing
		/// their hint count as empty. The type comes from comboBoxClassType for classes, from
		/// comboBoxVarType for events and variables, and from comboBoxMethodType otherwise.
		/// </summary>
		private void updateSignature()
		{
			string name = "";
			name = textBoxMethodName.InternalText.Trim();
			if (name.Length == 0)
			{
				textBoxSignature.Text = "";
				return;
			}
			string mod1 = "";
			if (comboBoxMethodMod1.InternalText != comboBoxMethodMod1.Hint)
			{
				mod1 = comboBoxMethodMod1.InternalText.Trim();
			}
			string mod2 = "";
			if (comboBoxMethodMod2.InternalText != comboBoxMethodMod2.Hint)
			{
				mod2 = comboBoxMethodMod2.InternalText.Trim();
			}
			string typ = "";
			if (radioButtonClass.Checked)
			{
				typ = comboBoxClassType.Text.Trim();
			}
			else if (radioButtonEvent.Checked || radioButtonVar.Checked)
			{
				typ = comboBoxVarType.InternalText.Trim(); //because combobox.text unreliable
			}
			else if (comboBoxMethodType.InternalText != comboBoxMethodType.Hint)
			{
				typ = comboBoxMethodType.InternalText.Trim();
			}
			textBoxSignature.Text = buildSignatureString(name, mod1, mod2, typ);
		}

		/// <summary>
		/// Joins the parts with spaces, then collapses runs of whitespace and trims, so empty parts
		/// disappear. For example, "public", "", "int" and "Count" with a full property give
		/// "public  int Count { get; set; }", which becomes "public int Count { get; set; }".
		/// </summary>
		private string buildSignatureString(string name, string mod1, string mod2, string typ)
		{
			string result = mod1 + " ";
			result += mod2 + " ";
			result += typ + " ";
			result += name;
			if (radioButtonFunc.Checked)
			{
				result += buildParamsString();
			}
			else if (radioButtonClass.Checked)
			{
				result += buildBasesString();
			}
			else if (radioButtonProp.Checked)
			{
				result += buildPropertyString();
			}
			result = Regex.Replace(result, @"\s+", " ");
			return result.Trim();
		}

		/// <summary>
		/// Full yields both accessors, Read only get and Write only set. With none of these checked
		/// the result is " { }".
		/// </summary>
		private string buildPropertyString()
		{
			string result = " {";
			if (radioButtonFull.Checked || radioButtonRead.Checked)
			{
				result += " get;";
			}
			if (radioButtonFull.Checked || radioButtonWrite.Checked)
			{
				result += " set;";
			}
			result += " }";
			return result;
		}

		/// <summary>
		/// Produces " : A, B", or an empty string when there are no bases. A null BaseType adds an
		/// empty entry.
		/// </summary>
		private string buildBasesString()
		{
			string result = "";
			if (m_Bases.Count > 0)
			{
				result += " : ";
			}
			for (int i = 0; i < m_Bases.Count; i++)
			{
				Base curBase = (Base)m_Bases[i];
				string baseType = (curBase.BaseType == null) ? "" : curBase.BaseType.Trim();
				if (i > 0)
				{
					result += ", ";
				}
				result += baseType;
			}
			return result;
		}

		/// <summary>
		/// Produces "(int a, string b)", or "()" when there are no parameters. Any '&amp;' in a
		/// type is doubled, so "int&amp;" appears as "int&amp;&amp;".
		/// </summary>
		private string buildParamsString()
		{
			string result = "(";
			for (int i = 0; i < m_Parameters.Count; i++)
			{
				Parameter param = (Parameter)m_Parameters[i];
				string paramName = (param.ParamName == null) ? "" : param.ParamName.Trim();
				string paramType = (param.ParamType == null) ? "" : param.ParamType.Trim();
				if (i > 0)
				{
					result += ", ";
				}
				result += paramType.Replace("&", "&&") + " " + paramName;
			}
			result += ")";
			return result;
		}

		/// <summary>
		/// On leaving the title box, a changed trimmed title renames the node. The method name
		/// follows only if it still equals the old title. The window caption is updated, and the
		/// user is offered to update links in files that refer to this one.
		/// </summary>
		private void textBoxTitle_Leave(object sender, EventArgs e)
		{
			TreeNode n = menuTreeView.SelectedNode;
			if (n != null && !_blockTextChange)
			{
				string oldTitle = n.Text;
				string newTitle = textBoxTitle.Text.Trim();
				if (oldTitle == newTitle)
				{
					return;
				}
				n.Text = newTitle;
				if (textBoxMethodName.InternalText == oldTitle)
				{
					textBoxMethodName.InternalText = newTitle;
				}
				setWindowText(newTitle);
				updateRefLinks(n, oldTitle);
			}
		}

		private void setWindowText(string newTitle)
		{
			this.Text = newTitle + " - Squirrel";
		}

		private void updateRefLinks(TreeNode node, string oldTitle)
		{
			MyNodeTag tag = node.Tag as MyNodeTag;
			if (tag != null && tag.RefCount > 0)
			{
				string thisFile = Properties.Settings.Default.DocFolder + "\\" + tag.NodeFile;
				// The user is asked only when the node has referers. The same file is passed as
				// both old and new path, because only the title changes.
				if (DialogResult.Yes == MessageBox.Show("Some files have links to this file.\nChange their links?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					changeRefLinks(tag, thisFile, thisFile, oldTitle, node.Text);
				}
			}
		}

		/// <summary>
		/// Starts from the node's own font if it has one, otherwise the tree's font. When the bold
		/// state already matches, nothing changes. Otherwise a new Font with the wanted style is
		/// built from the current one.
		/// </summary>
		private void highlightNode(TreeNode n, bool bBold)
		{
			if (n == null)
			{
				return;
			}
			Font nodeFont = fileTreeView.Font;
			if (nodeFont == null)
			{
				return;
			}
			if (n.NodeFont != null)
			{
				nodeFont = n.NodeFont;
			}
			if (bBold == nodeFont.Bold)
			{
				return;
			}
			FontStyle fs = bBold ? FontStyle.Bold : FontStyle.Regular;
			n.NodeFont = new Font(nodeFont, fs);
			n.Text = n.Text; // need to get current bound event to fire
		}

		/// <summary>
		/// Same scheme for m_Exceptions, with the exception type used as the node caption.
		/// </summary>
		private void exception_TextChanged(object sender, EventArgs e)
		{
			if (!isNodeParentNameEqual("Exceptions"))
			{
				return;
			}
			TreeNode n = fileTreeView.SelectedNode;
			ExceptionItem ex = (ExceptionItem)m_Exceptions[n.Index];
			if (sender == comboBoxExceptionType)
			{
				ex.ExceptionType = comboBoxExceptionType.Text;
				n.Text = ex.ExceptionType;
			}
			if (sender == comboBoxExceptionFile) { ex.ExceptionFile = getFileFromCombobox(comboBoxExceptionFile); }
			m_Exceptions[n.Index] = ex;
			if (n.Text.Length > 0) { labelPageCaption.Text = n.FullPath; }
		}

		/// <summary>
		/// Same scheme for m_Seealso, with the caption text used as the node text.
		/// </summary>
		private void seeAlso_TextChanged(object sender, EventArgs e)
		{
			if (!isNodeParentNameEqual("See Also"))
			{
				return;
			}
			TreeNode n = fileTreeView.SelectedNode;
			Seealso seeAlso = (Seealso)m_Seealso[n.Index];
			if (sender == textBoxSeeAlsoCaption)
			{
				seeAlso.SeealsoName = textBoxSeeAlsoCaption.Text;
				n.Text = seeAlso.SeealsoName;
			}
			if (sender == comboBoxSeeAlsoFile) { seeAlso.SeealsoFile = getFileFromCombobox(comboBoxSeeAlsoFile); }
			m_Seealso[n.Index] = seeAlso;
			if (n.Text.Length > 0) { labelPageCaption.Text = n.FullPath; }
		}

		private MyMsgFilter msgFilter = new MyMsgFilter();
		private ImageList menuTreeViewImageList = new ImageList();
		private ContextMenuStrip menuTreeContextMenu = new ContextMenuStrip();
		private ContextMenuStrip fileTreeContextMenu = new ContextMenuStrip();
		/// <summary>
		/// The detail lists. Each item's position matches its child node's Index within its
		/// fileTreeView group.
		/// </summary>
		private ArrayList m_Exceptions = new ArrayList();
		private ArrayList m_Seealso = new ArrayList();
		private ArrayList m_Samples = new ArrayList();
		private ArrayList m_Parameters = new ArrayList();
		private ArrayList m_Bases = new ArrayList();
		private KeyGen1 keygen = KeyGen1.Create();
		private Hashtable _dhtmlActivated = new Hashtable();
		/// <summary>
		/// Maps a combo box's hash code to the last text written into its bound control, which
		/// updateBindedControlText compares with.
		/// </summary>
		private Dictionary<int, string> m_LastComboboxValues = new Dictionary<int, string>();
		private ArrayList misspelledWords = new ArrayList();
		private ArrayList segments = new ArrayList();

		public MainForm()
		{
			// InitializeComponent runs first, so the controls exist before init wires them up.
			InitializeComponent();
			init();
		}

		private void init()
		{
			// KeyPreview lets the form see key events before the focused control does.
			KeyPreview = true;
			createMenuTreeContextMenu();
			addDragDropHandlers();
			bindFormFields();
			initDhtmls();
			setComboBoxesProperties();
			initPreviewWebBrowser();
			initRegExEvaluators();
			initSpelling();
		}

		/// <summary>
		/// Editor browsers suppress script errors and are put in design mode before their handlers
		/// are attached. addDhtmlHandlers subscribes to each browser's Document, so Document must
		/// already exist at that point.
		/// </summary>
		private void initDhtmls()
		{
			webBrowser1Description.ScriptErrorsSuppressed = true;
			webBrowser2Remarks.ScriptErrorsSuppressed = true;
			webBrowser3Return.ScriptErrorsSuppressed = true;
			webBrowser4ExceptCond.ScriptErrorsSuppressed = true;
			setDesignModeOn(webBrowser1Description);
			setDesignModeOn(webBrowser2Remarks);
			setDesignModeOn(webBrowser3Return);
			setDesignModeOn(webBrowser4ExceptCond);
			addDhtmlsHandlers();
			initDhtmlMenu();
		}

		private void initRegExEvaluators()
		{
			// The document folder is copied into the static RegExUtils at start-up, for use by its
			// image and link processing.
			RegExUtils.DocFolderPath = Properties.Settings.Default.DocFolder;
			RegExUtils.AllowedAttrs = "";
		}

		private void initPreviewWebBrowser()
		{
			webBrowserPreview.ObjectForScripting = this;
			webBrowserPreview.AllowNavigation = true;
			webBrowserPreview.ScriptErrorsSuppressed = true;
		}

		private void setComboBoxesProperties()
		{
			// Marks each file combo box as holding TextPair items, which getFilesLinks and
			// updateBindedControlText cast to.
			comboBoxVarTypeFile.ItemsAreTextpair = true;
			comboBoxSeeAlsoFile.ItemsAreTextpair = true;
			comboBoxReturnFile.ItemsAreTextpair = true;
			comboBoxParamFile.ItemsAreTextpair = true;
			comboBoxExceptionFile.ItemsAreTextpair = true;
			comboBoxBaseFile.ItemsAreTextpair = true;
		}

		private void addDhtmlsHandlers()
		{
			addDhtmlHandlers(webBrowser1Description);
			addDhtmlHandlers(webBrowser2Remarks);
			addDhtmlHandlers(webBrowser3Return);
			addDhtmlHandlers(webBrowser4ExceptCond);
		}

		private void addDhtmlHandlers(WebBrowser browser)
		{
			((Control)browser).Enter += new EventHandler(axDHTMLEdit_Enter);
			((Control)browser).Leave += new EventHandler(axDHTMLEdit_Leave);
			browser.GotFocus += new EventHandler(axDHTMLEdit_GotFocus);
			browser.Document.ContextMenuShowing += new HtmlElementEventHandler(ContextMenuShowing_Handler);
			browser.Document.MouseDown += new HtmlElementEventHandler(axDHTMLEdit_MouseDown);
			browser.Document.MouseUp += new HtmlElementEventHandler(axDHTMLEdit_MouseUp);
			browser.PreviewKeyDown += new PreviewKeyDownEventHandler(axDHTMLEdit_PreviewKeyDown);
		}

		/// <summary>
		/// Each file combo box's Tag names the control that receives the chosen item's name when
		/// the selection changes.
		/// </summary>
		private void bindFormFields()
		{
			comboBoxParamFile.Tag = comboBoxParamType;
			comboBoxBaseFile.Tag = comboBoxBaseType;
			comboBoxExceptionFile.Tag = comboBoxExceptionType;
			comboBoxSeeAlsoFile.Tag = textBoxSeeAlsoCaption;
			comboBoxVarTypeFile.Tag = comboBoxVarType;
			comboBoxReturnFile.Tag = comboBoxMethodType;
		}
	}
}
