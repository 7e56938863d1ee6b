using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Finds the processes that hold a file open, from the /proc/PID/fd links (Linux). Where there
    /// is no /proc the list is empty.
    /// </summary>
    public static class ArquivoPreso
    {
        [DllImport("libc", EntryPoint = "readlink")]
        static extern int readlink(string path, byte[] buf, int bufsiz);

        public static List<Process> WhoIsLocking(string path)
        {
            List<Process> ret = new List<Process>();
            if (!Directory.Exists("/proc"))
                return ret;

            // Paths in this program are written with backslashes (mapped by MONO_IOMAP).
            List<string> alvos = new List<string> { Path.GetFullPath(path), Path.GetFullPath(path.Replace('\\', '/')) };
            byte[] buf = new byte[4096];
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid))
                    continue;
                try
                {
                    foreach (string fd in Directory.GetFiles(Path.Combine(dir, "fd")))
                    {
                        int n = readlink(fd, buf, buf.Length);
                        if (n > 0 && alvos.Contains(Encoding.UTF8.GetString(buf, 0, n)))
                        {
                            ret.Add(Process.GetProcessById(pid));
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // Processes of other users cannot be read, and some end while being read.
                }
            }
            return ret;
        }
    }
}
