/*
 * Converts document text between an HTML editing form and an XML storage form by chaining regex
 * replacements, each paired with a static evaluator that rewrites one match. ConvertHtmlTagsToXml
 * lowercases tag names and turns div into p. It cuts tag attributes down to per-tag allow lists,
 * turns h6 blocks into CDATA code snippets, renames anchors to link elements and closes list
 * items. ConvertXmlTagsToHtml reverses the snippet and link steps, and GetPreviewHtmlString and
 * ProcessImages prepare documents for display. The evaluators share static fields: AllowedAttrs,
 * the current file directory, the file list and the image directory must be set before the
 * replacement that reads them.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;

namespace Squirrel
{
    class RegExUtils
    {
        /// <summary>
        /// Base directory for Utils.MakeRelPath when TagAttrEvaluator rewrites src and href values;
        /// the field is read directly, so the empty-string fallback of CurFileDir does not apply
        /// there.
        /// </summary>
        static string m_strCurFileDir;
        static string m_strDocFolderPath;
        /// <summary>
        /// Stored wrapped in commas, so TagAttrEvaluator can test for a whole name with a ",name,"
        /// search.
        /// </summary>
        static string m_strAllowedAttrs;
        /// <summary>
        /// Set only for the length of one GetPreviewHtmlString call and read by
        /// isFileArrayContainItem.
        /// </summary>
        static string[] m_arrFiles;
        /// <summary>
        /// Set by ProcessImages before its replacement runs, because imgSrcEvaluator reads it for
        /// every match.
        /// </summary>
        static string _curImgDir;

        #region Constructors
        #endregion

        #region Properties
        public static string AllowedAttrs 
        {
            get
            {
                if (string.IsNullOrEmpty(m_strAllowedAttrs))
                    return "";
                // Removes the wrapping commas the setter adds, so ",size,color," reads back as
                // "size,color".
                return m_strAllowedAttrs.Trim(new char[] { ',' });
            }
            set
            {
                // Example: "size,color,face" is stored as ",size,color,face," and "" as ",".
                m_strAllowedAttrs = value;
                if(!m_strAllowedAttrs.StartsWith(","))
                    m_strAllowedAttrs = "," + m_strAllowedAttrs;
                if (!m_strAllowedAttrs.EndsWith(","))
                    m_strAllowedAttrs += ",";
            }
        }

        public static string CurFileDir
        {
            get
            {
                if (string.IsNullOrEmpty(m_strCurFileDir))
                    return "";
                return m_strCurFileDir;
            }
            set { m_strCurFileDir = value; }
        }
        public static string DocFolderPath
        {
            get
            {
                if (string.IsNullOrEmpty(m_strDocFolderPath))
                    return "";
                return m_strDocFolderPath;
            }
            set { m_strDocFolderPath = value; }
        }
        #endregion

        #region Evaluators

        public static string RemoveTagEvaluator(Match m)
        {
            // Group 1 is the inner text of a paired font tag, so the tag is dropped and its
            // contents kept.
            string strResult = m.Groups[1].Value;

            return strResult;
        }

        public static string DivEvaluator(Match m)
        {
            string strResult = "<p";
            // Keeps the div attributes on the new p; a later TagEvaluator pass strips all but
            // align.
            if (m.Groups[1].Value.Length > 0)
                strResult += " " + m.Groups[1].Value;
            strResult += ">" + m.Groups[2].Value + "</p>";

            return strResult;
        }

        public static string PEvaluator(Match m)
        {
            string strResult = m.Value;
            // Puts "</p>\r\n" in front of each "<p" that follows a whitespace or line break, and
            // that whitespace character is consumed.
            strResult = Regex.Replace(strResult, @"(\r|\n|\r\n|\s)<p(?=\s|>)", "</p>\r\n<p", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            return strResult;
        }

        public static string LIEvaluator(Match m)
        {
            string strResult = m.Value;
            string lower = strResult.Trim().ToLower();
            // Compared trimmed and lowercased, so trailing whitespace or "</LI>" still counts as
            // closed.
            if (!lower.EndsWith("</li>"))
                strResult = strResult + @"</li>";
            return strResult;
        }

        public static string TagRemoveEvaluator(Match m)
        {
            string strResult = m.Value;
            // Strips every tag in the match, the h6 wrapper too, then wraps the remaining text in
            // a fresh h6; "<h6>a<b>b</b></h6>" becomes "<h6>ab</h6>".
            strResult = Regex.Replace(strResult, @"</?\w[^>]*?>", "");
            return "<h6>" + strResult + "</h6>";
        }

        public static string NLRemoveEvaluator(Match m)
        {
            string strResult = m.Value;
            // The two-character pairs are listed first, so "\r\n" is removed as one unit.
            strResult = Regex.Replace(strResult, "\r\n|\n\r|\n|\r", "");
            return strResult;
        }

        public static string BR2NLEvaluator(Match m)
        {
            string strResult = m.Value;
            // Matches only the exact "<br/>" form, which the earlier br normalization in
            // ConvertHtmlTagsToXml produces.
            strResult = Regex.Replace(strResult, "<br/>", "\n");
            return strResult;
        }

        public static string NL2BREvaluator(Match m)
        {
            string strResult = m.Value;
            // "\r\n" is replaced first so that one Windows line break gives a single "<br/>" and
            // not two.
            strResult = Regex.Replace(strResult, "\r\n", "<br/>", RegexOptions.Singleline);
            strResult = Regex.Replace(strResult, "\r", "<br/>", RegexOptions.Singleline);
            strResult = Regex.Replace(strResult, "\n", "<br/>", RegexOptions.Singleline);
            return strResult;
        }

        public static string Space2SpecEvaluator(Match m)
        {
            string strResult = m.Value;
            strResult = strResult.Replace(" ", "&nbsp;");
            return strResult;
        }

        public static string Spec2SpaceEvaluator(Match m)
        {
            string strResult = m.Value;
            strResult = Regex.Replace(strResult, "&nbsp;", " ");
            return strResult;
        }

        public static string LowercaseEvaluator(Match m)
        {
            // Group 1 is the tag name with any leading slash, group 2 the attributes or a
            // self-closing slash; only the name is lowercased, so "<DIV Class=X>" becomes "<div
            // Class=X>".
            string strResult = '<' + m.Groups[1].Value.ToLower() + m.Groups[2].Value + '>';
            return strResult;
        }

        public static string ImgTolowerEvaluator(Match m)
        {
            string strResult = m.Value;
            string[] arr = strResult.Split('=');
            if (arr != null || arr.Length == 2)
            {
                // Rewrites an alt name given in any case as lowercase, for example "ALT=x" becomes
                // "alt=x".
                if (arr[0].ToLower().Trim() == "alt")
                    strResult = "alt=" + arr[1];
            }

            return strResult;
        }

        public static string TagEvaluator(Match m)
        {
            string strResult = m.Value;
            // Closes an img tag in XML style by replacing its final '>' with "/>", so "<img
            // src=x>" becomes "<img src=x/>"; the check is case-sensitive and relies on tag names
            // already being lowercase.
            if (strResult.StartsWith("<img") && !strResult.EndsWith("/>"))
                strResult = strResult.Substring(0, strResult.Length - 1) + "/>";
            // Each attribute is a name, '=' and either a quoted value or an unquoted run that ends
            // before '/', whitespace or '>'; TagAttrEvaluator keeps or drops each one.
            strResult = Regex.Replace(strResult, @"\w+\s*=\s*((""[^""]*"")|([^/\s]*((?=/)|(?=>)|(?=\s))))", TagAttrEvaluator);
            // Dropped attributes leave their spaces behind, so "<p align=c class=x>" with
            // AllowedAttrs "align" passes through "<p align=\"c\" >" to "<p align=\"c\">".
            strResult = Regex.Replace(strResult, @"\s+>", ">", RegexOptions.Singleline);
            return strResult;
        }

        public static string TagAttrEvaluator(Match m)
        {
            string strResult = m.Value;
            // Splits at the first '=' only, so values that contain '=' stay whole.
            string[] arr = strResult.Split(new char[] { '=' }, 2);
            arr[0] = arr[0].ToLower().Trim();
           
            // Uses the comma-wrapped field, so "color" matches ",size,color,face," but "col" does
            // not; an attribute that is not listed is removed by returning an empty string.
            if (m_strAllowedAttrs.IndexOf("," + arr[0] + ",") == -1){
                return "";
            }
            if (arr[0] == "src" || arr[0] == "href")
            {
                string strPath = arr[1];
                // A quoted value loses its first and last characters before the path is examined.
                if (strPath[0] == '"')
                   strPath = strPath.Substring(1, strPath.Length - 2);
                if (strPath.ToLower().StartsWith("file:///"))
                    strPath = strPath.Substring(8);
                else if (strPath.ToLower().StartsWith("file://"))
                    strPath = strPath.Substring(7);
                strPath = strPath.Replace('/', '\\');
                // Percent escapes are decoded after the slash change, so an escaped "%20" becomes
                // a space in the final path.
                strPath = Uri.UnescapeDataString(strPath);
                // The path and DocFolderPath are compared in lowercase with backslashes, so the
                // doc folder is found whatever the case or slash style of the link.
                if ((Path.IsPathRooted(strPath) && strPath.ToLower().IndexOf(DocFolderPath.Replace('/', '\\').ToLower()) > -1)
                    || strPath.ToLower().IndexOf(DocFolderPath.Replace('/', '\\').ToLower()) > -1)
                {
                    strPath = Utils.MakeRelPath(m_strCurFileDir, strPath);
                }
                // The value is always written back quoted, whether or not it was rewritten.
                arr[1] = '"' + strPath + '"';
            }
            else if (arr[1][0] != '"')
                arr[1] = '"' + arr[1] + '"'; 
            strResult = arr[0] + '=' + arr[1];
            return strResult;
        }

        /// <summary>
        /// Snippet contents are fully decoded because they end up inside CDATA. Outside snippets,
        /// &amp;nbsp;, &amp;lt;, &amp;gt; and &amp;amp; become numeric references, and other named
        /// entities are decoded to characters.
        /// </summary>
        public static string SpecHTMLEvaluator(Match m)
        {
            // The same evaluator serves both the snippet pass and the entity pass, so whole
            // codesnip matches are recognised by their opening tag.
            if (m.Value.StartsWith("<codesnip>"))
                return HttpUtility.HtmlDecode(m.Value);
            switch (m.Value)
            {
                case "&nbsp;":
                    return "&#160;";
                case "&lt;":
                    return "&#060;";
                case "&gt;":
                    return "&#062;";
                case "&amp;":
                    return "&#038;";
                default:
                    return HttpUtility.HtmlDecode(m.Value);
            }
        }

        public static string linkHrefEvaluator(Match m)
        {
            // Group 1 is the text between "<a" and "href", group 2 the quoted href value and group
            // 3 whatever follows it up to '>'.
            string strResult = "<a" + m.Groups[1].Value;
            string strPath = m.Groups[2].Value.Trim(new char[]{'"'});
            // Only a value with no ':', so no scheme or drive letter, that ends in ".xml"
            // (case-sensitive) and appears in the current file list becomes a navigation call.
            if (strPath.IndexOf(":") == -1 && strPath.EndsWith(".xml") && isFileArrayContainItem(strPath))
            {
                // Backslashes are doubled so they survive inside the single-quoted script string,
                // for example "docs\a.xml" becomes 'docs\\a.xml'.
                strPath = strPath.Replace("\\", "\\\\");
                strResult += "href=\"javascript:window.external.myNavigate('" + strPath + "')\"";
                strResult += m.Groups[3].Value + '>';
            }
            else
            {
                // Any other link is left exactly as matched.
                strResult = m.Value;
            }
            return strResult;
        }

        private static bool isFileArrayContainItem(string sLink)
        {
            
                if (m_arrFiles == null)
                    return false;
                // Forward slashes become backslashes and names are compared case-insensitively, so
                // "Docs/A.xml" matches an entry "docs\a.xml".
                if (sLink.Contains(@"/"))
                    sLink = sLink.Replace('/', '\\');
                for (int i = 0; i < m_arrFiles.Length; i++)
                    if (m_arrFiles[i].ToLower() == sLink.ToLower())
                        return true;
            return false;
        }

        public static string loadCSSEvaluator(Match m)
        {
            string strResult = m.Value;
            // Only a tag whose type reads text/css, quoted or not, is inlined; other matches are
            // returned unchanged.
            Match matchType = Regex.Match(strResult, @"type\s*=\s*(\"")?text/css(\"")?",
                        RegexOptions.IgnoreCase);
            if (matchType.Success)
            {
                string strPath = m.Groups[1].Value.Trim(new char[] { '"' });
                if (!Path.IsPathRooted(strPath))
                {
                    // A relative stylesheet path is resolved against the directory of the XSLT
                    // template setting.
                    string strXSLTPath = Path.GetDirectoryName(Properties.Settings.Default.XsltTemplateName) + "\\";
                    strPath = Utils.GetAbsPath(strXSLTPath, strPath);
                }
                // When the file does not exist the original tag is kept, so a missing stylesheet
                // leaves the markup as it was.
                if (File.Exists(strPath))
                    using (System.IO.StreamReader sr = new StreamReader(strPath))
                    {
                        strResult = "<style>" + Environment.NewLine;
                        strResult += sr.ReadToEnd();
                        strResult += "</style>" + Environment.NewLine;
                    }
            }
            return strResult;
        }

        public static string loadScriptEvaluator(Match m)
        {
            string strResult = m.Value;
            string strPath = m.Groups[1].Value.Trim(new char[] { '"' });
            // Group 2 is the language value without its quotes; it stays empty when the tag has no
            // language attribute.
            Match matchLanguage = Regex.Match(strResult, @"language\s*=\s*(\"")?([^\s""]+)(\"")?",
                        RegexOptions.IgnoreCase);
            string strLanguage = "";
            if (matchLanguage.Success)
            {
                strLanguage = matchLanguage.Groups[2].Value;
            }
            if (!Path.IsPathRooted(strPath))
            {
                string strXSLTPath = Properties.Settings.Default.XsltTemplateName;
                // A relative template name is first placed under DocFolder, and relative script
                // paths are then resolved against the template directory.
                if(!Path.IsPathRooted(strXSLTPath))
                    strXSLTPath = Properties.Settings.Default.DocFolder + "\\" + strXSLTPath;
                strXSLTPath = Path.GetDirectoryName(strXSLTPath) + "\\";
                strPath = Utils.GetAbsPath(strXSLTPath, strPath);
            }
            if (File.Exists(strPath))
                using (System.IO.StreamReader sr = new StreamReader(strPath))
                {
                    // The src tag is replaced by an inline script block holding the file text,
                    // with the captured language carried over.
                    strResult = "<script language=\"" + strLanguage + "\">" + Environment.NewLine;
                    strResult += sr.ReadToEnd();
                    strResult += "</script>" + Environment.NewLine;
                }
            return strResult;
        }

        #endregion

        #region Functions

        public static string ConvertXmlTagsToHtml(string txt)
        {
            // The text wrappers are removed outright, so only their contents remain.
            txt = txt.Replace("<text>", "");
            txt = txt.Replace("</text>", "");
            // Escapes '<' and '>' inside each CDATA snippet before the wrappers are swapped for
            // h6, so code in a snippet shows as text and is not parsed as markup.
            txt = Regex.Replace(txt, @"<codesnip><!\[CDATA\[(.+?)\]\]></codesnip>", HTML2SpecEvaluator, RegexOptions.Singleline);
            // Snippet line breaks become "<br/>", the inverse of the BR2NLEvaluator step when
            // saving.
            txt = Regex.Replace(txt, @"<codesnip>.+?</codesnip>", NL2BREvaluator, RegexOptions.Singleline);
            // The codesnip and CDATA wrappers contain no spaces, so only snippet content is turned
            // into &nbsp;.
            txt = Regex.Replace(txt, @"<codesnip>.+?</codesnip>", Space2SpecEvaluator, RegexOptions.Singleline);
            txt = txt.Replace(@"<codesnip><![CDATA[", "<h6>");
            txt = txt.Replace(@"]]></codesnip>", "</h6>");
            // Reverses the anchor renaming that ConvertHtmlTagsToXml does.
            txt = txt.Replace(@"<link file=", "<a href=");
            txt = txt.Replace(@"</link>", "</a>");
            return txt;
        }

        public static string HTML2SpecEvaluator(Match m)
        {
            string str = m.Groups[1].Value;
            str = str.Replace("<","&lt;");
            str = str.Replace(">", "&gt;");
            return "<codesnip><![CDATA[" + str + "]]></codesnip>";
        }

        public static string ConvertHtmlTagsToXml(string txt)
        {
            if (txt.Length > 0)
            {
                //Привод тэгов к нижнему регистру
                txt = Regex.Replace(txt, @"<(/?[A-Za-z]+)(/|( [^>]+?))?>", LowercaseEvaluator);

                //Удаление ненужных тэгов font с вырезанием их содержимого
                txt = Regex.Replace(txt, @"<font[^>]*>(.*?)</font>", RemoveTagEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                //Удаление ненужных тэгов div c заменой на p
                txt = Regex.Replace(txt, @"<div([^>]*)>(.*?)</div>", DivEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);


                //Преобразование тэгов br
                txt = Regex.Replace(txt, @"<\s*?br[^>]*?>", "<br/>", RegexOptions.IgnoreCase);


                // Обработка сниппетов (уландывание в тэги с заменой разрывов строк на взяв в CDATA)
                AllowedAttrs = "";
                // Stripping every h6 attribute first turns "<h6 class=x>" into "<h6>", so the
                // exact "<h6>" patterns that follow can match.
                txt = Regex.Replace(txt, "<h6[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                // Raw line breaks are removed before br tags become newlines, so only the breaks
                // the editor marked with br survive in the snippet.
                txt = Regex.Replace(txt, @"<h6>.+?</h6>", NLRemoveEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                txt = Regex.Replace(txt, @"<h6>.+?</h6>", BR2NLEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                txt = Regex.Replace(txt, @"<h6>.+?</h6>", TagRemoveEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                txt = Regex.Replace(txt, @"<h6>.+?</h6>", Spec2SpaceEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                txt = Regex.Replace(txt, @"<h6>", @"<codesnip><![CDATA[", RegexOptions.IgnoreCase);
                txt = Regex.Replace(txt, @"</h6>", @"]]></codesnip>", RegexOptions.IgnoreCase);
               






                //Обработка оставшихся стандартных стиливых тэгов
                AllowedAttrs = "";
                // AllowedAttrs must be set before each TagEvaluator pass, because TagAttrEvaluator
                // reads it as shared state; an empty list strips all attributes.
                txt = Regex.Replace(txt, "<b\\s[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                txt = Regex.Replace(txt, "<u\\s[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                txt = Regex.Replace(txt, "<i\\s[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "size,color,face";
                // Handles font tags still present after the earlier removal of paired font tags.
                txt = Regex.Replace(txt, "<font[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "align";
                txt = Regex.Replace(txt, "<p[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "src,alt,style";
                txt = Regex.Replace(txt, "<img[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "colspan,rowspan";
                txt = Regex.Replace(txt, "<(td|th)[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "href";
                // After this pass an anchor keeps at most its href, which lets the later "<a
                // href=" to "<link file=" rename match.
                txt = Regex.Replace(txt, "<a[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                AllowedAttrs = "";

                //Замена специальных HTML символов на их эквиваленты в XML
                txt = Regex.Replace(txt, @"<codesnip>.+?</codesnip>", SpecHTMLEvaluator, RegexOptions.Singleline);
                // Matches only named entities, since '#' is not a word character, so numeric
                // references such as "&#160;" pass through unchanged.
                txt = Regex.Replace(txt, @"&\w+;", SpecHTMLEvaluator);

                //Замена жирного курсива разными тэгами
                txt = Regex.Replace(txt, @"<strong>", "<b>", RegexOptions.IgnoreCase);
                txt = Regex.Replace(txt, @"</strong>", "</b>", RegexOptions.IgnoreCase);

                txt = Regex.Replace(txt, @"<em>", "<i>", RegexOptions.IgnoreCase);
                txt = Regex.Replace(txt, @"</em>", "</i>", RegexOptions.IgnoreCase);

                // Runs after the anchor attribute pass; a later list pattern uses li(?!nk) so that
                // these link tags are not taken for li tags.
                txt = Regex.Replace(txt, @"<a\s*href=", "<link file=", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                txt = Regex.Replace(txt, @"</a>", "</link>", RegexOptions.IgnoreCase);

                //вырезка  тэга blockquote
                AllowedAttrs = "";
                txt = Regex.Replace(txt, "<blockquote[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);

                // замена тэгов списков с вырезкой незакрытых li в конце списка
                txt = Regex.Replace(txt, @"<(ul|ol|li(?!nk))[^>]+?>", TagEvaluator, RegexOptions.IgnoreCase);
                // Each item runs up to the next li, ul, ol or closing list tag, and a missing
                // "</li>" is appended, so "<li>a<li>b</ul>" becomes "<li>a</li><li>b</li></ul>".
                txt = Regex.Replace(txt, @"<li>.*?(?=(<li>|</?ul>|</?ol>))", LIEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // When a list is nested, the item holding it is closed before its inner list, so
                // the "</li>" left right after "</ul>" or "</ol>" is removed.
                txt = Regex.Replace(txt, @"(?<=</ul>|</ol>)</li>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                //Удаление пустых p
                txt = Regex.Replace(txt, @"<p[^>]*></p>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);


            }
            // An empty input is returned unchanged.
            return txt;
        }


        /// <summary>
        /// Rewrites each image src so it is relative to DocFolder and uses forward slashes.
        /// Relative sources are resolved against DocFolder\curdir. Only the src value is taken,
        /// whatever attributes follow it.
        /// </summary>
        public static string ProcessImages(string xml, string curdir)
        {
            // The image directory is set before the replacement because imgSrcEvaluator reads it
            // rather than taking a parameter.
            _curImgDir = Properties.Settings.Default.DocFolder;
            if (!String.IsNullOrEmpty(curdir))
                _curImgDir = Properties.Settings.Default.DocFolder + "\\" + curdir;
            // The lookbehind and lookahead leave only the text between the quotes of src in the
            // match, so only that value is rewritten.
            xml = Regex.Replace(xml, @"(?<=<img.+?src="")([^""]+)(?="")", imgSrcEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return xml;
        }

        private static string imgSrcEvaluator(Match m)
        {
            string strResult = m.Value;
            string strDocFolder = Properties.Settings.Default.DocFolder;
            // Backslashes are used while resolving, a leading ".\" is dropped, and forward slashes
            // are put back at the end.
            strResult = Regex.Replace(strResult, "/", @"\");
            if (strResult.StartsWith(@".\"))
                strResult = strResult.Substring(2);
            string strAbsPath = Utils.GetAbsPath(_curImgDir + "\\q.q", strResult);
            strResult = Utils.MakeRelPath(strDocFolder, strAbsPath);
            strResult = strResult.Replace(@"\", "/");
            return strResult;
        }

        public static string GetPreviewHtmlString(string html, string[] arrFiles)
        {
            // The file list is shared with isFileArrayContainItem only while the link rewrite runs
            // and is cleared afterwards.
            m_arrFiles = arrFiles;
            string strDocFolder = Properties.Settings.Default.DocFolder + "\\";
            // A base element pointing at DocFolder is added after the opening html tag, so
            // relative resources in the preview resolve against the document folder.
            string strResult = Regex.Replace(html, @"<html>", @"<html><base href=""" + strDocFolder + @""">", RegexOptions.IgnoreCase);
            strResult = Regex.Replace(strResult, @"<script[^>]+src\s*=\s*(""[^""]+"").*?>\s*</script>", loadScriptEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            strResult = Regex.Replace(strResult, @"<a(\s+.+?)href\s*=\s*(""[^""]+"")(.*?)>", linkHrefEvaluator, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            m_arrFiles = null;
            return strResult;
        }

        public static string ClearSpacesBetweenTags(string xmlString)
        {
            // Whitespace inside text elements is first collapsed to single spaces, so later steps
            // cannot join the words.
            xmlString = Regex.Replace(xmlString, "<text>(.*?)</text>", TextTagsEvaluator, RegexOptions.Singleline);
            xmlString = Regex.Replace(xmlString, @">(\s|\r\n|\r|\n|\t)+<", TagSpaceRemoveEvaluator, RegexOptions.Singleline);
            // CDATA markers are removed and their content kept; the final HtmlDecode then applies
            // to that content as well.
            xmlString = Regex.Replace(xmlString, @"(<!\[CDATA\[)|\]\]>", "", RegexOptions.Singleline);
            // Any whitespace next to a tag is removed, including spaces just inside text elements,
            // so "<text> a </text>" becomes "<text>a</text>".
            xmlString = Regex.Replace(xmlString, @">\s+", ">", RegexOptions.Singleline);
            xmlString = Regex.Replace(xmlString, @"\s+<", "<", RegexOptions.Singleline);
            // Puts the name element before the return element that directly precedes it, for
            // example "<return type=x/><name>f</name>" becomes "<name>f</name><return type=x/>".
            xmlString = Regex.Replace(xmlString, "(<return.*?/>|<return[^>]*>.*?</return>)(<name>.*?</name>)", SwapTagsEvaluator, RegexOptions.Singleline);
            xmlString = Regex.Replace(xmlString, @"(\r\n|\r|\n)", "", RegexOptions.Singleline);
            // tbody wrappers are dropped and their rows kept.
            xmlString = Regex.Replace(xmlString, @"<tbody>(.*?)</tbody>", TBodyEvaluator, RegexOptions.Singleline);
            return HttpUtility.HtmlDecode(xmlString);
        }

        public static string TBodyEvaluator(Match m)
        {
            return m.Groups[1].Value;
        }

        public static string TextTagsEvaluator(Match m)
        {
            string str = m.Groups[1].Value;
            str = Regex.Replace(str, @"\r\n|\r|\n", " "); 
            str = Regex.Replace(str, @"\s+", " "); 
            return "<text>" + str + "</text>";
        }

        public static string SwapTagsEvaluator(Match m)
        {
            // Group 2 is the name element and group 1 the return element, so their order is
            // reversed.
            return m.Groups[2].Value + m.Groups[1].Value;
        }

        public static string TagSpaceRemoveEvaluator(Match m)
        {
            return "><";
        }

        #endregion
    }
}
