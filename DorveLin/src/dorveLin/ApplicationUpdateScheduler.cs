using ZalteTia;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;

namespace dorveLin
{
    public class ApplicationUpdateScheduler
    {
        Timer t;
        Timer immediateTimer;
        public void Start()
        {
            t = new Timer(OnTimedEvent, null, 1000*60*60, 1000 * 60 * 60); //Once every 60 minutes
            immediateTimer = new Timer(ImmediateUpdate, null, 1000 * 60 * 5, Timeout.Infinite); // Wait 5 minutes before immediate update
        }
        

        public void ImmediateUpdate(Object state = null)
        {
            if (immediateTimer != null)
            {
                immediateTimer.Dispose();
                immediateTimer = null;
            }
            UpdateNow();
        }

        public void UpdateNow()
        {
            //Immediate update = no checks of working hours
            QuaviNo_Ass1.W2Log("ApplicationUpdateScheduler: ImmediateUpdate Going to update application...");
            ApplicationUpdateManager.UpdateApplication().Wait();
        }
        

        private void OnTimedEvent(Object state)
        {
            bool autoUpdates = Settings_m.AutoUpdate;
            string start_checking = "11";

            string amPm = "AM";

            DateTime StartDate = Convert.ToDateTime(start_checking + " " + amPm);
            string start = StartDate.ToString("HH");

            DateTime now = DateTime.Now;
            string currentAmPm = now.ToString("tt", CultureInfo.InvariantCulture);

            now = DateTime.Now;
            string currentHour = now.Hour.ToString();
            bool isWorkingTime = false;

            int startHour = Int32.Parse(start_checking);

            if (amPm == "PM")
                startHour = startHour + 12;
            isWorkingTime = Int32.Parse(currentHour) >= startHour;

            if (autoUpdates == false)
            {
                QuaviNo_Ass1.W2Log("ApplicationUpdateScheduler: OnTimedEvent Application will not be updated because the key allowAutoUpdate is not set...");
                return;
            }

            if (isWorkingTime == false)
            {
                QuaviNo_Ass1.W2Log("ApplicationUpdateScheduler: OnTimedEvent Application should not be updated now...");
                return;
            }

            QuaviNo_Ass1.W2Log("ApplicationUpdateScheduler: OnTimedEvent Going to update application...");
            ApplicationUpdateManager.UpdateApplication().Wait();
        }
    }

    /// <summary>
    /// The service's settings, read from MainSettings.xml in the program's folder.
    /// </summary>
    public static class Settings_m
    {
        /// <summary>
        /// MainSettings.xml's AllowAutoUpdate: "0" is off; any other value, an empty node or none is on.
        /// </summary>
        public static bool AutoUpdate
        {
            get
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Path.Combine(QuaviNo_init.CurrDir(), HtAssProgramSettings.FileName_SettingXML));
                    XmlNode node = doc.GetElementsByTagName("AllowAutoUpdate")[0];
                    return node == null || node.InnerText != "0";
                }
                catch (Exception ex)
                {
                    QuaviNo_Ass1.W2Log("Settings_m: AutoUpdate " + ex.Message);
                    return true;
                }
            }
        }
    }
}
