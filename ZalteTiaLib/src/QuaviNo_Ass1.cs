/*
 * Gathers machine facts through WMI queries, network interface APIs, the power status and two
 * native calls; it also opens a few Windows settings windows, hashes a password with MD5 and
 * writes timestamped log lines. Every method here shares one logging path. W2Log stamps the line
 * and resolves the folder once into _Curdir. WriteLog then opens, writes and closes Debug.txt or
 * DebugSpecfic.txt for each line through the static stream fields. Many query methods keep only
 * the value from the last instance returned, so with several devices the result is whichever one
 * is listed last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Microsoft.VisualBasic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;  // For the MD5

namespace ZalteTia
{
    public static class QuaviNo_Ass1
    {
        #region OsInfo
        /// <summary>
        /// States reported through SLIsGenuineLocal's ref parameter; IsGenuineWindows counts only
        /// the zero value as genuine.
        /// </summary>
        public enum SL_GENUINE_STATE
        {
            SL_GEN_STATE_IS_GENUINE = 0,
            SL_GEN_STATE_INVALID_LICENSE = 1,
            SL_GEN_STATE_TAMPERED = 2,
            SL_GEN_STATE_OFFLINE = 3,
            SL_GEN_STATE_LAST = 4
        }

        /// <summary>
        /// IsGenuineWindows checks the uint return against zero before it reads the state argument
        /// at all.
        /// </summary>
        [DllImport("Slwga.dll", EntryPoint = "SLIsGenuineLocal", BestFitMapping = false)]
        internal static extern uint SLIsGenuineLocal(ref Guid slid,
            [In, Out] ref SL_GENUINE_STATE genuineState, IntPtr val3);

        /// <summary>
        /// IsWindowsUEFI compares the last Win32 error with this code to decide that the firmware
        /// is not UEFI.
        /// </summary>
        public const int ERROR_INVALID_FUNCTION = 1;

        /// <summary>
        /// Set only by OKConvertedManagerPassLogIn, which stores the lowercase hex MD5 digest here
        /// rather than the text it was given; read through Password.
        /// </summary>
        private static string m_Password;
        private static string m_UserName;

        /// <summary>
        /// SetLastError is what lets IsWindowsUEFI read, through Marshal.GetLastWin32Error, the
        /// error code this call leaves behind.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode,
           ExactSpelling = true, EntryPoint = "GetFirmwareEnvironmentVariableA", SetLastError = true)]
        public static extern int GetFirmwareType(string lpName, string lpGUID, IntPtr pBuffer, uint size);

        /// <summary>
        /// Opens the writer for one of two files under path: Debug.txt normally, DebugSpecfic.txt
        /// when Specific is true. An existing file is appended to and a missing one is created. The
        /// result lands in the matching static stream fields, which WriteLog closes right after its
        /// single write through CloseLogFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private static void OpenLogFile(string path, bool Specific = false)
        {
            string p = path + @"\Debug.txt";
            string pSpec = path + @"\DebugSpecfic.txt";
            if (Specific == false)
            {
                fileStreamError = !File.Exists(p)
                   ? new FileStream(p, FileMode.Create, FileAccess.Write)
                   : new FileStream(p, FileMode.Append, FileAccess.Write);
                streamWriterError = new StreamWriter(fileStreamError);
            }
            else
            {
                fileStreamErrorSpec = !File.Exists(pSpec)
                   ? new FileStream(pSpec, FileMode.Create, FileAccess.Write)
                   : new FileStream(pSpec, FileMode.Append, FileAccess.Write);
                streamWriterErrorSpec = new StreamWriter(fileStreamErrorSpec);
            }
        }

        /// <summary>
        /// Log folder, empty until the first W2Log call fills it from QuaviNo_init.CurrDir.
        /// </summary>
        public static string _Curdir = "";
        private static FileStream fileStreamError;
        private static FileStream fileStreamErrorSpec;
        private static StreamWriter streamWriterError;
        private static StreamWriter streamWriterErrorSpec;

        /// <summary>
        /// Returns the Name of the last Win32_VideoController instance, or an empty string when
        /// there is none.
        /// </summary>
        public static string getGraphicsCard()
        {
            var displayCard = "";

            using (var searcher = new ManagementObjectSearcher("select * from Win32_VideoController"))
            {
                foreach (ManagementObject obj in searcher.Get())
                {
                    displayCard = obj["Name"].ToString();
                }
            }

            return displayCard;
        }

        /// <summary>
        /// GetInstances is queried twice, once for the count and once to iterate; the Manufacturer
        /// of the last instance wins, and the result is empty when there are none.
        /// </summary>
        public static string getManufacturer()
        {
            var _Manufacturer = "";
            var _Win32_ComputerSystem = new ManagementClass("Win32_ComputerSystem");
            if (_Win32_ComputerSystem.GetInstances().Count != 0)
            {
                foreach (ManagementObject _ManagementObject in _Win32_ComputerSystem.GetInstances())
                {
                    _Manufacturer = _ManagementObject["Manufacturer"].ToString();
                }
            }
            return _Manufacturer;
        }

        /// <summary>
        /// Returns true only when SLIsGenuineLocal returns 0 and reports SL_GEN_STATE_IS_GENUINE. A
        /// nonzero return code is logged and gives false. Any exception is also logged and gives
        /// false, including a failure to load the DLL or its entry point.
        /// </summary>
        public static bool IsGenuineWindows()
        {
            var retb = false;

            var WindowsAppId = new Guid("55c92734-d682-4d71-983e-d6ec3f16059f");
            try
            {
               // The starting value is not the genuine state, so a state the call leaves untouched
               // reads as not genuine.
               var GenuineState=SL_GENUINE_STATE.SL_GEN_STATE_LAST;
                uint result = SLIsGenuineLocal(ref WindowsAppId, ref GenuineState, IntPtr.Zero);

                if (result == 0)
                {
                    if (GenuineState == SL_GENUINE_STATE.SL_GEN_STATE_IS_GENUINE)
                    {
                        retb = true;
                    }
                    else
                    {
                        retb = false;
                    }
                }
                else
                {
                    W2Log("Error getting information " + result.ToString());
                }
            }
            catch (Exception ex)
            {
                W2Log(ex.Message);
            }

            return retb;
        }

        /// <summary>
        /// Binds to the Win32_ComputerSystem instance keyed by this machine's name and returns its
        /// Workgroup property as text.
        /// </summary>
        public static string GetWorkGroup()
        {
          var mo = new ManagementObject($"Win32_ComputerSystem.Name='{Environment.MachineName}'");
            return mo["Workgroup"].ToString();
        }

        /// <summary>
        /// The call's return value is ignored and only the Win32 error it leaves decides the
        /// result: ERROR_INVALID_FUNCTION gives false, and any other value gives true.
        /// </summary>
        public static bool IsWindowsUEFI()
        {
             GetFirmwareType("", "{00000000-0000-0000-0000-000000000000}", IntPtr.Zero, 0);
            if (Marshal.GetLastWin32Error() == ERROR_INVALID_FUNCTION)
            {
                return false;
            }
            
            return true;
        }
      
        /// <summary>
        /// Divides the full-charged capacity by the design capacity, each taken from the last
        /// instance in root\wmi, and scales the result to a whole percentage capped at 100. For
        /// example, 42000 full over 50000 design gives 84, and 52000 over 50000 gives 104, which is
        /// capped to 100. A missing or zero value gives 0, and so does a ManagementException, which
        /// is logged. Other exceptions, such as a failed Convert, propagate.
        /// </summary>
        public static double getBatteryHealthPer()
        {
            double batteryHealthPercentage = 0;

            try
            {
                var fullCapacitySearcher = new ManagementObjectSearcher(@"\\localhost\root\wmi", @"Select FullChargedCapacity From BatteryFullChargedCapacity");
                double fullChargedCapacity = 0;
                foreach (var Obj in fullCapacitySearcher.Get())
                {
                    fullChargedCapacity = Convert.ToDouble(Obj["FullChargedCapacity"].ToString());
                }


                var designCapacitySearcher = new ManagementObjectSearcher(@"\\localhost\root\wmi", @"Select DesignedCapacity From BatteryStaticData");
                double designedCapacity = 0;

                foreach (var Obj in designCapacitySearcher.Get())
                {
                    designedCapacity = Convert.ToDouble(Obj["DesignedCapacity"].ToString());
                }

                if (fullChargedCapacity > 0 && designedCapacity > 0)
                    batteryHealthPercentage = (fullChargedCapacity / designedCapacity) * 100;


            }
            catch (ManagementException e)
            {
                W2Log("Err: " + e.Message.ToString());
            }
            
            // Math.Round rounds halves to even by default, so 84.5 becomes 84 and 85.5 becomes 86.
            batteryHealthPercentage = Math.Round(batteryHealthPercentage);
            if (batteryHealthPercentage > 100)
            {
                batteryHealthPercentage = 100;
            }
            
            return batteryHealthPercentage;
        }

        /// <summary>
        /// Logs each Win32_BIOS property as its own line ending in &lt;br/&gt; and returns the
        /// Manufacturer of the last BIOS instance, or an empty string when there is none.
        /// </summary>
        public static string GetBios()
        {
            var manufacturer="";
            var Searcher = new ManagementObjectSearcher(new System.Management.SelectQuery("Win32_BIOS"));

            foreach (ManagementObject rs in Searcher.Get())
            {
                manufacturer = rs["Manufacturer"].ToString();
                W2Log("Caption : " + rs["Caption"].ToString()+"<br/>");
                W2Log("Description : " + rs["Description"].ToString() + "<br/>");
                W2Log("InstallableLanguages : " + Convert.ToUInt16(rs["InstallableLanguages"]).ToString() + "<br/>");
                W2Log("InstallDate : " + Convert.ToDateTime(rs["InstallDate"]).ToString() + "<br/>");
                W2Log("Manufacturer : " + rs["Manufacturer"].ToString() + "<br/>");
                W2Log("PrimaryBIOS : " + (rs["PrimaryBIOS"]).ToString() + "<br/>");
                W2Log("ReleaseDate : " + rs["ReleaseDate"].ToString() + "<br/>");
                W2Log("SerialNumber : " + rs["SerialNumber"].ToString() + "<br/>");
                W2Log("SMBIOSBIOSVersion : " + rs["SMBIOSBIOSVersion"].ToString() + "<br/>");
                W2Log("SMBIOSMajorVersion : " + rs["SMBIOSMajorVersion"].ToString() + "<br/>");
                W2Log("SMBIOSMinorVersion : " + rs["SMBIOSMinorVersion"].ToString() + "<br/>");
                W2Log("SMBIOSPresent : " + rs["SMBIOSPresent"].ToString() + "<br/>");
                W2Log("SoftwareElementID : " + rs["SoftwareElementID"].ToString() + "<br/>");
                W2Log("SoftwareElementState : " + rs["SoftwareElementState"].ToString() + "<br/>");
                W2Log("Status : " + rs["Status"].ToString() + "<br/>");
                W2Log("TargetOperatingSystem : " + rs["TargetOperatingSystem"].ToString() + "<br/>");
                W2Log("Version: " + rs["Version"].ToString() + "<br/>");
            }
            return manufacturer;
        }

        /// <summary>
        /// getBatteryHealthPer already catches ManagementException and returns 0 on failure, so the
        /// result is normally a number string such as "84" or "0" rather than empty.
        /// </summary>
        public static string getBatteryInfo()
        {
            var staticRemainingCapacity = "";
            try
            {
                staticRemainingCapacity = Math.Round(getBatteryHealthPer()).ToString();
            }
            catch (ManagementException e)
            {
                W2Log("Err: " + e.Message.ToString());
            }

            return staticRemainingCapacity;
        }
        /// <summary>
        /// Decides only by whether Windows reports a system battery: none gives "desktop", and
        /// anything else, including an unknown status, gives "laptop".
        /// </summary>
        public static string checkComputerType()
        {

            var type = "";
            if (SystemInformation.PowerStatus.BatteryChargeStatus == BatteryChargeStatus.NoSystemBattery)
            {
                type = "desktop";
            }
            else
            {
                type = "laptop";
            }

            return type;
        }

        /// <summary>
        /// Starts Control Panel on the firewall page; like the other Open methods, it starts a
        /// process and returns without waiting for it.
        /// </summary>
        public static void OpenFirewallSettings()
        {
            var process = new Process();
            process.StartInfo.FileName = "control.exe";
            process.StartInfo.Arguments = "/name Microsoft.WindowsFirewall";
            process.Start();
        }

        public static void OpenSystemRestore()
        {
            Process.Start(Environment.ExpandEnvironmentVariables(@"%windir%\System32\SystemPropertiesProtection.exe"));
        }

        public static void OpenNetworkWin()
        {
            // The shell resolves the ncpa.cpl file name to its control panel item.
            Process.Start("ncpa.cpl");
        }

        public static void OpenMyPCWindow()
        {
           Process.Start("explorer.exe", "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
        }

        /// <summary>
        /// Builds a JSON array of volumes, each with its name, total size and free size in GiB to
        /// two decimals, plus a media type and an interface type. The media type comes from the
        /// last MSFT_PhysicalDisk and the interface type from the last Win32_DiskDrive, so every
        /// entry carries the same pair. The result is an empty string when no volume qualifies.
        /// </summary>
        public static string GetHDDInfo()
        {
            
            var drivesJson= "";

            decimal capacityVol;
            capacityVol = 0;
            var scope = new ManagementScope(@"\\.\root\microsoft\windows\storage");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                "SELECT * FROM MSFT_PhysicalDisk");
            string mediaType = "";
            string InterfaceType = "";
            scope.Connect();
            searcher.Scope = scope;

            foreach (ManagementObject queryObj in searcher.Get())
            {

                // MediaType codes are mapped as 3 to HDD, 4 to SSD and 5 to SCM; 1 and any other
                // value read as Unspecified.
                switch (Convert.ToInt16(queryObj["MediaType"]))
                {
                    case 1:
                        mediaType = "Unspecified";
                        break;
                    case 3:
                        mediaType = "HDD";
                        break;
                    case 4:
                        mediaType = "SSD";
                        break;
                    case 5:
                        mediaType = "SCM";
                        break;
                    default:
                        mediaType = "Unspecified";
                        break;
                }



            }
            searcher.Dispose();

            var searcherDiskDrive = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_DiskDrive");

            foreach (ManagementObject queryObj in searcherDiskDrive.Get())
            {
                InterfaceType = queryObj["InterfaceType"].ToString();  // SCSI or IDE
            }

            var drives = new List<dynamic>();
            
            var searcherDisk = new ManagementObjectSearcher("Select * from Win32_Volume");

            foreach (ManagementObject volume in searcherDisk.Get())
            {

                // Volumes with no FreeSpace value are skipped entirely, and their capacity is not
                // added to capacityVol.
                if (volume["FreeSpace"] != null)
                {
                  var  volumeName = volume["Name"].ToString();
                  // Converts bytes to GiB by three divisions by 1024 and rounds to two places, so
                  // 500107862016 bytes gives 465.76.
                  var  VolumeCapacity =decimal.Round(decimal.Divide(decimal.Divide(decimal.Divide(decimal.Parse(volume["Capacity"].ToString()), 1024), 1024), 1024), 2);
                    capacityVol = capacityVol + VolumeCapacity;

                    var VolumeFreeSpace=decimal.Round(decimal.Divide(decimal.Divide(decimal.Divide(decimal.Parse(volume["FreeSpace"].ToString()), 1024), 1024), 1024), 2);
                    // Names containing "Volume" are left out of the JSON, although their capacity
                    // has already been added to capacityVol.
                    if (!volumeName.Contains("Volume"))
                    {
                        var drive = new
                        {
                            type = mediaType,
                            interfaceType = InterfaceType,
                            driveLetter = volumeName,
                            driveTotal = VolumeCapacity,
                            driveFree = VolumeFreeSpace
                        };
                        
                        drives.Add(drive);
                    }
                }
            }

            if (drives.Count>0)
            {
                drivesJson = Newtonsoft.Json.JsonConvert.SerializeObject(drives);
            }

        

            return drivesJson;
            
        }

        /// <summary>
        /// Returns the last Win32_BaseBoard as "Product (Manufacturer)", or an empty string when
        /// there is none.
        /// </summary>
        public static string GetMotherboard()
        {
            string product = "";
            var searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BaseBoard");

            foreach (ManagementObject queryObj in searcher.Get())
            {
                product = queryObj["Product"].ToString() + " (" + queryObj["Manufacturer"].ToString() + ")";
            }

            return product;
        }

        /// <summary>
        /// Adds two strings per interface in enumeration order: IPv4 bytes sent, then bytes
        /// received. Both are running totals in whole megabytes, so integer division by 1000000
        /// turns 2500000 bytes into "2".
        /// </summary>
        public static List<string> GetInternetSpeed()
        {
            var Info = new List<string>();

            foreach (var network in NetworkInterface.GetAllNetworkInterfaces())
            {
                Info.Add(((network.GetIPv4Statistics().BytesSent / 1000000)).ToString());
                Info.Add(((network.GetIPv4Statistics().BytesReceived / 1000000)).ToString());
                

            }
            return Info;
        }

        /// <summary>
        /// Each gateway overwrites the previous one, so the result is the last gateway of the last
        /// interface that has any, or an empty string.
        /// </summary>
        public static string GetRouterIP()
        {
            string result = "";
            foreach (NetworkInterface f in NetworkInterface.GetAllNetworkInterfaces())
            {
                GatewayIPAddressInformationCollection addr = f.GetIPProperties().GatewayAddresses;
                if (addr.Count > 0)
                {
                    foreach (GatewayIPAddressInformation a in addr)
                    {
                        result = a.Address.ToString();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the Speed of the last enumerated interface in whole megabits per second, so
        /// 1000000000 bits per second gives "1000"; with no interfaces the result is an empty
        /// string.
        /// </summary>
        public static string GetInterfaceSpeedAndQueue()
        {
            string result = "";

            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties ip = n.GetIPProperties();
                IPv4InterfaceStatistics ipst = n.GetIPv4Statistics();
                result = (n.Speed / 1000000).ToString();
            }

            return result;

        }

        /// <summary>
        /// Generates a new random GUID, so each call returns a different value.
        /// </summary>
        public static string getSerialNumber()
        {

            return Guid.NewGuid().ToString();
        }

        #endregion

        /// <summary>
        /// Lowercase hex MD5 from the last successful OKConvertedManagerPassLogIn call; null before
        /// any such call.
        /// </summary>
        public static string Password
        {
            get { return m_Password;}
        }

        public static string UserName
        {
            get { return m_UserName;}
        }

        /// <summary>
        /// Opens the file, writes one line and closes it on every call, so each line reaches disk
        /// at once. Any exception is swallowed, so logging never throws to the caller.
        /// </summary>
        private static void WriteLog(string path, string strComments, bool Specific = false)
        {
            try
            {
                OpenLogFile(path, Specific);
                if (Specific == false)
                {
                    streamWriterError.WriteLine(strComments);
                }
                else
                {
                    streamWriterErrorSpec.WriteLine(strComments);
                }

                CloseLogFile(Specific);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Closes the writer before its stream; the writer's Close flushes the buffered line first.
        /// </summary>
        private static void CloseLogFile(bool Specific=false)
        {
            if (Specific == false)
            {
                streamWriterError.Close();
                fileStreamError.Close();
            }
            else
            {
                streamWriterErrorSpec.Close();
                fileStreamErrorSpec.Close();
            }
           
        }
        /// <summary>
        /// Prefixes the line as "[dd/MM - HH:mm:ss] :" with no year and hands it to WriteLog;
        /// Specific selects DebugSpecfic.txt instead of Debug.txt.
        /// </summary>
        public static void W2Log(string Line, bool Specific = false)
        {
            // Resolved once and cached for the life of the process.
            if (_Curdir.Equals(""))
            {
                _Curdir=QuaviNo_init.CurrDir();
            }
            var dt = DateTime.Now;
            Line = $"[{dt.ToString("dd/MM")} - {dt.ToString("HH:mm:ss")}] :" + Line;
            WriteLog(QuaviNo_Ass1._Curdir,Line, Specific);
        }

      /// <summary>
      /// Hashes the ASCII bytes of Password with MD5, stores the 32-character lowercase hex digest
      /// in m_Password and in the out value, and returns true. ASCIIEncoding turns each non-ASCII
      /// character into '?' before hashing. A null Password throws inside the try, and the
      /// exception is logged and false returned with the out value left empty.
      /// </summary>
      public static bool OKConvertedManagerPassLogIn(string Password,out string SypherdPass)
      {
            SypherdPass = "";
        HashAlgorithm md5 = new MD5CryptoServiceProvider();   // Instance of class derived from HashAlgorithm
        ASCIIEncoding enc = new ASCIIEncoding();              // Instance of string encoding class
        try
        {
            byte[] buff = enc.GetBytes(Password);                // Encode string into an array of bytes for hashing
            // BitConverter yields pairs like "A1-B2"; dropping the dashes and lowercasing gives
            // "a1b2".
            m_Password = BitConverter.ToString(md5.ComputeHash(buff, 0, buff.Length)).Replace("-", "").ToLower(); // Hash and return encoded MD5 string
                SypherdPass = m_Password;
                return true;
        }
        catch( Exception ex)
        {
                QuaviNo_Ass1.W2Log("Exeption Error Was Thrown converting PassStr To Hash BitConverter Algorithm, Error:\r\n\t===>" + ex.Message);
        }
            return false;
      }
    }
}
