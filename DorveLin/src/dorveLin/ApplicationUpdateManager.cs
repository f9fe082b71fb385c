using ZalteTia;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.IO.Compression;




namespace dorveLin
{
    public class ApplicationUpdateManager
    {
        public static readonly string ApplicationStartupPath;
        public static readonly string ApplicationUpdatesFolder;
        public static readonly string ProductVersion;
        public static SQLiteConnection sqlite_conn;


        static ApplicationUpdateManager()
        {
            sqlite_conn = localDB.CreateConnection();
            ApplicationStartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ApplicationUpdatesFolder = ApplicationStartupPath + "\\updates\\";
            ProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            QuaviNo_Ass1.W2Log("ApplicationUpdateManager:ctor: Entered ");
            QuaviNo_Ass1.W2Log(ApplicationStartupPath);
            QuaviNo_Ass1.W2Log("ApplicationUpdateManager:ctor: Exited ");
        }

        public static bool ClearUpdatesFolder()
        {
            bool success = false;

            try
            {
                if (Directory.Exists(ApplicationUpdatesFolder))
                    Directory.Delete(ApplicationUpdatesFolder, true);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception at ApplicationUpdateManager:ClearUpdatesFolder: " + ex.Message);
            }

            return success;
        }

        public static async Task<bool> UpdateApplication()
        {
            bool success = false;

            try
            {
                string filename = "currentversion.json";
                string mypath = QuaviNo_init.CurrDir() + "\\" + filename;

                string station = "";
                string customer = "";
                string sn = "";

                SQLiteDataReader userInfo = localDB.getUser_Info(sqlite_conn);
                if (userInfo.HasRows)
                {
                    while (userInfo.Read())
                    {
                        station= userInfo["user_station"].ToString();
                        customer = userInfo["custid"].ToString();
                        sn = userInfo["SerialNumber"].ToString();
                    }
                }
                string mainver = ZalteTia.General.getmainversion();

                string remotever = ZalteTia.General.getuserversion(sn, customer, station);

                
                if ((remotever != "") && (remotever != mainver))
                {
                    downloadZipAndUpdate();
                    ZalteTia.General.updatezipcversion(sn, mainver);
                }
            }
            catch (Exception ex)
            {
                success = false;
                QuaviNo_Ass1.W2Log("Exception at ApplicationUpdateManager:UpdateApplication: " + ex.Message);
            }

            return success;
        }

        static bool checkfile(string filename) 
        {
            bool success = false;
            if (File.Exists(filename))
                success = true;

            return success;
        }

        static void makefile(string filename,string json)
        {
            try
            {
                if (!File.Exists(filename))
                {

                    // Create a file to write to.
                    using (FileStream fs = File.Create(filename))
                    {
                        byte[] jsonbytes = new UTF8Encoding(true).GetBytes(json);

                        fs.Write(jsonbytes, 0, jsonbytes.Length);
                    }

                }

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }

        }

        static void downloadZipAndUpdate()
        {
            try
            {
                string fileName = "latestupdate.zip";
                string downloadUrl = "https://b.quavotra.example/QuavotraPrograms/UPDATE/" + fileName;
                string currdir = QuaviNo_init.CurrDir();
                string mypath = currdir + "\\" + fileName;
                string tempfolder = currdir + "\\" + "tmp";


                if (Directory.Exists(tempfolder))
                {
                    Directory.Delete(tempfolder, true);
                }

                WebClient client = new WebClient();
                client.DownloadDataCompleted += client_DownloadDataCompleted;
                client.DownloadFile(new Uri(downloadUrl), mypath);
                ZipFile.ExtractToDirectory(mypath, tempfolder);

                System.Diagnostics.Process.Start(currdir + "\\" + "ezipcupdate.exe");

            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("Exception " + ex);
            }

        }

        private static void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
        }

        static bool terminateUpdaterProcess()
        {
            bool success = false;

            try
            {
                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                {
                    if (p.ProcessName == "PrinovoUpdater")
                        p.Kill();
                }
            }
            catch (Exception ex)
            {
                success = false;
                QuaviNo_Ass1.W2Log("Exception at ApplicationUpdateManager:terminateUpdaterProcess: " + ex.Message);
            }

            return success;
        }

        static bool preDownload()
        {
            bool success = false;

            try
            {
                if (Directory.Exists(ApplicationUpdateManager.ApplicationUpdatesFolder))
                {
                    Directory.Delete(ApplicationUpdateManager.ApplicationUpdatesFolder, true);
                }

                Directory.CreateDirectory(ApplicationUpdateManager.ApplicationUpdatesFolder);
            }
            catch (Exception ex)
            {
                success = false;
                QuaviNo_Ass1.W2Log("Exception at ApplicationUpdateManager:preDownload: " + ex.Message);
            }

            return success;
        }
    }
}
