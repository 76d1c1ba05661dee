/*
 * Loads a documentation XML entry into the editor's fields and keeps the help tree and its files
 * in step. The read* and fill* helpers take the entry's title, description, remarks, signature,
 * exceptions, samples and see-also parts and put them into text boxes, combo boxes, embedded
 * browsers, the item lists and the file tree. A Hashtable keyed by control records which fields
 * were filled: markFieldsAsNotRead must run first to set all nine keys to false, the fillers set
 * keys to true, and clearUnreadFields then empties whatever stayed false. DHTML helpers turn XML
 * fragments into HTML pages with fonts from the settings. The remaining handlers keep a shared
 * _Types.xml list of modifiers, languages and types, and add or edit menu tree nodes along with
 * their backing XML files.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;
using System.Security.Permissions;
using System.Xml;
using System.Xml.XPath;
using System.Web;
using Microsoft.Win32;
using mshtml;

namespace Squirrel {
  public partial class MainForm : Form
  {
    #region Filling actions.
    /// <summary>
    /// Shows the remarks element's inner XML in the remarks browser without expanding child lists,
    /// and marks that browser as read so clearUnreadFields keeps it.
    /// </summary>
    private void readRemarksNode(XmlNode xmlParent, Hashtable htFieldsRead) {
      XmlNode nodeRemarks = xmlParent.SelectSingleNode("remarks");
      if (nodeRemarks != null) {
        setDhtmlTextFromNode(webBrowser2Remarks, nodeRemarks, false);
        htFieldsRead[webBrowser2Remarks] = true;
      }
    } // readRemarksNode
    
    private void readExceptionsNode(XmlNode xmlParent) {
      XmlNode nodeExceptions = xmlParent.SelectSingleNode("exceptions");
      if (nodeExceptions != null) {
        fillExceptions(nodeExceptions);
      }
    } // readExceptionsNode
    
    /// <summary>
    /// Returns true only when a signature element exists. The signature's fields are marked read
    /// inside fillSignature, not here.
    /// </summary>
    private bool readSignatureNode(XmlNode xmlParent, Hashtable htFieldsRead) {
      XmlNode nodeSignature = xmlParent.SelectSingleNode("signature");
      if (nodeSignature != null) {
        fillSignature(nodeSignature, htFieldsRead);
        return true;
      }
      else {
        return false;
      }
    } // readSignatureNode
    
    /// <summary>
    /// Returns true when there is no descriptionarticle element, so a missing description counts as
    /// a normal description. Otherwise it returns fillDescription's result, which is false only
    /// when the element has only="true".
    /// </summary>
    private bool readDescriptionNode(XmlNode xmlParent, Hashtable htFieldsRead) {
      XmlNode nodeDescr = xmlParent.SelectSingleNode("descriptionarticle");
      if (nodeDescr != null) {
        htFieldsRead[webBrowser1Description] = true;
        return fillDescription(nodeDescr);
      }
      else {
        return true;
      }
    } // readDescriptionNode
    
    private void readTitleNode(XmlNode xmlParent) {
      XmlNode nodeTitle = xmlParent.SelectSingleNode("title");
      if (nodeTitle != null) {
        textBoxTitle.Text = nodeTitle.InnerText;
      }
    } // readTitleNode
    
    /// <summary>
    /// Each cast to bool throws if its key was never set, so markFieldsAsNotRead must have run on
    /// this table first. The text fields are cleared only when they still hold text, which avoids
    /// needless Clear calls.
    /// </summary>
    private void clearUnreadFields(Hashtable htFieldsRead) {
      if ((bool)htFieldsRead[webBrowser1Description] == false) {
        clearDhtmlText(webBrowser1Description);
      }
      if ((bool)htFieldsRead[webBrowser2Remarks] == false) {
        clearDhtmlText(webBrowser2Remarks);
      }
      if ((bool)htFieldsRead[webBrowser3Return] == false) {
        clearDhtmlText(webBrowser3Return);
      }
      if ((bool)htFieldsRead[comboBoxReturnFile] == false && comboBoxReturnFile.InternalText.Length > 0) {
        comboBoxReturnFile.Clear();
      }
      if ((bool)htFieldsRead[textBoxMethodName] == false && textBoxMethodName.InternalText.Length > 0) {
        textBoxMethodName.Clear();
      }
      if ((bool)htFieldsRead[comboBoxMethodMod1] == false && comboBoxMethodMod1.InternalText.Length > 0) {
        comboBoxMethodMod1.Clear();
      }
      if ((bool)htFieldsRead[comboBoxMethodMod2] == false && comboBoxMethodMod2.InternalText.Length > 0) {
        comboBoxMethodMod2.Clear();
      }
      if ((bool)htFieldsRead[comboBoxMethodType] == false && comboBoxMethodType.InternalText.Length > 0) {
        comboBoxMethodType.Clear();
      }
      if ((bool)htFieldsRead[comboBoxVarTypeFile] == false && comboBoxVarTypeFile.InternalText.Length > 0) {
        comboBoxVarTypeFile.Clear();
      }
    } // clearUnreadFields
    
    /// <summary>
    /// Setting Checked raises CheckedChanged only when the value really changes. When the box
    /// already has the wanted state, the handler is called directly, so its side effects run in
    /// both cases.
    /// </summary>
    private void forceCheckBoxDescriptionCheckedChanged(bool bDescr) {
      if (checkBoxDescription.Checked != bDescr) {
        checkBoxDescription.Checked = bDescr;
      }
      else {
        checkBoxDescription_CheckedChanged(null, EventArgs.Empty);
      }
    } // forceCheckBoxDescriptionCheckedChanged

    /// <summary>
    /// Sets the same nine keys that clearUnreadFields reads. A control added to one of the two
    /// methods must be added to the other, or the cast to bool there fails.
    /// </summary>
    private void markFieldsAsNotRead(Hashtable htFieldsRead) {
      htFieldsRead[webBrowser1Description] = false;
      htFieldsRead[webBrowser2Remarks] = false;
      htFieldsRead[webBrowser3Return] = false;
      htFieldsRead[comboBoxReturnFile] = false;
      htFieldsRead[comboBoxMethodMod1] = false;
      htFieldsRead[comboBoxMethodMod2] = false;
      htFieldsRead[textBoxMethodName] = false;
      htFieldsRead[comboBoxMethodType] = false;
      htFieldsRead[comboBoxVarTypeFile] = false;
    } // markFieldsAsNotRead
    #endregion // Filling actions.
    
    #region DHTML related actions.

    /// <summary>
    /// With node null, the string src is used as the source text.
    /// </summary>
    private string setDhtmlTextFromString(WebBrowser b, string src, bool bProcessChildList) {
      return setDhtmlTextFromNode(b, null, src, bProcessChildList);
    } // setDhtmlTextFromString


    private string setDhtmlTextFromNode(WebBrowser b, XmlNode node, bool bProcessChildList) {
      return setDhtmlTextFromNode(b, node, null, bProcessChildList);
    } // setDhtmlTextFromNode


    /// <summary>
    /// Builds the HTML for a browser. The node's InnerXml is used when a node is given; otherwise
    /// src is used, and a null src gives an empty string. When bProcessChildList is true, childlist
    /// tags are expanded before XML tags are turned into HTML. With a null browser nothing is shown
    /// and only the converted text is returned, which is how fillException gets exception text.
    /// </summary>
    private string setDhtmlTextFromNode(WebBrowser b, XmlNode node, string src, bool bProcessChildList) {
      string res = "";
      if (node != null) {
        res += node.InnerXml;
      }
      else {
        res += src;
      }
      if (bProcessChildList) {
        res = processChildList(res);
      }
      res = RegExUtils.ConvertXmlTagsToHtml(res);
      if (b != null) {
        setDhtmlText(b, res);
      }
      return res;
    } // setDhtmlTextFromNode


    /// <summary>
    /// Replaces each &lt;childlist&gt;...&lt;/childlist&gt; block with the list built from the menu
    /// node selected at the time of the call. The lazy .*? with Singleline makes each block end at
    /// its own closing tag, even across line breaks, so two blocks in one text stay separate.
    /// </summary>
    private string processChildList(string txt) {
      TreeNode node = menuTreeView.SelectedNode;
      string childListText = buildChildList(node, false);
      return Regex.Replace(
        txt, 
        @"<childlist>.*?</childlist>",
        childListText, 
        RegexOptions.Singleline | RegexOptions.IgnoreCase
      );
    } // processChildList


    private void clearDhtmlText(WebBrowser b) {
      setDhtmlText(b, "");
    } // clearDhtmlText
    

    /// <summary>
    /// The browser is cleared and sent to about:blank, and waitFor waits for it, before
    /// DocumentText is set. That way the new page replaces a finished blank document.
    /// </summary>
    private void setDhtmlText(WebBrowser b, string s) {
      if (b == null) return;
      b.Document.Write(String.Empty);
      b.Navigate("about:blank");
      waitFor(b);

      // Relative links and images are resolved against a base folder. For DocFolder C:\Docs and a
      // selected node file api\Foo.xml, basePath becomes C:\Docs\api\. With no file, it stays
      // C:\Docs\.
      string basePath = Properties.Settings.Default.DocFolder + "\\";

      // Set base folder for the file.
      string sFile = getFileFromNodeTag(menuTreeView.SelectedNode);
      string fileFolder = String.IsNullOrEmpty(sFile) ? null : Path.GetDirectoryName(sFile);
      if (!String.IsNullOrEmpty(fileFolder)) {
        basePath = Properties.Settings.Default.DocFolder + "\\" + fileFolder + "\\";
      }

      // Font sizes are cast to int before they go into the CSS, so a setting of 10.5 becomes 10
      // pt. The h6 rule styles code blocks with the code font on a light blue background.
      b.DocumentText = 
        "<html><base href=\"" + basePath + "\"><head><style> " +
        "body, td, th{font-family: " + Properties.Settings.Default.FntMainName + 
        "; font-size: " + (int)Properties.Settings.Default.FntMainSize + 
        " pt; color: " + Properties.Settings.Default.FntMainColor + ";} " + 
        "h6{font-family: " + Properties.Settings.Default.FntCodeName + 
        "; font-weight: normal; font-size: " + (int)Properties.Settings.Default.FntCodeSize + 
        " pt; color: " + Properties.Settings.Default.FntCodeColor + 
        "; background-color: #EEEEFF} " +
        "td{border-style: solid; border-color: grey;border-width: 1px;} " +
        "img{border-width: 0px}</style>" +
        "<base href=\"" + Properties.Settings.Default.DocFolder + "\\\"/></head>" +
        "<body>" + s + "</body></html>";
    } // setDhtmlText
    #endregion
    
    #region Fill Signature
    /// <summary>
    /// Picks the first item whose text equals lng, ignoring case. When nothing matches, the current
    /// selection stays as it is.
    /// </summary>
    private void selectSampleLang(string lng) {
      for (int i=0; i<comboBoxSampleCodeLang.Items.Count; i++) {
        string s = comboBoxSampleCodeLang.Items[i].ToString();
        if (s.ToLower() == lng.ToLower()) {
          comboBoxSampleCodeLang.SelectedIndex = i;
          return;
        }
      }
    } // selectSampleLang
    
    /// <summary>
    /// The first child of the signature element is taken as the declaration, and its element name
    /// chooses the radio button and which sub-fillers run. Modifiers and name are filled for every
    /// kind. Any name other than function, delegate, event, variable or property is treated as a
    /// type kind: it is added to the type combo box if missing, and its bases are read.
    /// </summary>
    private void fillSignature(XmlNode node, Hashtable htFields) {
      XmlNode decl = node.FirstChild;
      if (decl != null) {
        fillMod1(decl, htFields);
        fillMod2(decl, htFields);
        fillName(decl, htFields);
        if (decl.Name == "function" || decl.Name == "delegate") {
          this.radioButtonFunc.Checked = true;
          fillReturn(decl, htFields);
          fillParameters(decl);
        }
        else if (decl.Name == "event") {
          this.radioButtonEvent.Checked = true;
          fillVarType(decl, htFields);
        }
        else if (decl.Name == "variable") {
          this.radioButtonVar.Checked = true;
          fillVarType(decl, htFields);
        }
        else if (decl.Name == "property") {
          this.radioButtonProp.Checked= true;
          fillReturn(decl, htFields);
          fillPropertyAccess(decl);
        }
        else {
          this.radioButtonClass.Checked = true;
          checkTypeExists(decl.Name);
          fillBases(decl);
        }
      }
    } // fillSignature


    /// <summary>
    /// Unknown type kinds are added to the combo box. Add returns the new index, so the selection
    /// then works for both new and existing entries.
    /// </summary>
    private void checkTypeExists(string typeName) {
      int nType = comboBoxClassType.Items.IndexOf(typeName);
      if (nType == -1) {
        nType = comboBoxClassType.Items.Add(typeName);
      }
      comboBoxClassType.SelectedIndex = nType;
    }
    
    /// <summary>
    /// An empty or missing access attribute leaves the radio buttons as they are. Any value other
    /// than read or write, such as readwrite, selects Full.
    /// </summary>
    private void fillPropertyAccess(XmlNode node) {
      string acc = XmlUtils.GetElementAttributeValue(node, "access");
      if (acc.Length > 0) {
        if (acc == "read") {
          this.radioButtonRead.Checked = true;
        }
        else if (acc == "write") {
          this.radioButtonWrite.Checked = true;
        }
        else {
          this.radioButtonFull.Checked = true;
        }
      }
    } // fillPropertyAccess
    
    /// <summary>
    /// Only a type element with a non-empty file attribute marks comboBoxVarTypeFile as read.
    /// Without one, that field is cleared later by clearUnreadFields.
    /// </summary>
    private void fillVarType(XmlNode node, Hashtable htFields) {
      XmlNode nodeType = node.SelectSingleNode("type");
      if (nodeType != null) {
        this.comboBoxVarType.InternalText = nodeType.InnerText;
        htFields[comboBoxMethodType] = true;
        string file = XmlUtils.GetElementAttributeValue(nodeType, "file");
        if (file.Length > 0) {
          TextPair p = new TextPair(nodeType.InnerText, file);
          // TextPair items are equal when their name and path are. When no item matches, only
          // the display text is set from the file.
          int idx = comboBoxVarTypeFile.Items.IndexOf(p);
          if (idx >= 0) {
            comboBoxVarTypeFile.SelectedIndex = idx;
          }
          else {
            comboBoxVarTypeFile.InternalText = getFileText(file, comboBoxVarTypeFile);
          }
          htFields[comboBoxVarTypeFile] = true;
        }
      }
    } // fillVarType
    
    /// <summary>
    /// The type and file attributes are read on their own. With a file but no type, the lookup pair
    /// is built with an empty type. The whole return element's inner XML is also shown in the
    /// return browser, so that browser is always marked read when the element exists.
    /// </summary>
    private void fillReturn(XmlNode node, Hashtable htFields) {
      XmlNode nodeReturn = node.SelectSingleNode("return");
      if (nodeReturn != null) {
        string type = XmlUtils.GetElementAttributeValue(nodeReturn, "type");
        if (type.Length > 0) {
          this.comboBoxMethodType.InternalText = type;
          htFields[comboBoxMethodType] = true;
        }
        string file = XmlUtils.GetElementAttributeValue(nodeReturn, "file");
        if (file.Length > 0) {
          TextPair p = new TextPair(type, file);
          int idx = comboBoxReturnFile.Items.IndexOf(p);
          // A matching item is selected. Otherwise only the shown text is derived from the file
          // path by getFileText.
          if (idx >= 0) {
            comboBoxReturnFile.SelectedIndex = idx;
          }
          else {
            comboBoxReturnFile.InternalText = getFileText(file, comboBoxReturnFile);
          }
          htFields[comboBoxReturnFile] = true;
        }
        setDhtmlTextFromNode(webBrowser3Return, nodeReturn, false);
        htFields[webBrowser3Return] = true;
      }
    } // fillReturn
    
    private void fillMod1(XmlNode node, Hashtable htFields) {
      XmlNode nodeMod1 = node.SelectSingleNode("mod1");
      if (nodeMod1 != null) {
        this.comboBoxMethodMod1.InternalText = nodeMod1.InnerText;
        htFields[comboBoxMethodMod1] = true;
      }
    } // fillMod1
    
    /// <summary>
    /// A delegate without a mod2 element still gets "delegate" as its second modifier, so delegates
    /// show up as such in the modifier field.
    /// </summary>
    private void fillMod2(XmlNode node, Hashtable htFields) {
      XmlNode nodeMod2 = node.SelectSingleNode("mod2");
      if (nodeMod2 != null) {
        this.comboBoxMethodMod2.InternalText = nodeMod2.InnerText;
        htFields[comboBoxMethodMod2] = true;
      }
      else if (node.Name == "delegate") {
        this.comboBoxMethodMod2.InternalText = "delegate";
        htFields[comboBoxMethodMod2] = true;
      }
    } // fillMod2
    
    private void fillName(XmlNode node, Hashtable htFields) {
      XmlNode nodeName = node.SelectSingleNode("name");
      if (nodeName != null) {
        this.textBoxMethodName.InternalText = nodeName.InnerText;
        htFields[textBoxMethodName] = true;
      }
    } // fillName
    
    /// <summary>
    /// Returns false only for only="true". Any other non-empty value, or no attribute at all,
    /// leaves it true. The description text is rendered with childlist expansion, unlike remarks
    /// and return text.
    /// </summary>
    private bool fillDescription(XmlNode node) {
      bool bIsDescr = true;
      if (node != null) {
        string strOnly = XmlUtils.GetElementAttributeValue(node, "only");
        if (strOnly.Length > 0) {
          bIsDescr = (strOnly != "true");
        }
        setDhtmlTextFromNode(webBrowser1Description, node, true);
      }
      return bIsDescr;
    } // fillDescription

    //--- Bases
    private void fillBases(XmlNode nodeUp) {
      XmlNode nodeBases = nodeUp.SelectSingleNode("bases");
      if (nodeBases != null) {
        // The tree node may be null when the signature branch lacks a bases child. m_Bases is
        // still rebuilt, but no tree items are added.
        TreeNode basesNode = getBasesNode();
        clearArray(m_Bases);
        clearChildNodes(basesNode);
        foreach (XmlNode node in nodeBases.ChildNodes) {
          fillBase(node, basesNode);
        }
        if (basesNode != null) {
          basesNode.ExpandAll();
        }
      }
    } // fillBases

    /// <summary>
    /// Child nodes with other names, such as whitespace or comments, are skipped. Missing
    /// attributes give empty strings for type and file.
    /// </summary>
    private void fillBase(XmlNode baseElem, TreeNode basesNode) {
      if (baseElem.Name == "base") {
        string type = XmlUtils.GetElementAttributeValue(baseElem, "type");
        string file = XmlUtils.GetElementAttributeValue(baseElem, "file");
        m_Bases.Add(new Base(type, file));
        if (basesNode != null) {
          basesNode.Nodes.Add(type);
        }
      }
    } // fillBase

    //--- Parameters
    private void fillParameters(XmlNode node) { 
      XmlNode nodeParams = node.SelectSingleNode("parameters");
      if (nodeParams != null) {
        TreeNode paramsNode = getParametersNode();
        clearArray(m_Parameters);
        clearChildNodes(paramsNode);
        foreach (XmlNode node2 in nodeParams.ChildNodes) {
          fillParameter(node2, paramsNode);
        }
        if (paramsNode != null) {
          paramsNode.ExpandAll();
        }
      }
    } // fillParameters

    /// <summary>
    /// The parameter's description is its full inner text, so any markup inside it is flattened to
    /// plain text.
    /// </summary>
    private void fillParameter(XmlNode xmlParamNode, TreeNode paramsNode) { 
      if (xmlParamNode.Name == "parameter") {
        string name = XmlUtils.GetElementAttributeValue(xmlParamNode, "name");
        string type = XmlUtils.GetElementAttributeValue(xmlParamNode, "type");
        string file = XmlUtils.GetElementAttributeValue(xmlParamNode, "file");
        string desc = xmlParamNode.InnerText;
        m_Parameters.Add(new Parameter(name, type, file, desc));
        if (paramsNode != null) {
          paramsNode.Nodes.Add(name);
        }
      }
    } // fillParameter

    //--- Samples
    private void fillSamples(XmlNode node) { 
      if (node != null) {
        TreeNode samplesNode = getSamplesNode();
        clearArray(m_Samples);
        clearChildNodes(samplesNode);
        foreach (XmlNode sample in node.ChildNodes) {
          fillSample(sample, samplesNode);
        }
        if (samplesNode != null) {
          samplesNode.ExpandAll();
        }
      }
    } // fillSamples

    private void fillSample(XmlNode sample, TreeNode samplesNode) { 
      if (sample.Name == "sample") {
        string lang = XmlUtils.GetElementAttributeValue(sample, "lang");
        string title = "";
        string code = "";
        XmlNode nodeTitle = sample.SelectSingleNode("sampletitle");
        if (nodeTitle != null) {
          title = nodeTitle.InnerText;
        }
        // A sample without title or code keeps an empty string.
        XmlNode nodeCode = sample.SelectSingleNode("samplecode");
        if (nodeCode != null) {
          code = nodeCode.InnerText;
        }
        m_Samples.Add(new Sample(lang, title, code));
        if (samplesNode != null) {
          // Tree labels put the language in brackets before the title. A C# sample titled Usage
          // shows as "[C#] Usage", and one with no title shows as "[C#] ".
          samplesNode.Nodes.Add("[" + lang + "] " + title);
        }
      }
    } // fillSample

    //--- Exceptions
    private void fillExceptions(XmlNode node) { 
      if (node != null) {
        TreeNode excepNode = getExceptionsNode();
        clearArray(m_Exceptions);
        clearChildNodes(excepNode);
        foreach (XmlNode exception in node.ChildNodes) {
          fillException(exception, excepNode);
        }
        if (excepNode != null) {
          excepNode.ExpandAll();
        }
      }
    } // fillExceptions

    private void fillException(XmlNode exception, TreeNode excepNode) { 
      if (exception.Name == "exception") {
        string file = XmlUtils.GetElementAttributeValue(exception, "file");
        string type = XmlUtils.GetElementAttributeValue(exception, "type");
        // A null browser makes setDhtmlTextFromNode return the converted HTML without showing it,
        // so the stored text is already HTML.
        string text = setDhtmlTextFromNode(null, exception, false);
        m_Exceptions.Add(new ExceptionItem(type, text, file));
        if (excepNode != null) {
          excepNode.Nodes.Add(type);
        }
      }
    } // fillException

    //--- Seealso
    private void fillSeeAlsos(XmlNode node) { 
      if (node != null) {
        TreeNode seeNode = getSeealsoNode();
        clearArray(m_Seealso);
        clearChildNodes(seeNode);
        foreach (XmlNode see in node.ChildNodes) {
          fillSeeAlso(see, seeNode);
        }
        if (seeNode != null) {
          seeNode.ExpandAll();
        }
      }
    } // fillSeeAlsos

    private void fillSeeAlso(XmlNode see, TreeNode seeNode) { 
      // Only ref elements are read. The caption attribute becomes the tree label and the file
      // attribute the link target.
      if (see.Name == "ref") {
        string file = XmlUtils.GetElementAttributeValue(see, "file");
        string caption = XmlUtils.GetElementAttributeValue(see, "caption");
        m_Seealso.Add(new Seealso(caption, file));
        if (seeNode != null) {
          seeNode.Nodes.Add(caption);
        }
      }
    } // fillSeeAlso
    #endregion

    #region Find nodes
    private TreeNode getTitleNode() {
      return findNodeWithText("title", fileTreeView.Nodes);
    } // getTitleNode

    private TreeNode getPreviewNode() {
      return findNodeWithText("preview", fileTreeView.Nodes);
    } // getPreviewNode

    private TreeNode getRemarksNode() {
      return findNodeWithText("remarks", fileTreeView.Nodes);
    } // getRemarksNode

    private TreeNode getSignatureNode() {
      return findNodeWithText("signature", fileTreeView.Nodes);
    } // getSignatureNode

    /// <summary>
    /// Return, parameters and bases are looked up among the signature node's children. When the
    /// signature node is missing, these getters return null.
    /// </summary>
    private TreeNode getReturnNode() {
      TreeNode sig = getSignatureNode();
      if (sig != null) {
        return findNodeWithText("return", sig.Nodes);
      }
      else {
        return null;
      }
    } // getReturnNode

    private TreeNode getParametersNode() {
      TreeNode sig = getSignatureNode();
      if (sig != null) {
        return findNodeWithText("parameters", sig.Nodes);
      }
      else {
        return null;
      }
    } // getParametersNode

    private TreeNode getBasesNode() {
      TreeNode sig = getSignatureNode();
      if (sig != null) {
        return findNodeWithText("bases", sig.Nodes);
      }
      else {
        return null;
      }
    } // getBasesNode

    private TreeNode getSamplesNode() {
      return findNodeWithText("samples", fileTreeView.Nodes);
    } // getSamplesNode

    private TreeNode getExceptionsNode() {
      return findNodeWithText("exceptions", fileTreeView.Nodes);
    } // getExceptionsNode

    private TreeNode getSeealsoNode() {
      return findNodeWithText("see also", fileTreeView.Nodes);
    } // getSeealsoNode

    /// <summary>
    /// Compares ignoring case and looks only at the given collection, not at deeper levels. The
    /// first match wins, and null means none.
    /// </summary>
    private TreeNode findNodeWithText(string txt, TreeNodeCollection col) {
      foreach (TreeNode n in col) {
        if (n.Text.ToLower() == txt.ToLower()) {
          return n;
        }
      }
      return null;
    } // findNodeWithText
    #endregion
    
    #region Check if types exist
    /// <summary>
    /// Adds itemValue under colName/itemName in _Types.xml if it is not there yet, and saves only
    /// when something was added. If any argument is empty, nothing happens.
    /// </summary>
    private void checkCollectionItem(string colName, string itemName, string itemValue) {
      if (colName == "" || itemName == "" || itemValue == "") {
        return;
      }
      string pathName = Properties.Settings.Default.DocFolder + "\\_Types.xml";
      XmlDocument xmlDoc = new XmlDocument();
      // A missing file is first created with the default lists. If that save fails, the file is
      // still absent and Load throws.
      if (!File.Exists(pathName)) {
        checkBasicTypeCollections();
      }
      xmlDoc.Load(pathName);
      bool bChanges = createCollectionItemIfAbsent(xmlDoc, colName, itemName, itemValue);
      if (bChanges) {
        saveXmlDocumentTo(xmlDoc, pathName);
      }
    } // checkCollectionItem
    
    /// <summary>
    /// For colName types, itemName type and value int, the query is //xml/types/type[text()='int'].
    /// If nothing matches, the new item goes into the first types element anywhere in the document;
    /// if there is none, a new one is added under the root.
    /// </summary>
    private bool createCollectionItemIfAbsent(XmlDocument xmlDoc, string colName, string itemName, string itemValue) {
      bool bChanges = false;
      XPathNavigator navigator = xmlDoc.CreateNavigator();
      XPathExpression expr = XPathExpression.Compile(
        "//xml/" + colName + "/" + itemName + "[text()=" + toXPathLiteral(itemValue) + "]"
      );
      XPathNodeIterator iter = navigator.Select(expr);
      if (iter.Count == 0) {
        XmlNodeList nodeCol = xmlDoc.GetElementsByTagName(colName);
        XmlNode parentNode;
        if (nodeCol == null || nodeCol.Count == 0) {
          XmlNode newParent = xmlDoc.CreateNode(XmlNodeType.Element, colName, null);
          xmlDoc.DocumentElement.AppendChild(newParent);
          parentNode = newParent;
        }
        else {
          parentNode = nodeCol[0];
        }
        XmlNode newItem = xmlDoc.CreateNode(XmlNodeType.Element, itemName, null);
        newItem.InnerText = itemValue;
        parentNode.AppendChild(newItem);
        bChanges = true;
      }
      return bChanges;
    } // createCollectionItemIfAbsent

    /// <summary>
    /// Quotes a value so it can appear in XPath 1.0, which has no escape sequences. O'Neil becomes
    /// "O'Neil". A value with both quote kinds, such as a'b"c, becomes concat('a',"'",'b"c').
    /// </summary>
    private static string toXPathLiteral(string value) {
      if (value.IndexOf('\'') == -1) {
        return "'" + value + "'";
      }
      if (value.IndexOf('"') == -1) {
        return "\"" + value + "\"";
      }
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    } // toXPathLiteral
    
    /// <summary>
    /// Writes a starter _Types.xml with a root element named xml holding mod1s, mod2s, langs and
    /// types lists. After a successful save, the combo box collections are reloaded from it. Save
    /// errors are shown to the user and not rethrown.
    /// </summary>
    private void checkBasicTypeCollections() {
      string pathName = Properties.Settings.Default.DocFolder + "\\_Types.xml";
      if (!File.Exists(pathName)) {
        XmlDocument xmlDoc = createNewXmlDocument(false);
        XmlElement rootXml = xmlDoc.CreateElement("xml");
        addBasicMod1s(rootXml);
        addBasicMod2s(rootXml);
        addBasicLangs(rootXml);
        addBasicTypes(rootXml);
        xmlDoc.AppendChild(rootXml);
        try {
          saveXmlDocumentTo(xmlDoc, pathName);
          fillTypesCollections();
        }
        catch (Exception ex) {
          MessageBox.Show(
            "Can't save file \"" + pathName + "\".\n\n" + ex.Message, 
            "Error", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Error
          );
        }
      }
    } // checkBasicTypeCollections
    
    /// <summary>
    /// Each add* helper builds one list element with one child per name; here it is types with a
    /// type child for each basic type.
    /// </summary>
    private void addBasicTypes(XmlElement parentElement) {
      string[] names = new string[] {"bool", "float", "int", "long", "string", "void"};
      XmlElement types = parentElement.OwnerDocument.CreateElement("types");
      for (int i=0; i<names.Length; i++) {
        XmlElement item = parentElement.OwnerDocument.CreateElement("type");
        item.InnerText = names[i];
        types.AppendChild(item);
      }
      parentElement.AppendChild(types);
    } // addBasicTypes

    private void addBasicLangs(XmlElement parentElement) {
      string[] names = new string[] {"C#", "C++", "VB", "VB.NET"};
      XmlElement langs = parentElement.OwnerDocument.CreateElement("langs");
      for (int i=0; i<names.Length; i++) {
        XmlElement item = parentElement.OwnerDocument.CreateElement("lang");
        item.InnerText = names[i];
        langs.AppendChild(item);
      }
      parentElement.AppendChild(langs);
    } // addBasicLangs

    private void addBasicMod1s(XmlElement parentElement) {
      string[] names = new string[] {"public", "protected", "private", "internal"};
      XmlElement mod1s = parentElement.OwnerDocument.CreateElement("mod1s");
      for (int i=0; i<names.Length; i++) {
        XmlElement item = parentElement.OwnerDocument.CreateElement("mod1");
        item.InnerText = names[i];
        mod1s.AppendChild(item);
      }
      parentElement.AppendChild(mod1s);
    } // addBasicMod1s

    private void addBasicMod2s(XmlElement parentElement) {
      string[] names = new string[] {"delegate", "override", "static", "virtual"};
      XmlElement mod2s = parentElement.OwnerDocument.CreateElement("mod2s");
      for (int i=0; i<names.Length; i++) {
        XmlElement item = parentElement.OwnerDocument.CreateElement("mod2");
        item.InnerText = names[i];
        mod2s.AppendChild(item);
      }
      parentElement.AppendChild(mod2s);
    } // addBasicMod2s
    #endregion

    #region Add nodes
    /// <summary>
    /// A node counts as having a file only when it has a tag whose file path is not empty.
    /// </summary>
    private bool isNodeWithFile(TreeNode aNode) {
      return aNode != null && aNode.Tag != null && getFileFromNodeTag(aNode).Length > 0;
    } // isNodeWithFile
    
    /// <summary>
    /// The DHTML focus flag of the message filter is cleared while the modal dialog is open and
    /// restored afterwards, whatever the dialog result.
    /// </summary>
    private void addNode_Click(object sender, System.EventArgs e) {
      if (menuTreeView.SelectedNode == null) {
        return;
      }
      // For the first top-level node the caption says "Add root node". For any other node it names
      // the node that will become the parent.
      string sCaption = menuTreeView.SelectedNode == menuTreeView.Nodes[0]
        ? "Add root node"
        : "Add subnode of \"" + menuTreeView.SelectedNode.Text + "\"";
      PropertiesForm form = preparePropertiesForm(false, sCaption);
      bool saved = msgFilter.IsDhtmlFocused;
      msgFilter.IsDhtmlFocused = false;
      if (form.ShowDialog() == DialogResult.OK) {
        addNewMenuTreeNode(form.textBoxTitle.Text, form.textBoxFile.Text, true);
      }
      msgFilter.IsDhtmlFocused = saved;
      form.Dispose();
    } // addNode_Click

    /// <summary>
    /// The first top-level node gets no sibling. The insert below uses the selected node's Parent,
    /// and a top-level node has none.
    /// </summary>
    private void addNodeSibling_Click(object sender, System.EventArgs e) {
      if (menuTreeView.SelectedNode == null) {
        return;
      }
      else if (menuTreeView.SelectedNode == menuTreeView.Nodes[0]) {
        return; // cannot be
      }
      PropertiesForm form = preparePropertiesForm(false, "Add sibling node for \"" + menuTreeView.SelectedNode.Text + "\"");
      bool saved = msgFilter.IsDhtmlFocused;
      msgFilter.IsDhtmlFocused = false;
      if (form.ShowDialog() == DialogResult.OK) {
        addNewMenuTreeNode(form.textBoxTitle.Text, form.textBoxFile.Text, false);
      }
      msgFilter.IsDhtmlFocused = saved;
      form.Dispose();
    } // addNodeSibling_Click

    /// <summary>
    /// A subnode goes at the end of the selected node's children, and a sibling goes right after
    /// the selected node. The new node is then selected, with _blockMenu set during the change.
    /// Only after that does SelectedNode refer to the new node, so the name field gets its title.
    /// The menu is saved at the end.
    /// </summary>
    private void addNewMenuTreeNode(string sTitle, string sFile, bool asSubnode) {
      TreeNode tn = new TreeNode();
      tn.Text = sTitle;
      appendFileToNode(tn, sFile);
      if (asSubnode) {
        menuTreeView.SelectedNode.Nodes.Insert(menuTreeView.SelectedNode.Nodes.Count, tn);
      }
      else {
        menuTreeView.SelectedNode.Parent.Nodes.Insert(menuTreeView.SelectedNode.Index+1, tn);
      }
      fillLinks();
      _blockMenu = true;
      menuTreeView.SelectedNode = tn;
      _blockMenu = false;
      fileTreeView.SelectedNode = fileTreeView.Nodes[0];
      textBoxMethodName.InternalText = menuTreeView.SelectedNode.Text;
      updateCurrentNodeIcon();
      saveMenu();
      updateExportButton();
    } // addNewMenuTreeNode

    /// <summary>
    /// An empty file path gives a node with no tag and no file. Otherwise the tag is set even if
    /// creating the file fails, and svnAddFile runs only after a successful creation.
    /// </summary>
    private void appendFileToNode(TreeNode treeNode, string sFile) {
      // Create file
      if (sFile.Length > 0) {
        string filename = Properties.Settings.Default.DocFolder + "\\" + sFile;
        treeNode.Tag = new MyNodeTag(sFile);
        if (createNewFile(treeNode.Text, filename)) {
          Utils.svnAddFile(filename);
        }
      }
    } // appendFileToNode

    /// <summary>
    /// In edit mode the form is filled with the node's title and file, and oldFile is kept. For a
    /// new node, the file box is filled with the selected node's folder: api/Foo.xml gives api\ and
    /// a bare Foo.xml gives a lone backslash.
    /// </summary>
    private PropertiesForm preparePropertiesForm(bool bEditMode, string sCaption) {
      PropertiesForm form = new PropertiesForm(this, bEditMode);
      form.Text = sCaption;
      form.docFolder = Properties.Settings.Default.DocFolder;
      if (bEditMode) {
        form.textBoxTitle.Text = menuTreeView.SelectedNode.Text;
        form.oldFile = getFileFromNodeTag(menuTreeView.SelectedNode);
        form.textBoxFile.Text = form.oldFile;
      }
      else {
        string sfolder = getFileFromNodeTag(menuTreeView.SelectedNode);
        if (sfolder != "") {
          sfolder = Path.GetDirectoryName(sfolder).Replace('/', '\\') + "\\";
        }
        form.textBoxFile.Text = sfolder;
      }
      return form;
    } // preparePropertiesForm

    /// <summary>
    /// File.CreateText creates the file or overwrites an existing one. The skeleton uses the title
    /// as both title and function name, and a title with &lt; or &gt; is wrapped in CDATA so it
    /// stays well-formed. Returns false after showing a message when writing fails.
    /// </summary>
    private bool createNewFile(string aTitle, string aFilePath) {
      bool bRes = true;
      StreamWriter sw = null;
      try {
        sw = File.CreateText(aFilePath);
        sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
        if (aTitle.IndexOf('<') != -1 || aTitle.IndexOf('>') != -1) {
          aTitle = "<![CDATA[" + aTitle + "]]>";
        }
        sw.WriteLine("<xml><file><title>" + aTitle +"</title><signature><function><name>" + 
          aTitle + "</name></function></signature></file></xml>");
        sw.Close();
      }
      catch (Exception e) {
        bRes = false;
        MessageBox.Show("Can't create file \"" + aFilePath + "\".\nException:\n" + e.Message);
      }
      finally {
        if (sw != null) {
          sw.Dispose();
        }
      }
      return bRes;
    } // createNewFile
    #endregion

    #region Properties (when there is no menu item)
    /// <summary>
    /// oldFile is passed on as a full path under DocFolder, or as an empty string when the node has
    /// no file, while the new file comes from the form as entered.
    /// </summary>
    private void editNode_Click(object sender, System.EventArgs e) {
      if (menuTreeView.SelectedNode == null) {
        return;
      }
      else if (menuTreeView.SelectedNode == menuTreeView.Nodes[0]) {
        return; // cannot be
      }
      PropertiesForm form = preparePropertiesForm(true, "Edit node");
      string oldTitle = menuTreeView.SelectedNode.Text;
      string oldFile = "";
      if (isNodeWithFile(menuTreeView.SelectedNode)) {
        oldFile = Properties.Settings.Default.DocFolder + "\\" + getFileFromNodeTag(menuTreeView.SelectedNode);
      }
      bool saved = msgFilter.IsDhtmlFocused;
      msgFilter.IsDhtmlFocused = false;
      if (form.ShowDialog() == DialogResult.OK) {
        updateNodeProperties(oldFile, form.textBoxFile.Text, oldTitle, form.textBoxTitle.Text);
      }
      msgFilter.IsDhtmlFocused = saved;
      form.Dispose();
    } // editNode_Click

    /// <summary>
    /// Updates the name fields, the node tag, the file, and the links that point at the old file,
    /// in that order. Links are rewritten only when the node had a file before. A node that loses
    /// its file switches to the no-file view, and one that gains a file switches to the file view.
    /// The selected node is kept in a local variable before saving and selected again afterwards,
    /// so the same node stays current.
    /// </summary>
    private void updateNodeProperties(string oldFile, string newFile, string oldTitle, string newTitle) {
      updateNameFields(newTitle, oldTitle, oldFile);
      MyNodeTag oTag = updateNodeTag(newFile);
      updateNodeFile(oldFile, newFile, newTitle);
      if (oldFile.Length > 0) {
        changeRefLinks(oTag, oldFile, newFile, oldTitle, newTitle);
        fillLinks(true);
      }
      menuTreeView.SelectedNode.Tag = oTag; // New tag will be saved into document
      if (newFile.Length == 0) {
        onNodeNoFileSelected();
      }
      else if (oldFile.Length == 0) {
        onNodeWithFileSelected();
      }
      TreeNode sel_node = menuTreeView.SelectedNode;
      if (Properties.Settings.Default.AutoSave) {
        saveFile();
      }
      saveMenu();
      setTreeNodeIcon(sel_node);
      menuTreeView.SelectedNode = sel_node;
    } // updateNodeProperties
    #endregion
  }
}
