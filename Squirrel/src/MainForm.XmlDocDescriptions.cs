/*
 * Turns the children of an XML documentation comment node into a markup string of text, p,
 * codesnip, link, list, table and br tags, and collects example nodes and see-also cref strings
 * from a member node. getDescriptionFromNode walks one level of child nodes and calls itself for
 * each nested element. It shares two form fields across those calls: bWasCodeJustBefore decides
 * how text that follows code is wrapped, and bWeAreInTable decides whether items, terms and
 * descriptions become table rows and cells or list entries. The form also releases its components
 * when disposed.
 */
using System;
using System.Collections;
using System.Web;

namespace Squirrel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private string getDescriptionFromNode(System.Xml.XmlNode n, bool bOnlyText, string saveFolderPath, string curSavePath)
        {
            string description = "";
            // A null node yields the empty string and leaves both shared flags untouched.
            if (n == null)
            {
                return description;
            }
            // This is reset at the start of every call, including the nested calls made for child
            // elements, so code seen inside a child element does not carry into this call's first
            // text node.
            bWasCodeJustBefore = false;
            foreach (System.Xml.XmlNode node in n.ChildNodes)
            {
                System.Xml.XmlNodeType type = node.NodeType;
                string name = node.Name;
                if (type == System.Xml.XmlNodeType.Text)
                {
                    if (bWasCodeJustBefore)
                    {
                        // Text right after code gets its own paragraph so it does not run into the
                        // snippet, and each Environment.NewLine becomes a plain br.
                        description += "<p><text>" + System.Security.SecurityElement.Escape(node.InnerText).Replace(System.Environment.NewLine, "<br />") + "</text></p>";
                        bWasCodeJustBefore = false;
                    }
                    else
                    {
                        // Escape turns characters such as < and & into entities, and each newline
                        // closes and reopens the text tag. For example, "a", newline, "b" gives
                        // "<text>a</text><br /><text>b</text>".
                        description += "<text>" + System.Security.SecurityElement.Escape(node.InnerText).Replace(System.Environment.NewLine, "</text><br /><text>") + "</text>";
                    }
                }
                else if (name == "para")
                {
                    description += "<p>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</p>";
                }
                else if (name == "c" || name == "code")
                {
                    string code = node.InnerText;
                    // After normalizeCodeSpaces, the code goes into a CDATA section, so it is not
                    // entity-escaped like ordinary text.
                    code = normalizeCodeSpaces(code);
                    description += "<codesnip><![CDATA[" + code + "]]></codesnip>";
                    bWasCodeJustBefore = true;
                }
                else if (name == "see")
                {
                    string cref = XmlUtils.GetElementAttributeValue(node, "cref");
                    if (!string.IsNullOrEmpty(cref))
                    {
                        string typeStr = "";
                        string link = "";
                        // The cref is resolved into a display string and a link file. If either
                        // comes back empty, the see element adds nothing to the output.
                        getTypeAndFileFromParamString(cref, ref typeStr, ref link, saveFolderPath, curSavePath);
                        if (!string.IsNullOrEmpty(typeStr) && !string.IsNullOrEmpty(link))
                        {
                            description += "<link file=\"" + link + "\"><text>" + typeStr + "</text></link>";
                        }
                    }
                }
                else if (name == "list")
                {
                    string listType = XmlUtils.GetElementAttributeValue(node, "type");
                    // A bullet or numbered list inside a table cell has list items, not rows.
                    bool bWasInTable = bWeAreInTable;
                    bWeAreInTable = false;
                    // A list type other than bullet, number or table adds nothing, but the flag is
                    // still put back below.
                    if (listType == "bullet")
                    {
                        description += "<ul>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</ul>";
                    }
                    else if (listType == "number")
                    {
                        description += "<ol>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</ol>";
                    }
                    else if (listType == "table")
                    {
                        // The outer value is put back after the list, so a table nested inside
                        // another table does not end the outer table's row and cell handling.
                        bWeAreInTable = true;
                        description += "<table>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</table>";
                    }
                    bWeAreInTable = bWasInTable;

                }
                else if (name == "listheader")
                {
                    // A header is wrapped in bold the same way inside and outside tables.
                    description += "<b>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</b>";
                }
                else if (name == "item")
                {
                    // The shared table flag, set by the enclosing list, decides between a table
                    // row and a list item.
                    if (bWeAreInTable)
                    {
                        description += "<tr>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</tr>";
                    }
                    else
                    {
                        description += "<li>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</li>";
                    }
                }
                else if (name == "term")
                {
                    if (bWeAreInTable)
                    {
                        description += "<td>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</td>";
                    }
                    else
                    {
                        // Outside a table, the term is italic and followed by " - ", so a term and
                        // its description read as "term - description".
                        description += "<i>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</i><text> - </text>";
                    }
                }
                else if (name == "description")
                {
                    if (bWeAreInTable)
                    {
                        description += "<td>" + getDescriptionFromNode(node, false, saveFolderPath, curSavePath) + "</td>";
                    }
                    else
                    {
                        // Outside a table, a description's content is inlined with no wrapper.
                        description += getDescriptionFromNode(node, false, saveFolderPath, curSavePath);
                    }
                }
                else if (name == "br")
                {
                    description += "<br />";
                }
            }
            // This strips empty line breaks at the start. For example, a first text node that
            // begins with a newline and then "foo" produces "<text></text><br /><text>foo</text>",
            // which this loop cuts down to "<text>foo</text>".
            while (description.StartsWith("<text></text><br />"))
            {
                description = description.Substring("<text></text><br />".Length);
            }
            return description;
        }
        private void addExamplesFromNode(ref System.Xml.XmlNode member, ref System.Collections.ArrayList examples)
        {
            // Example elements at any depth under the member are appended in document order, as
            // nodes rather than text.
            System.Xml.XmlNodeList exampleNodes = member.SelectNodes("./descendant::example");
            foreach (System.Xml.XmlNode node in exampleNodes)
            {
                examples.Add(node);
            }
        }
        private void addSeeAlsoFromNode(ref System.Xml.XmlNode member, ref System.Collections.ArrayList seealso)
        {
            // The member's own cref, if present, is added first, then the cref of each descendant
            // seealso. Duplicates are kept.
            string cref = XmlUtils.GetElementAttributeValue(member, "cref");
            if (!string.IsNullOrEmpty(cref))
            {
                seealso.Add(cref);
            }
            System.Xml.XmlNodeList seeAlsoNodes = member.SelectNodes("./descendant::seealso");
            foreach (System.Xml.XmlNode node in seeAlsoNodes)
            {
                cref = XmlUtils.GetElementAttributeValue(node, "cref");
                if (!string.IsNullOrEmpty(cref))
                {
                    seealso.Add(cref);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
