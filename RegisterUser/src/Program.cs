using System;
using System.Linq;
using System.Windows.Forms;

namespace ZalteTia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var welcome = new Welcome();
            var context = new ApplicationContext(welcome);
            // Welcome hides itself once it shows Register; from then on closing Register ends the program.
            welcome.VisibleChanged += (s, e) =>
            {
                var register = Application.OpenForms.OfType<Register>().FirstOrDefault();
                if (!welcome.Visible && register != null)
                {
                    context.MainForm = register;
                }
            };
            Application.Run(context);
        }
    }
}
