using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Squirrel;
using Squirrel.Properties;
using Xunit;

// The editor's windows share Settings.Default and one message loop: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens the editor's main window as Program does, on a copy of the sample documentation the test makes,
// reaches its members, and answers the modal dialogs and message boxes it shows.
static class EditorHarness
{
    public static readonly string Root = findRoot();
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    static string findRoot()
    {
        string d = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "Directory.Build.props")))
            d = Path.GetDirectoryName(d);
        return d;
    }

    // A fresh documentation folder holding the sample documentation and templates.
    public static string MakeDocFolder()
    {
        string samples = Path.Combine(Root, "Squirrel", "Samples");
        string dir = Path.Combine(Path.GetTempPath(), "squirrel-doc-" + Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles(samples, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, f.Substring(samples.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        return dir;
    }

    public static MainForm Open(string docFolder)
    {
        // Under Mono, Reset resets only loaded values; reading one setting loads them all.
        Settings.Default.DocFolder.ToString();
        Settings.Default.Reset();
        Settings.Default.DocFolder = docFolder;
        MainForm f = new MainForm();
        f.Show();
        Application.DoEvents();
        return f;
    }

    public static object Call(object o, string method, params object[] args)
    {
        MethodInfo m = o.GetType().GetMethods(Any).First(x => x.Name == method && x.GetParameters().Length == args.Length);
        try { return m.Invoke(o, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    // Runs a handler the designer wires to a control, as a click does.
    public static void Click(object o, string handler) { Call(o, handler, o, EventArgs.Empty); Application.DoEvents(); }

    public static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, Any).GetValue(o);
    }

    public static TreeNode FindNode(TreeView tree, string title)
    {
        return all(tree.Nodes).First(n => n.Text == title);
    }

    static IEnumerable<TreeNode> all(TreeNodeCollection nodes)
    {
        foreach (TreeNode n in nodes)
        {
            yield return n;
            foreach (TreeNode c in all(n.Nodes))
                yield return c;
        }
    }

    // The texts of the message boxes answered so far.
    public static readonly List<string> Messages = new List<string>();

    // Answers the next modal window once it shows: act fills it in and gives the result it closes with.
    // A message box's text is kept in Messages.
    public static void Answer(Func<Form, DialogResult> act)
    {
        EventHandler h = null;
        h = delegate
        {
            Form d = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
            if (d == null)
                return;
            Application.Idle -= h;
            FieldInfo text = d.GetType().GetField("msgbox_text", Any);
            if (text != null)
                Messages.Add((string)text.GetValue(d));
            d.DialogResult = act(d);
        };
        Application.Idle += h;
    }

    public static void Answer(DialogResult result) { Answer(d => result); }

    // Runs a program in dir to its end (a Mono one with MONO_IOMAP=all); gives its exit code and its output.
    public static int Run(string dir, string exe, string args, out string output)
    {
        ProcessStartInfo psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(psi))
        {
            output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
