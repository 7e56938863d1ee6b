using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.IO;

namespace SATMonitor
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The process count includes this process, so more than one match means another
            // instance with the same process name is already running.
            string Nome = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcessesByName(Nome);
            if (p != null && p.Length > 1)
            {
                MessageBox.Show("Só pode ser aberto uma vez!!");
                return;
            }
            else
            {
                // Flags are reset before parsing, so they are true only when the matching switch
                // appears on this run.
                TxtToCfe.variaveis.Instance.bDesenv = false;
                TxtToCfe.variaveis.Instance.Log = false;
                TxtToCfe.variaveis.Instance.Arguments = args;
                foreach (string arg in args)
                {
                    // Switches are matched case-insensitively on the text before the first '=';
                    // unknown switches are ignored.
                    string[] sa = arg.Split('=');
                    switch (sa[0].ToLower())
                    {
                        case "+l":
                            TxtToCfe.variaveis.Instance.Log = true;
                            break;
                        case "+d":
                            TxtToCfe.variaveis.Instance.bDesenv = true;
                            break;
                        case "lastversion":
                            // A lastversion switch with no '=' makes sa[1] throw
                            // IndexOutOfRangeException, which is not caught here.
                            TxtToCfe.variaveis.Instance.VersaoAnterior = sa[1].Trim();
                            break;
                    }
                }
                Application.ApplicationExit += 
                        new EventHandler(ApplicationExit);
                AppDomain.CurrentDomain.ProcessExit += 
                        new EventHandler(ProcessExit);
                

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                AtualizarVersionamento();

                Application.Run(new Form1());
            }
        }

        /// <summary>
        /// Moves every file staged in Upgrade.novo into Upgrade, backing up any file it replaces,
        /// then removes the staged folder. It runs before the main window opens.
        /// </summary>
        private static void AtualizarVersionamento()
        {
            try
            {
                String sExecDir = Path.Combine(Environment.CurrentDirectory, "Upgrade.novo");
                String sUpgrDir = Path.Combine(Environment.CurrentDirectory, "Upgrade");
                // The backup folder is named by the minute, e.g. 2403151230 for 15 March 2024 at
                // 12:30, so two runs within one minute write into the same folder and overwrite
                // each other's backups.
                String sBkpAutoDir = Path.Combine(Path.Combine(sUpgrDir, "BkpAuto.upgrade"), DateTime.Now.ToString("yyMMddHHmm"));
                bool bNovo = Directory.Exists(sExecDir);
                bool bUpgrade = Directory.Exists(sUpgrDir);
                
                // Nothing is applied unless both the staged folder and the target folder exist; a
                // missing Upgrade folder leaves the package in place for a later start.
                if (bNovo && bUpgrade)
                {
                    if (!Directory.Exists(sBkpAutoDir)) Directory.CreateDirectory(sBkpAutoDir);
                    String[] arquivos = Directory.GetFiles(sExecDir);

                    foreach (string file in arquivos)
                    {
                        string name = Path.GetFileName(file);
                        if (File.Exists(Path.Combine(sUpgrDir, name)))
                        {
                            // The existing file is copied into the timestamped backup before it is
                            // deleted, so a failed upgrade still leaves the replaced version
                            // recoverable.
                            File.Copy(Path.Combine(sUpgrDir, name), Path.Combine(sBkpAutoDir, name), true);
                            File.Delete(Path.Combine(sUpgrDir, name));
                        }
                        // File.Copy without overwrite throws if the target exists; the delete
                        // above is what lets a newer file replace an older one.
                        File.Copy(file, Path.Combine(sUpgrDir, name));
                        File.Delete(file);
                    }
                    // Directory.Delete without recursion throws if anything is left in
                    // Upgrade.novo, such as subfolders, which GetFiles does not move; the catch
                    // below then reports it.
                    Directory.Delete(sExecDir);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the move part-way and is shown to the user; start-up then
                // continues and the main window still opens.
                StringBuilder s = new StringBuilder();
                s.Append(string.Format("Message:{0}\n-----------------------\n", ex.Message));
                s.Append(string.Format("Data:{0}\n-----------------------\n", ex.Data));
                s.Append(string.Format("StackTrace:{0}\n-----------------------\n", ex.StackTrace));
                if (ex.InnerException != null)
                {
                    s.Append(string.Format("Inner.Message:{0}\n-----------------------\n", ex.InnerException.Message));
                    s.Append(string.Format("Inner.Data:{0}\n-----------------------\n", ex.InnerException.Data));
                }
                MessageBox.Show(s.ToString());
            }
        }
        private static void ProcessExit(object sender, EventArgs e) { }
        private static void ApplicationExit(object sender, EventArgs e) { }
    }

    public class AssemblyVersao
    {
        /// <summary>
        /// Falls back to the executable name when the title attribute is missing or empty.
        /// </summary>
        public string Title
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }
        public string Description
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
        public string Company
        {
            get
            {
                // Get all Company attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        public string Product
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }
        public string Copyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        public string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
        /// <summary>
        /// This property hides System.IO.Path inside this class, which is why Title uses the fully
        /// qualified System.IO.Path.
        /// </summary>
        public string Path
        {
            get { return Assembly.GetExecutingAssembly().Location.ToString(); }
        }
    }
}
