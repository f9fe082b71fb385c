using System;
using System.Configuration.Install;
using System.IO;
using System.ServiceProcess;
using System.ComponentModel;
using System.Diagnostics;

namespace dorveLin
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private string directoryPath = "C:\\\\Program Files (x86)\\\\Quavotra";
        private static FileStream fileStreamError;
        private static StreamWriter streamWriterError;

        #region Components Designer generated code


        public ProjectInstaller()
        {
            try
            {
                System.Diagnostics.Debugger.Launch();

                fileSystem("ProjectInstaller");

                InitializeComponent();
                serviceInstaller1.AfterInstall += new InstallEventHandler(Autorun_AfterServiceInstall);
            }
            catch (Exception exception)
            {
                fileSystem("err " + exception.InnerException);
            }
        }

        void Autorun_AfterServiceInstall(object sender, InstallEventArgs e)
        {
            try
            {
                Debugger.Launch();

                var installer = sender as ServiceInstaller;
                using (var controller = new ServiceController(installer.ServiceName))
                {
                    if (controller.Status.Equals(ServiceControllerStatus.Stopped) ||
                        controller.Status.Equals(ServiceControllerStatus.StopPending))
                    {
                        //Start your service
                        controller.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                fileSystem("err " + ex.InnerException);
            }
        }



        public void fileSystem(string msg)
        {

            try
            {
                StreamWriter sw = new StreamWriter(new FileStream(directoryPath + "\\" + "installer.txt", FileMode.Append));
                sw.WriteLine(DateTime.Now.ToString() + " " + msg);
                sw.Close();
            }
            catch (InstallException e)
            {
            }


        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            serviceProcessInstaller1 = new ServiceProcessInstaller();
            serviceInstaller1 = new ServiceInstaller();
            // 
            // processInstaller1
            // 
            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            serviceProcessInstaller1.Password = null;
            serviceProcessInstaller1.Username = null;
            // 
            //serviceInstaller1
            //       

            this.serviceInstaller1.Description = "DorveLin";
            this.serviceInstaller1.DisplayName = "DorveLin";
            this.serviceInstaller1.ServiceName = "DorveLin";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        #endregion
        #endregion
        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
        private static string _Curdir = "";



    }
}
