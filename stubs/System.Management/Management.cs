// Stand-in for WMI (System.Management) for running on Linux/Mono, where the framework assembly
// throws NotImplementedException. Only what PhysicalMedia calls is here: Win32_LogicalDisk is
// answered from this machine's drives (DriveInfo), Win32_DiskDrive from /sys/block, and the
// disk -> Win32_DiskPartition -> Win32_LogicalDisk relations from /sys/block and /proc/mounts.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class SelectQuery
    {
        public SelectQuery(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; set; }
    }

    public class ManagementObjectSearcher
    {
        SelectQuery query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            switch (query.ClassName)
            {
                case "Win32_LogicalDisk":
                    return new ManagementObjectCollection(Maquina.DiscosLogicos());
                case "Win32_DiskDrive":
                    return new ManagementObjectCollection(Maquina.Discos());
                default:
                    throw new ManagementException("Classe não suportada: " + query.ClassName);
            }
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        List<ManagementObject> itens;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> itens)
        {
            this.itens = itens.ToList();
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(itens);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            List<ManagementObject> itens;
            int pos = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> itens)
            {
                this.itens = itens;
            }

            public ManagementObject Current { get { return itens[pos]; } }

            object IEnumerator.Current { get { return Current; } }

            public bool MoveNext()
            {
                return ++pos < itens.Count;
            }

            public void Reset()
            {
                pos = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> propriedades = new Dictionary<string, object>();
        readonly Func<string, IEnumerable<ManagementObject>> relacionados;

        internal ManagementObject(Func<string, IEnumerable<ManagementObject>> relacionados)
        {
            this.relacionados = relacionados;
        }

        public object this[string propertyName]
        {
            get
            {
                object valor;
                if (!propriedades.TryGetValue(propertyName, out valor))
                    throw new ManagementException("Propriedade não encontrada: " + propertyName);
                return valor;
            }
            internal set { propriedades[propertyName] = value; }
        }

        /// <summary>
        /// Objects of the given class tied to this one (disk -> partitions -> logical disks);
        /// none for any other class.
        /// </summary>
        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            return new ManagementObjectCollection(relacionados(relatedClass));
        }
    }

    /// <summary>
    /// Reads the drives and block devices of this machine.
    /// </summary>
    static class Maquina
    {
        static readonly ManagementObject[] Nenhum = new ManagementObject[0];

        /// <summary>
        /// One Win32_LogicalDisk per DriveInfo drive; Name is "C:" on Windows, the mount point
        /// elsewhere. DriveType uses the WMI codes; a drive on a block device marked removable in
        /// /sys/block counts as removable (2).
        /// </summary>
        internal static IEnumerable<ManagementObject> DiscosLogicos()
        {
            Dictionary<string, string> discoDaMontagem = Montagens()
                .ToDictionary(m => m.Key, m => DiscoDoDispositivo(m.Value));
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                string nome = Nome(d);
                string disco;
                bool removivel = discoDaMontagem.TryGetValue(d.Name, out disco) && disco != null
                    && LerSys(Path.Combine("/sys/block", disco, "removable")) == "1";
                yield return DiscoLogico(nome, removivel ? 2U : TipoWmi(d.DriveType));
            }
        }

        /// <summary>
        /// One Win32_DiskDrive per /sys/block device that has a size (loop and ram devices with
        /// nothing attached are left out).
        /// </summary>
        internal static IEnumerable<ManagementObject> Discos()
        {
            if (!Directory.Exists("/sys/block"))
                yield break;
            foreach (string dir in Directory.GetDirectories("/sys/block").OrderBy(x => x))
            {
                string disco = Path.GetFileName(dir);
                if (LerSys(Path.Combine(dir, "size")) == "0")
                    continue;
                ManagementObject mo = new ManagementObject(
                    classe => classe == "Win32_DiskPartition" ? Particoes(disco) : Nenhum);
                mo["Name"] = "/dev/" + disco;
                yield return mo;
            }
        }

        /// <summary>
        /// Partitions of a disk (sub-folders holding a "partition" file); a disk with none is its
        /// own single partition, as a disk formatted whole is mounted straight from it.
        /// </summary>
        static IEnumerable<ManagementObject> Particoes(string disco)
        {
            string dir = Path.Combine("/sys/block", disco);
            List<string> partes = Directory.GetDirectories(dir)
                .Where(p => File.Exists(Path.Combine(p, "partition")))
                .Select(p => Path.GetFileName(p)).OrderBy(p => p).ToList();
            if (partes.Count == 0)
                partes.Add(disco);
            foreach (string parte in partes)
            {
                ManagementObject mo = new ManagementObject(
                    classe => classe == "Win32_LogicalDisk" ? DiscosDaParticao(parte) : Nenhum);
                mo["Name"] = "/dev/" + parte;
                yield return mo;
            }
        }

        /// <summary>
        /// The logical disks (drives DriveInfo lists) mounted from this partition.
        /// </summary>
        static IEnumerable<ManagementObject> DiscosDaParticao(string parte)
        {
            HashSet<string> pontos = new HashSet<string>(Montagens()
                .Where(m => Path.GetFileName(Real(m.Value)) == parte).Select(m => m.Key));
            return DiscosLogicos().Where(l => pontos.Contains((string)l["Name"]));
        }

        static ManagementObject DiscoLogico(string nome, uint tipo)
        {
            ManagementObject mo = new ManagementObject(classe => Nenhum);
            mo["Name"] = nome;
            mo["DriveType"] = tipo;
            return mo;
        }

        static string Nome(DriveInfo d)
        {
            // WMI names Windows drives without the trailing separator ("C:").
            return Path.DirectorySeparatorChar == '\\' ? d.Name.TrimEnd('\\') : d.Name;
        }

        static uint TipoWmi(DriveType tipo)
        {
            switch (tipo)
            {
                case DriveType.NoRootDirectory: return 1;
                case DriveType.Removable: return 2;
                case DriveType.Fixed: return 3;
                case DriveType.Network: return 4;
                case DriveType.CDRom: return 5;
                case DriveType.Ram: return 6;
                default: return 0;
            }
        }

        /// <summary>
        /// Mount point -> device of each /dev mount in /proc/mounts (the last mount of a point
        /// wins, as it hides the earlier ones).
        /// </summary>
        static Dictionary<string, string> Montagens()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            if (!File.Exists("/proc/mounts"))
                return ret;
            foreach (string linha in File.ReadAllLines("/proc/mounts"))
            {
                string[] campos = linha.Split(' ');
                if (campos.Length > 1 && campos[0].StartsWith("/dev/"))
                    ret[campos[1].Replace("\\040", " ")] = campos[0];
            }
            return ret;
        }

        /// <summary>
        /// The /sys/block disk a device (whole disk or partition) belongs to, or null.
        /// </summary>
        static string DiscoDoDispositivo(string dispositivo)
        {
            string nome = Path.GetFileName(Real(dispositivo));
            if (Directory.Exists(Path.Combine("/sys/block", nome)))
                return nome;
            if (!Directory.Exists("/sys/block"))
                return null;
            return Directory.GetDirectories("/sys/block").Select(Path.GetFileName)
                .FirstOrDefault(d => Directory.Exists(Path.Combine("/sys/block", d, nome)));
        }

        /// <summary>
        /// Follows /dev/mapper and /dev/disk/by-* links to the device node they point at.
        /// </summary>
        static string Real(string dispositivo)
        {
            try
            {
                string alvo = Readlink(dispositivo);
                if (alvo == null)
                    return dispositivo;
                return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(dispositivo), alvo));
            }
            catch
            {
                return dispositivo;
            }
        }

        [Runtime.InteropServices.DllImport("libc", EntryPoint = "readlink")]
        static extern int readlink(string path, byte[] buf, int bufsiz);

        static string Readlink(string path)
        {
            byte[] buf = new byte[4096];
            int n = readlink(path, buf, buf.Length);
            return n > 0 ? Text.Encoding.UTF8.GetString(buf, 0, n) : null;
        }

        static string LerSys(string arquivo)
        {
            try
            {
                return File.ReadAllText(arquivo).Trim();
            }
            catch
            {
                return null;
            }
        }
    }
}
