using System.ComponentModel;
using System;
using System.Configuration.Install;
using System.IO;
using System.Collections;

namespace PelmeFen
{
    [RunInstaller(true)]
    public partial class Installer1 : System.Configuration.Install.Installer
    {
        static FileStream fileStreamError;
        static StreamWriter streamWriterError;
        static string _Curdir = "";

        public Installer1()
        {
            InitializeComponent();
        }

        private string directoryPath = @"C:\\Program Files (x86)\\Quavotra";



        public override void Install(IDictionary savedState)
        {
            base.Install(savedState);
            fileSystem("Install");
        }
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            fileSystem("Rollback");
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            fileSystem("Commit");
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }

        public void fileSystem(String msg)
        {
            try
            {
                FileStream fileStreamError = new FileStream(directoryPath + "\\installer.txt", FileMode.Append);
                StreamWriter streamWriterError = new StreamWriter(fileStreamError);
                streamWriterError.WriteLine(DateTime.Now.ToString() + " " + msg);
                streamWriterError.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
