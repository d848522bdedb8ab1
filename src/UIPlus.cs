using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Keeps the suite's programs running.
    /// </summary>
    public class UIPlus
    {
        /// <summary>
        /// Starts name.exe from the program's folder when fewer than count processes of that name
        /// run.
        /// </summary>
        public void ProcessApp(string name, int count)
        {
            if (Process.GetProcessesByName(name).Length < count)
            {
                Process.Start(Path.Combine(Application.StartupPath, name + ".exe"));
            }
        }
    }
}
