/*
 * Drives the main window on a copy of the sample documentation, using EditorHarness helpers that
 * reach fields and handlers by name. Each test opens the Sample library topic, sets the
 * description's body HTML and calls private handlers directly. Answer supplies the results of the
 * dialogs those handlers open. The tests then check the body HTML, the window's fields, the
 * settings and the saved topic files. The spelling tests compare the misspelled-word list with the
 * highlight segments the DOM document holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using mshtml;
using Squirrel;
using Squirrel.Properties;
using Xunit;
using static EditorHarness;
using WebBrowser = Squirrel.WebBrowser;
using HtmlElementEventArgs = Squirrel.HtmlElementEventArgs;

// Editing a topic's description from the main window: spell checking, the option, licence and template
// dialogs, and the commands that put links, images, tables and formatting into the page.
public class EditingTests
{
    // The main window on a fresh documentation folder, with the "Sample library" topic open and its
    // description holding html. The spelling dictionary is a copy of the one the install step put in bin/dic
    // (Add to dictionary writes into it), named with its full path: the test host runs from the SDK's folder,
    // which has none beside it.
    static MainForm openTopic(string html)
    {
        // The dictionary is placed in the new doc folder, so Add to dictionary writes into this
        // test's own copy.
        MainForm f = Open(MakeDocFolder());
        Settings.Default.UserSpellDictionary = Path.Combine(Settings.Default.DocFolder, "words");
        File.Copy(Path.Combine(Root, "bin", "dic", "en-US.dic"), Settings.Default.UserSpellDictionary + ".dic");
        TreeView tree = Get<TreeView>(f, "menuTreeView");
        // DoEvents runs pending messages so the topic is shown before its body is replaced.
        tree.SelectedNode = FindNode(tree, "Sample library");
        Application.DoEvents();
        // Null leaves the topic's own description in place.
        if (html != null)
            description(f).Document.Body.InnerHtml = html;
        return f;
    }

    static WebBrowser description(MainForm f) { return Get<WebBrowser>(f, "webBrowser1Description"); }

    static string html(MainForm f) { return description(f).Document.Body.InnerHtml; }

    // Selects the word text in the description, as the mouse does.
    static IHTMLTxtRange select(MainForm f, string text)
    {
        IHTMLDocument2 doc = (IHTMLDocument2)description(f).Document.DomDocument;
        IHTMLTxtRange r = ((IHTMLBodyElement)doc.body).createTextRange();
        // The assertion fails the test at once if the word is not in the body, instead of
        // selecting nothing.
        Assert.True(r.findText(text, text.Length, 2));
        r.select();
        return r;
    }

    // A key that ends a word, typed in the description: the check runs at once.
    static void typeSpace(MainForm f)
    {
        // The timer is stopped so the check does not run again by itself while the test reads its
        // results.
        Call(f, "axDHTMLEdit_KeyDown", description(f).Document.Body, new HtmlElementEventArgs(' '));
        Get<Timer>(f, "spellCheckTimer").Stop();
    }

    static string[] misspelled(MainForm f) { return Get<ArrayList>(f, "misspelledWords").Cast<string>().ToArray(); }

    // The underlines the page holds, as the text they cover.
    static string[] underlined(MainForm f)
    {
        object dom = description(f).Document.DomDocument;
        // Start and End are offsets into the body HTML, so each returned string is the underlined
        // word as it appears in the markup.
        return Get<List<IHighlightSegment>>(dom, "segments")
            .Select(s => html(f).Substring(Get<int>(s, "Start"), Get<int>(s, "End") - Get<int>(s, "Start"))).ToArray();
    }

    // Opens the description's context menu on word and gives its Spelling submenu, or null.
    static ToolStripMenuItem spellingMenu(MainForm f, string word)
    {
        IHTMLTxtRange caret = select(f, word);
        // Collapsing to the start leaves the caret inside the word with nothing selected.
        caret.collapse(true);
        caret.select();
        ContextMenuStrip menu = description(f).ContextMenuStrip;
        Call(f, "dhtmlContextMenu_Opening", menu, new CancelEventArgs());
        ToolStripMenuItem item = menu.Items[0] as ToolStripMenuItem;
        // The spelling submenu is the first item and is tagged ORPHOGRAPHY. When found, it is
        // taken out of the menu and returned on its own.
        if (item == null || !"ORPHOGRAPHY".Equals(item.Tag))
            return null;
        menu.Items.RemoveAt(0);
        return item;
    }

    static void click(ToolStripMenuItem menu, string text)
    {
        // First throws when no item has that text, so a missing menu entry fails the test.
        menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
        Application.DoEvents();
    }

    [Fact]
    public void MisspelledWordIsUnderlinedAndItsMenuReplacesItWithASuggestion()
    {
        using (MainForm f = openTopic("<p>The wrnog word, wrnog again, a baddd one.</p>"))
        {
            typeSpace(f);
            // the check goes on past a word it has already found
            Assert.Equal(new[] { "wrnog", "baddd" }, misspelled(f));
            Assert.Equal(new[] { "wrnog", "wrnog", "baddd" }, underlined(f));

            // Another page of the topic and back: the word is found again.
            TreeView pages = Get<TreeView>(f, "fileTreeView");
            TreeNode title = pages.SelectedNode;
            // Switching to another page node and back reloads the description, and the list is
            // built again from it.
            pages.SelectedNode = pages.Nodes[1];
            pages.SelectedNode = title;
            Application.DoEvents();
            Assert.Equal(new[] { "wrnog", "baddd" }, misspelled(f));

            ToolStripMenuItem spelling = spellingMenu(f, "wrnog");
            Assert.Contains("wrong", spelling.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            click(spelling, "wrong");
            // Only the occurrence under the caret is replaced; the second wrnog stays.
            Assert.Equal("<p>The wrong word, wrnog again, a baddd one.</p>", html(f));
            // A correctly spelled word gets no Spelling submenu.
            Assert.Null(spellingMenu(f, "The"));
        }
    }

    [Fact]
    public void IgnoreAndAddTakeTheWordOffAtOnceAndItStaysOff()
    {
        using (MainForm f = openTopic("<p>Thiss wrnog text.</p>"))
        {
            typeSpace(f);
            Assert.Equal(new[] { "Thiss", "wrnog" }, misspelled(f));

            // Ignore removes the word from the list and its underline at once. The window's
            // segment list keeps one entry, the one for wrnog.
            click(spellingMenu(f, "Thiss"), "&Ignore");
            Assert.Equal(new[] { "wrnog" }, misspelled(f));
            Assert.Equal(new[] { "wrnog" }, underlined(f));
            // the segments taken off are forgotten
            Assert.Single(Get<ArrayList>(f, "segments"));

            click(spellingMenu(f, "wrnog"), "&Add to dictionary");
            Assert.Empty(misspelled(f));
            Assert.Empty(underlined(f));
            // The added word lands in the .dic copy that openTopic made.
            Assert.Contains("wrnog", File.ReadAllLines(Settings.Default.UserSpellDictionary + ".dic"));

            // Fresh text holding both words is checked again and neither is reported, so ignored
            // and added words outlast a reload of the body.
            description(f).Document.Body.InnerHtml = "<p>Thiss wrnog text, more.</p>";
            typeSpace(f);
            Assert.Empty(misspelled(f));
        }
    }

    [Fact]
    public void DoubledWordIsPassedOverAndTheCheckGoesOn()
    {
        using (MainForm f = openTopic("<p>It is is a wrnog text.</p>"))
        {
            typeSpace(f);
            Assert.Equal(new[] { "wrnog" }, misspelled(f));
        }
    }

    [Fact]
    public void OptionsLandInTheSettingsAndTheEditor()
    {
        using (MainForm f = openTopic("<p>A wrnog word.</p>"))
        {
            typeSpace(f);
            // The callback acts as the options dialog's user: it changes five settings and accepts
            // with OK.
            Answer(d =>
            {
                OptionsForm o = (OptionsForm)d;
                Assert.True(o.checkBoxUseSpellChecking.Checked);
                o.checkBoxAutoSave.Checked = false;
                o.checkBoxTrackSvn.Checked = true;
                o.checkBoxUseSpellChecking.Checked = false;
                o.fntMainName = "DejaVu Sans";
                o.fntMainSize = 14;
                o.fntCodeColor = System.Drawing.Color.Red;
                return DialogResult.OK;
            });
            Click(f, "options_Click");
            Settings s = Settings.Default;
            // The size comes back as a float and the colour as a lowercase hex string.
            Assert.Equal(new object[] { false, true, false, "DejaVu Sans", 14f, "#ff0000" },
                         new object[] { s.AutoSave, s.TrackSvn, s.UseSpellCheck, s.FntMainName, s.FntMainSize, s.FntCodeColor });
            // Turning TrackSvn on enables toolStripButtonSvnProcess.
            Assert.True(Get<ToolStripButton>(f, "toolStripButtonSvnProcess").Enabled);
            // The new main font reaches the description's page style, and switching spell checking
            // off removes the existing underline.
            Assert.Contains("font-family: DejaVu Sans; font-size: 14 pt", description(f).DocumentText);
            Assert.Empty(underlined(f));
        }
    }

    [Fact]
    public void TemplateChosenInTheManagerFromOptionsBecomesThePreviewTemplate()
    {
        using (MainForm f = openTopic(null))
        {
            Answer(d =>
            {
                OptionsForm o = (OptionsForm)d;
                // A nested Answer handles the template manager that buttonXslt_Click opens from
                // inside the options dialog.
                Answer(m =>
                {
                    ListBox list = Get<ListBox>(m, "listBoxTemplateNames");
                    list.SelectedIndex = list.Items.Cast<TemplateData>().ToList().FindIndex(t => t.TemplatePath.EndsWith("_TemplateMSDN_HTML2Pilots.xsl"));
                    return DialogResult.OK;
                });
                Click(o, "buttonXslt_Click");
                // The text box shows the name read from the chosen template file, while the
                // setting keeps its file name.
                Assert.Equal(Utils.GetTemplateNameFromFile(o.xslTemplatePath), o.textBoxXslt.Text);
                return DialogResult.OK;
            });
            Click(f, "options_Click");
            Assert.Equal("_TemplateMSDN_HTML2Pilots.xsl", Settings.Default.XsltTemplateName);
        }
    }

    [Fact]
    public void AboutShowsTheTrialAndItsRegisterRefusesAWrongCode()
    {
        using (MainForm f = openTopic(null))
        {
            Answer(about =>
            {
                Assert.Equal("Trial version", Get<Label>(about, "labelLicense").Text);
                Assert.True(Get<Button>(about, "buttonRegister").Visible);
                return DialogResult.OK;
            });
            Click(f, "aboutToolStripMenuItem_Click");

            // Register..., as the About box's Register button leads to.
            const string key = @"HKEY_LOCAL_MACHINE\Software\Two Pilots\Squirrel";
            // The stored code is read before the attempt, so the test can show that a wrong code
            // leaves it unchanged.
            string before = (string)Registry.GetValue(key, "RegCode", null);
            Messages.Clear();
            Answer(reg =>
            {
                Get<TextBox>(reg, "textBoxName").Text = "Tester";
                Get<TextBox>(reg, "textBoxCode").Text = "1111-2222-3333-4444-5555";
                // An OK answer is given for the message box that buttonOk_Click shows; the
                // registration dialog itself then returns Cancel.
                Answer(DialogResult.OK);
                Click(reg, "buttonOk_Click");
                return DialogResult.Cancel;
            });
            Click(f, "registerToolStripMenuItem_Click");
            Assert.Equal(new[] { "The registration code is wrong." }, Messages);
            // A missing value reads as null before and as the given default "" after, so both
            // sides compare as empty.
            Assert.Equal(before ?? "", (string)Registry.GetValue(key, "RegCode", ""));
            Assert.True((bool)Call(f, "isDemo"));
        }
    }

    [Fact]
    public void LinkToATopicWrapsTheSelectionAndIsSavedRelative()
    {
        using (MainForm f = openTopic("<p>See the class here.</p>"))
        {
            select(f, "class");
            // ok records whether OK is enabled at three points: on opening, after choosing a topic
            // link, and after picking the Widget class topic.
            bool[] ok = new bool[3];
            Answer(d =>
            {
                LinkForm l = (LinkForm)d;
                ok[0] = Get<Button>(l, "buttonOk").Enabled;
                Get<RadioButton>(l, "radioButtonDoc").Checked = true;
                ok[1] = Get<Button>(l, "buttonOk").Enabled;
                l.comboBoxLinks.SelectedIndex = l.comboBoxLinks.Items.Cast<TextPair>().ToList().FindIndex(t => t.Name == "Widget class");
                ok[2] = Get<Button>(l, "buttonOk").Enabled;
                return DialogResult.OK;
            });
            Click(f, "toolStripButtonAddLink_Click");
            // OK waits for a custom link beyond "http://" or for a topic.
            Assert.Equal(new[] { false, false, true }, ok);
            // In the editor the href ends in Classes\Widget.xml. On save it becomes a link element
            // with that path relative to the folder.
            Assert.Matches(@"<p>See the <a href=""[^""]*Classes\\Widget.xml"">class</a> here.</p>", html(f));
            Answer(DialogResult.OK);
            Click(f, "saveAll_Click");
            Assert.Contains(@"<link file=""Classes\Widget.xml""><text>class</text>", File.ReadAllText(Settings.Default.DocFolder + "/Overview.xml"));
        }
    }

    [Fact]
    public void ImageFromTheFolderIsPutAtTheCaretWithoutACopy()
    {
        using (MainForm f = openTopic("<p>Dot: </p>"))
        {
            string doc = Settings.Default.DocFolder;
            // The image already lies in the doc folder, so no copy is needed; the *.png count
            // below checks that none was made.
            File.WriteAllBytes(doc + "/dot.png", new byte[] { 1 });
            IHTMLTxtRange caret = select(f, "Dot");
            // Collapsing to the end puts the caret right after Dot, so the image goes in before
            // the colon.
            caret.collapse(false);
            caret.select();
            string fullPath = null;
            Answer(d =>
            {
                ImgForm i = (ImgForm)d;
                i.ImgPath = "dot.png";
                fullPath = i.ImgFullPath;
                i.ImgAlt = "a dot";
                return DialogResult.OK;
            });
            Click(f, "toolStripButtonAddImg_Click");
            // A relative path given to the dialog is resolved against its folder.
            Assert.Equal(doc.Replace('/', '\\') + "\\dot.png", fullPath);
            // The editor adds border="0". The saved topic drops it, keeps src relative and
            // self-closes the tag.
            Assert.Matches(@"<p>Dot<img src=""[^""]*dot.png"" alt=""a dot"" border=""0"">: </p>", html(f));
            Assert.Single(Directory.GetFiles(doc, "*.png"));
            Answer(DialogResult.OK);
            Click(f, "saveAll_Click");
            Assert.Contains(@"<img src=""dot.png"" alt=""a dot"" />", File.ReadAllText(doc + "/Overview.xml"));
        }
    }

    [Fact]
    public void TableOfTheChosenSizeIsInserted()
    {
        using (MainForm f = openTopic("<p>x</p>"))
        {
            Answer(d =>
            {
                TableForm t = (TableForm)d;
                t.textBoxRows.Text = "2";
                t.textBoxColumns.Text = "1";
                return DialogResult.OK;
            });
            Click(f, "toolStripButtonAddTable_Click");
            // Two rows of one empty cell each, as entered.
            Assert.Contains("<table><tr><td></td></tr><tr><td></td></tr></table>", html(f));
        }
    }

    [Fact]
    public void FormattingCommandsWrapTheSelectionAndUndoTakesThemOff()
    {
        using (MainForm f = openTopic("<p>one two</p>"))
        {
            string[][] commands =
            {
                new[] { "toolStripButtonBold_Click", "<b>two</b>" },
                new[] { "toolStripButtonItalic_Click", "<i>two</i>" },
                new[] { "toolStripButtonUnderline_Click", "<u>two</u>" },
                new[] { "toolStripButtonOrderedList_Click", "<ol><li>two</li></ol>" },
                new[] { "toolStripButtonUnorderedList_Click", "<ul><li>two</li></ul>" },
                new[] { "toolStripButtonIndent_Click", "<blockquote>two</blockquote>" },
                new[] { "toolStripButtonAlignCenter_Click", "<div align=\"center\">two</div>" },
            };
            // Each command is applied to two and then undone, so every step starts from the same
            // HTML. The Redo after the loop brings back only the last command, the centring.
            foreach (string[] c in commands)
            {
                select(f, "two");
                Click(f, c[0]);
                Assert.Equal("<p>one " + c[1] + "</p>", html(f));
                Click(f, "toolStripButtonUndo_Click");
                Assert.Equal("<p>one two</p>", html(f));
            }
            Click(f, "toolStripButtonRedo_Click");
            Assert.Equal("<p>one <div align=\"center\">two</div></p>", html(f));

            // The code snippet command makes the selection a code block (h6).
            select(f, "two");
            Click(f, "toolStripButtonCode_Click");
            Assert.Contains("<h6>two</h6>", html(f));

            // Copy "one" over "two", then cut the first "one".
            description(f).Focus();
            Application.DoEvents();
            select(f, "one");
            Click(f, "toolStripButtonCopy_Click");
            select(f, "two");
            Click(f, "toolStripButtonPaste_Click");
            select(f, "one");
            Click(f, "toolStripButtonCut_Click");
            // Pasting the copied one over two removes two. Cutting the first one puts it on the
            // clipboard and leaves the space after it at the start of the body.
            Assert.Equal("one", Clipboard.GetText());
            Assert.DoesNotContain("two", html(f));
            Assert.StartsWith(" <div", html(f));
        }
    }

    [Fact]
    public void ChildListCommandInsertsTheTopicsChildren()
    {
        using (MainForm f = openTopic("<p>x</p>"))
        {
            string widget = Settings.Default.DocFolder + "/Classes/Widget.xml";
            // Widget's description is given escaped < and & characters, to check they stay escaped
            // in the child list and in the saved descr.
            File.WriteAllText(widget, File.ReadAllText(widget).Replace("A rectangle", "A &lt; B &amp; rectangle"));
            Click(f, "toolStripButtonInsertChildrenList_Click");
            // The child list is a table marked childlist="true" with one row per child: a link,
            // then the child's description.
            Assert.StartsWith("<table childlist=\"true\"", html(f));
            Assert.Contains("<a href=\"Classes\\Widget.xml\">Widget class</a></td><td>A &lt; B &amp; rectangle that can be", html(f));
            Answer(DialogResult.OK);
            Click(f, "saveAll_Click");
            Assert.Contains("<descr>A &lt; B &amp; rectangle that can be", File.ReadAllText(Settings.Default.DocFolder + "/Overview.xml"));
        }
    }
}
