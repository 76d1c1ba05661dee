// Stands in for TortoiseSVN's TortoiseProc.exe: "/command:NAME /path:"a*b*c"" runs Debian's
// "svn NAME --force a b c" (the editor sends add and remove), with '\' in the paths turned into
// the local separator; svn's output goes to this console and its exit code is returned. The other
// switches the editor passes (/quiet, /closeonend, /logmsg, /notempfile) need nothing here.
using System;
using System.Diagnostics;
using System.IO;

namespace TortoiseProc {
    class Program {
        static int Main(string[] args) {
            string command = null;
            string paths = "";
            foreach (string a in args) {
                if (a.StartsWith("/command:")) {
                    command = a.Substring(9);
                } else if (a.StartsWith("/path:")) {
                    foreach (string path in a.Substring(6).Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries)) {
                        paths += " \"" + path.Replace('\\', Path.DirectorySeparatorChar) + "\"";
                    }
                }
            }
            if (command == null) {
                Console.Error.WriteLine("TortoiseProc: no /command given");
                return 1;
            }
            ProcessStartInfo psi = new ProcessStartInfo("svn", command + " --force" + paths);
            psi.UseShellExecute = false;
            Process p = Process.Start(psi);
            p.WaitForExit();
            return p.ExitCode;
        }
    }
}
