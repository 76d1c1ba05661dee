using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Squirrel
{
    /// <summary>
    /// Helpers for building and reading the topic and menu XML files.
    /// </summary>
    public static class XmlUtils
    {
        /// <summary>
        /// An empty text gives an empty element, which the indented save keeps on one line.
        /// </summary>
        public static void AddChildNode(XmlNode parent, string name, string text)
        {
            XmlElement elem = parent.OwnerDocument.CreateElement(name);
            SetXmlInnerText(elem, text);
            parent.AppendChild(elem);
        }

        /// <summary>
        /// The text goes into a CDATA section, so code keeps its characters and line breaks.
        /// </summary>
        public static void AddChildNodeWithCDATA(XmlNode parent, string name, string text)
        {
            XmlElement elem = parent.OwnerDocument.CreateElement(name);
            elem.AppendChild(parent.OwnerDocument.CreateCDataSection(text));
            parent.AppendChild(elem);
        }

        /// <summary>
        /// An empty value adds no attribute; readers take a missing attribute as empty.
        /// </summary>
        public static void AddXmlAttribute(XmlElement elem, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                elem.SetAttribute(name, value);
        }

        public static void AppendChildToElement(XmlNode parent, XmlNode child)
        {
            parent.AppendChild(child);
        }

        /// <summary>
        /// An empty text leaves the element empty.
        /// </summary>
        public static void SetXmlInnerText(XmlNode elem, string text)
        {
            if (!string.IsNullOrEmpty(text))
                elem.InnerText = text;
        }

        /// <summary>
        /// Returns "" when there is no node or it has no such attribute.
        /// </summary>
        public static string GetElementAttributeValue(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null || node.Attributes[name] == null)
                return "";
            return node.Attributes[name].Value;
        }

        /// <summary>
        /// An .htm/.html file is an HTML container when it holds the "&lt;!-- file --&gt;" mark.
        /// Any other file must be an XSLT stylesheet: it is a menu template when an xsl:template
        /// match names the menu element (e.g. "/menu"), a files template when one names the file
        /// element (e.g. "/xml/file"), Unknown when neither or both. A missing, unreadable or
        /// other file is Wrong.
        /// </summary>
        public static TemplateDataType GetTemplateType(string templatePath)
        {
            if (string.IsNullOrEmpty(templatePath) || !File.Exists(templatePath))
                return TemplateDataType.Wrong;
            try
            {
                string ext = Path.GetExtension(templatePath).ToLower();
                if (ext == ".htm" || ext == ".html")
                {
                    if (File.ReadAllText(templatePath).Contains("<!-- file -->"))
                        return TemplateDataType.HtmlContainer;
                    return TemplateDataType.Wrong;
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(templatePath);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");
                if (doc.SelectSingleNode("/xsl:stylesheet|/xsl:transform", ns) == null)
                    return TemplateDataType.Wrong;
                bool bMenu = false;
                bool bFile = false;
                foreach (XmlNode match in doc.SelectNodes("/*/xsl:template/@match", ns))
                {
                    bMenu |= Regex.IsMatch(match.Value, @"(^|[/|(\s])menu(?![\w.-])");
                    bFile |= Regex.IsMatch(match.Value, @"(^|[/|(\s])file(?![\w.-])");
                }
                if (bMenu && !bFile)
                    return TemplateDataType.MenuTemplate;
                if (bFile && !bMenu)
                    return TemplateDataType.FilesTemplate;
                return TemplateDataType.Unknown;
            }
            catch (Exception)
            {
                return TemplateDataType.Wrong;
            }
        }
    }
}
