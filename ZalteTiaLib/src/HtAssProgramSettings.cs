using System;
using System.Net.NetworkInformation;
using System.Xml;

namespace ZalteTia
{
        public class CurStationSystemAlternativeInfo
        {
            public string StationInfoFull = "";
            string HtmlNL = "<br />";
            public string xmlCustid = "";
            public string stationName = "";
            public CurStationSystemAlternativeInfo(XmlNode[] ClientXmlNodeArr, string PcName, string TBX_Cid, string TBX_StatName, bool CalledFromRunAtStartUp)
            {

                // The array needs at least two nodes: index 0 is the cust id and index 1 the
                // station name.
                xmlCustid = ClientXmlNodeArr[0].InnerText;
                stationName = ClientXmlNodeArr[1].InnerText;

                // If either value is blank, both are replaced by the text-box values together,
                // even if the other one was valid.
                if (string.IsNullOrWhiteSpace(xmlCustid) || string.IsNullOrWhiteSpace(stationName))
                {
                    xmlCustid = TBX_Cid;
                    stationName = TBX_StatName;

                    //null check, if empty set no data
                    if (string.IsNullOrWhiteSpace(xmlCustid))
                    {
                        xmlCustid = "No CustId";
                    }


                    // The station name messages are added only for the startup call. Otherwise the
                    // text-box name is used as it stands, even if blank.
                    if (CalledFromRunAtStartUp)
                    {
                        if (string.IsNullOrWhiteSpace(stationName))
                        {
                            stationName = " לא התקבל מידע מדובר בכישלון בעת ניסיון רישום לקוח חדש";

                        }
                        else
                        {
                            stationName += HtmlNL + "נתון זה התקבל מתוך תיבת הטקסט בעת תהליך הרישום ותחנה זו לא הצליחה להירשם למערכת";
                        }

                        StationInfoFull = string.Format("{0}CustId:{1} {0} מזהה תחנה:{2}{0} ComputerName:{3}{0}", HtmlNL, xmlCustid, stationName, PcName);
                    }
                }

                // This always runs last and overwrites any earlier format, so StationInfoFull
                // reflects the final cust id and station name on every path.
                StationInfoFull = string.Format("{0}CustId:{1} {0} מזהה תחנה:{2}{0} ComputerName:{3}{0}", HtmlNL, xmlCustid, stationName, PcName);
            }
        }
        public static class AppsConditions
        {
           
            public static bool itsValid_ClientId { get; set; }
            public static bool itsValid_StationName { get; set; }
            public static bool itsRegisteringFirstTimeRun { get; set; }
            public static bool itsFirstTimeRun { get; set; }
            public static bool AssistantServiceIsActive { get; set; }
            public static bool ManagerIsLogedIn = false;
            public static bool TestOfNod32DoneAndLicenseLesThan10 = false;
            public static bool IsConnectedToInternet()
            {
                string ConnTestUrl = "www.google.com";
                Ping pingTest = new Ping();
                try
                {
                    // The ping waits up to 3000 ms. Any non-success status or exception yields
                    // false.
                    PingReply reply = pingTest.Send(ConnTestUrl, 3000);
                    if (reply.Status == IPStatus.Success)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged with the flag true, so they go to the specific log
                    // instead of the general one.
                    QuaviNo_Ass1.W2Log("Exeption Error While Checking Iternet Connectivity, Error Thrown:\r\n\t===> " + ex.Message, true);
                }

                return false;
            }

        }

        public class HtAssProgramSettings
        {
            public string PathToProgDir { get; set; }
            public string selectedLangTabPage { get; set; }
            public System.Windows.Forms.TabControl MainTabControlLang;
            public System.Timers.Timer TimerUp;
            public int Counter5MinutesIntervals = 0;

            public const string FileName_SettingXML = "MainSettings.xml";
            public const string FileName_DebugTxt = "Debug.txt";
            public const string FileName_DebugSpecficTxt = "DebugSpecfic.txt";


            public XmlDocument HtAss_Xml;
            public XmlDocument HtAss_XML_UPDATER;

            public string xmlFilePath;
            public string DebugFilePath;
            public string DebugSpecFilePath;

        }

        public class HtAssXmlSettingNodes
        {
            public XmlNode L1_Settings;
            public XmlNode L1_testRes;
            public XmlNode ProgramShouldRunAtStartup, AllowAutoUpdate, AllowTestAntiV, AllowTestNod32,
                AllowTestFirwWall, AllowTestCritErrors, AllowTestRestorePoint, AllowTestWindowsAutoUpdates,
                TestSystemDrive, AllowTestSystemDiskSpace, TestSystemDiskSpaceLimit,
                AllowTestCpuTempOverLimit,
                TestCpuTempOverLimitLimit, AllowTestHddTempOverLimit, TestHddTempOverLimitLimit,
                ClientID, StationName, LogMeInName, ClientMail, ClientPhone, ClientSkypName,
                softwareVer, updateTime, updateStopper, FirstTimeRun;
            public XmlNode TotalClientsInstalled, InternetInstall;
            public XmlElement Root;

        }

}
