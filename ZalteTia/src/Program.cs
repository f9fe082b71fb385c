using System;
using System.Windows.Forms;

namespace ZalteTia
{
    static class Program
    {
        /// <summary>
        /// The tray application: QuavotraMain runs the whole start-up in its Load and shows the
        /// tray icon.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new QuavotraMain());
        }
    }
}
