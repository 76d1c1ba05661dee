// Stands in for HTML Help Workshop's hhc.exe, the HTML Help compiler: hands the .hhp project to
// Debian's chmcmd (package fp-utils), which compiles the .chm named by the project's
// "Compiled file=" line beside it, and exits 1 on success, 0 on failure, as hhc does.
using System;
using System.Diagnostics;
using System.IO;

namespace hhc
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: hhc <project.hhp>");
                return 0;
            }
            string hhp = Path.GetFullPath(args[0].Replace('\\', '/'));
            if (!File.Exists(hhp))
            {
                Console.WriteLine("Project file \"" + hhp + "\" not found.");
                return 0;
            }
            string dir = Path.GetDirectoryName(hhp);
            string chm = Path.ChangeExtension(hhp, ".chm");
            foreach (string line in File.ReadAllLines(hhp))
                if (line.StartsWith("Compiled file="))
                    chm = Path.Combine(dir, line.Substring(14).Trim().Replace('\\', '/'));
            File.Delete(chm);

            ProcessStartInfo psi = new ProcessStartInfo("chmcmd", "\"" + hhp + "\"");
            psi.UseShellExecute = false;
            psi.WorkingDirectory = dir;
            Process p = Process.Start(psi);
            p.WaitForExit();
            return (p.ExitCode == 0 && File.Exists(chm)) ? 1 : 0;
        }
    }
}
