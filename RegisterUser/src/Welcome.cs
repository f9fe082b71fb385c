/*
 * Runs an in-place update of an installed program behind a small, always-on-top progress window,
 * then hands off to the Register form. Loading the form hooks Shown, and Shown starts a worker
 * thread running CopyWithProgress. That method works in stages: it fetches an updater exe and an
 * update zip, stops the DorveLin service and its processes, unpacks the zip into a tmp folder,
 * copies it over the install folder once the updater exe can be opened exclusively, reinstalls or
 * restarts the service, and shows Register. Each stage has its own try/catch, so a failure there
 * does not stop the later stages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

namespace ZalteTia
{
    #region Disk enums
    public enum eSsd
    {
        Unknown = 0b0000, //0
        SSD = 0b0001, //1
        NOTSSD = 0b0010, //2
    }

    public enum eDiskMeasureType
    {
        Megabyte = 0b0000, //0
        Gigabyte = 0b0001 //1
    }

    public enum eDiskCondition
    {
        Unknown = 0b0000, //0
        Bad = 0b0001, //1
        Good = 0b0010, //2 
        Caution = 0b0011 //3
    }
    #endregion
    
    public class Welcome : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar1;
        private Label label1;
        private Label label2;
        
        public Welcome()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shown is raised only after the form is first displayed, so the update starts with the
        /// window already visible.
        /// </summary>
        private void Welcome_Load(object sender, EventArgs e)
        {
            Shown += Welcome_Shown;
        }

        private void Welcome_Shown(object sender, EventArgs e)
        {
            // This is a foreground thread by default, so it keeps the process alive until the
            // whole sequence, including its sleeps, has finished.
            var thread = new System.Threading.Thread(this.CopyWithProgress);
            thread.Start();
        }

        private void CopyWithProgress()
        {
            QuaviNo_Ass1.W2Log("CopyWithProgress - 420", false);
            // With Minimum 1 and Step 10, the first PerformStep puts the bar at 11. Each later
            // stage adds 10, so if all seven steps fire, the bar ends at 71 of 100.
            progressBar1.Invoke((Action)(() =>
            {
                progressBar1.Visible = true;
                progressBar1.Minimum = 1;
                progressBar1.Maximum = 100;
                progressBar1.Value = 1;
                progressBar1.Step = 10;
            }));
            progressBar1.Invoke((Action)(() =>
            {
                progressBar1.PerformStep();
            }));

            var filename = "latestupdate.zip";
            // All paths hang off CurrDir(). The zip is saved there, extracted into its tmp
            // subfolder, and ezipcupdate.exe is looked for there.
            var _Curdir = CurrDir();
            string tmppath = _Curdir + @"\tmp";
            String path = _Curdir + @"\" + filename;
            string pathToDowloadeUpdatedExeFile = Path.Combine(_Curdir, "ezipcupdate.exe");
            try
            {
                {
                    // On this worker thread InvokeRequired is true, so the download runs
                    // synchronously on the UI thread while the worker waits. The exe is saved to a
                    // fixed install folder, while the lock check later looks for it under
                    // CurrDir(); these are the same file only when the program runs from that
                    // folder.
                    if (InvokeRequired)
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            var appname = "ezipcupdate.exe";
                            var myURi = "https://files.example/QuavotraPrograms/setupfile/" + appname;
                            var dwnloadToLocation = @"C:\Program Files (x86)\quavotra\" + appname;
                            WebClient webClient = new WebClient();
                            webClient.DownloadFile(new Uri(myURi), dwnloadToLocation);
                            QuaviNo_Ass1.W2Log("downloading quavotra udpate...",false);

                        }));                                                
                    }
                    label2.Invoke((Action)(() =>
                    {
                        label2.Text = "downloading quavotra udpate...";
                    }));                    
                    progressBar1.Invoke((Action)(() =>
                    {
                        progressBar1.PerformStep();
                    }));                                       
                }
            }
            catch (Exception e)
            {
                // A failure here is logged through Invoke, and the bar is not advanced for this
                // stage.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("Err..." + e.InnerException, false);
                    }));
                }
            }
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        // The update zip is saved as path in the install folder, and the request
                        // carries the custom User-Agent header.
                        string fileUrlToDowwnload = "https://files.example/QuavotraPrograms/UPDATE/" + filename;
                        System.Net.WebClient webClient = new System.Net.WebClient();
                        webClient.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                        webClient.DownloadFile(new Uri(fileUrlToDowwnload), path);
                    }));
                }

                label2.Invoke((Action)(() =>
                {
                    label2.Text = "מוריד קבצים מהשרת";
                }));
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
                // Removing any old tmp folder gives the extraction stage an empty target, since
                // ZipFile.ExtractToDirectory throws if a file it would write already exists.
                if (Directory.Exists(tmppath))
                {
                    Directory.Delete(tmppath, true);
                }
            }
            catch (Exception)
            {
                // A failed zip download is not logged; it only advances the bar.
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }

            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        // If no DorveLin service is installed, reading Status throws
                        // InvalidOperationException. That lands in the catch below, which skips
                        // the process kill.
                        var dorveLinService = new ServiceController("DorveLin");
                        if (dorveLinService.Status.Equals(ServiceControllerStatus.Running))
                        {
                            dorveLinService.Stop();
                        }
                        dorveLinService.Refresh();

                        // If any process name starts with dorvelin, every process whose name
                        // contains it is killed. This happens before the copy stage writes over
                        // the install folder.
                        if (Process.GetProcesses().Where(p => p.ProcessName.ToLower().StartsWith("dorvelin")).Any())
                        {
                            Process.GetProcesses().Where(x => x.ProcessName.ToLower().Contains("dorvelin")).ToList().ForEach(x => x.Kill());
                        }
                    }));
                }
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "מעדכן קבצי מערכת";
                }));
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            catch (Exception e)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("Error " + e.InnerException, false);
                    }));
                }
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        // Extraction runs only when the zip is present. The zip is deleted right
                        // after, and the bar step inside this block happens only on success.
                        if (File.Exists(path))
                        {
                            ZipFile.ExtractToDirectory(path, tmppath);
                            File.Delete(path);
                            label2.Text = "פותח קבצי מערכת";
                            progressBar1.PerformStep();
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("Error " + e.InnerException, false);
                    }));
                }
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            try
            {
                if (InvokeRequired)
                {
                    ((MethodInvoker)(() =>
                    {
                        int Icounter = 0;
                        // Up to five tries, 7 seconds apart. Each try where ezipcupdate.exe opens
                        // exclusively copies tmp over the install folder, so the copy can run more
                        // than once. If the exe is missing, every check returns false and nothing
                        // is copied.
                        for (int i = 0; i < 5; i++)
                        {
                            Thread.Sleep(7000);
                            Icounter++;
                            if (IfNewAssExeIsNotLockedOrInUse(pathToDowloadeUpdatedExeFile, Icounter))
                            {
                                DirectoryInfo tmpDirInfo = new DirectoryInfo(tmppath);
                                DirectoryInfo curDirInfo = new DirectoryInfo(_Curdir);
                                CopyAll(tmpDirInfo, curDirInfo);
                                // The zip was normally already removed after extraction, and
                                // File.Delete does not throw for a missing file.
                                File.Delete(path);
                            }
                        }
                    }))();
                }
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "מעדכן קבצי מערכת";
                }));
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            catch (Exception e)
            {
                // A copy failure shows its message in label2 and is logged, and the bar still
                // advances.
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "Copy/Delete Exception Error Thrown: " + e.Message;
                }));
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("UpdateVer Copy/Delete Exception Error Thrown: " + e.InnerException, false);
                    }));
                }
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            // Waits 5 seconds before the service is reinstalled or started.
            Thread.Sleep(5000);
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        ServiceController[] scServices = ServiceController.GetServices();
                        var serviceexists = scServices.FirstOrDefault(s => s.ServiceName == "DorveLin");
                        // When no DorveLin service is registered, DorveLin.exe from the install
                        // folder is run with -install and waited on, so the ServiceController
                        // below can find it.
                        if (serviceexists == null)
                        {
                            var dorveLinExePath=Path.Combine(_Curdir, "DorveLin.exe");
                            Process.Start(dorveLinExePath, "-install").WaitForExit();
                        }
                        ServiceController sc = new ServiceController("DorveLin");
                        var status = sc.Status;
                        // Only a Stopped or StopPending service is started; a running one is left
                        // as it is.
                        if (status.Equals(ServiceControllerStatus.Stopped) || status.Equals(ServiceControllerStatus.StopPending))
                        {
                            sc.Start();
                        }
                        sc.Refresh();
                    }));
                }
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "מפעיל את התוכנה";
                }));
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            catch (Exception e)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("UpdateVer start zaltetia  Exception Error Thrown: " + e.InnerException, false);
                    }));
                }
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "Err " + e.Message;
                }));
                progressBar1.Invoke((Action)(() =>
                {
                    progressBar1.PerformStep();
                }));
            }
            try
            {


                // The else branch covers a call made on the UI thread, where InvokeRequired is
                // false.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => {
                        Register frm = new Register();
                        frm.Show();
                        this.Hide();
                    }));
                }
                else
                {
                    Register frm = new Register();
                    frm.Show();
                    this.Hide();
                }
            }
            catch (Exception e)
            {
                label2.Invoke((Action)(() =>
                {
                    label2.Text = "UpdateVer stop QuavotraRegister  Exception Error Thrown: " + e.Message;
                }));

                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        QuaviNo_Ass1.W2Log("UpdateVer stop QuavotraUpdate  Exception Error Thrown: " + e.Message, false);
                    }));
                }
            }

        }
        /// <summary>
        /// Returns true only if the file opens for read/write with FileShare.None, meaning no other
        /// handle is open on it. Any IOException, including a missing file or folder, gives false.
        /// Other exceptions, such as denied access, propagate to the caller. The stream is closed
        /// in finally, so the check leaves no lock behind.
        /// </summary>
        public bool IfNewAssExeIsNotLockedOrInUse(string FileFullPath, int Icounter)
        {
            FileInfo MyFile = new FileInfo(FileFullPath);
            FileStream stream = null;
            bool isFree = false;
            try
            {
                stream = MyFile.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                isFree = true;
            }
            catch (IOException)
            {
                isFree = false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return isFree;
        }

        /// <summary>
        /// Returns the base directory with backslash separators and no trailing separator. Example:
        /// "C:\Program Files (x86)\quavotra\" is trimmed, "/" is appended, and the split gives
        /// ["C:", "Program Files (x86)", "quavotra", ""]. The loop runs j = 0..2: j=0 gives "C:\",
        /// j=1 gives "C:\Program Files (x86)\", and j=2 gives "C:\Program Files (x86)\quavotra". A
        /// bare "C:\" splits to ["C:", ""] and yields "C:\".
        /// </summary>
        public static string CurrDir()
        {
            var output = "";
            var pathParts = (AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "/").Split('\\', '/');

            for (int i = pathParts.Length, j = 0; j < i - 1; j++)
            {
                if (j == 0)
                {
                    output = pathParts[j] + @"\";
                }
                else if (j < pathParts.Length - 2)
                {
                    output = output + pathParts[j] + @"\";
                }
                else
                {
                    output = output + pathParts[j];
                }
            }
            return output;
        }

        /// <summary>
        /// Recursively copies every file and subfolder of source into target, creating folders as
        /// needed and overwriting same-named files. The source is left in place.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);
            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Gives the same result as File.Exists(filename).
        /// </summary>
        bool checkfile(string filename)
        {
            bool result = false;
            if (File.Exists(filename))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Writes json as UTF-8 bytes into a new file. When the file already exists, nothing is
        /// written.
        /// </summary>
        void makefile(string filename, string json)
        {

            if (!File.Exists(filename))
            {
                using (FileStream fs = File.Create(filename))
                {
                    Byte[] content = new UTF8Encoding(true).GetBytes(json);
                    fs.Write(content, 0, content.Length);
                }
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

        /// <summary>
        /// Designer layout for a right-to-left, topmost, centred window with a title label, a
        /// status label (label2) and the progress bar. It also hooks Load, which starts the update
        /// chain.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Welcome));
            this.progressBar1 = new ProgressBar();
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(86, 193);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(286, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(26, 105);
            this.label1.Name = "label1";
            this.label1.Size = new Size(418, 33);
            this.label1.TabIndex = 1;
            this.label1.Text = "עדכון המערכת מתבצע אנא המתינו";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(142, 158);
            this.label2.Name = "label2";
            this.label2.Size = new Size(112, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "מוריד קבצים מהשרת";
            // 
            // Welcome
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(501, 367);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Welcome";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuavoTra - ברוכים הבאים";
            this.TopMost = true;
            this.Load += new EventHandler(this.Welcome_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private delegate void EventHandle();
    }
}
