using System;
using System.Diagnostics;

namespace ZalteTia
{
    public static class QuaviNo_init
    {
        /// <summary>
        /// ClientCustID used by the entire app
        /// </summary>
        public static string CurrentZeroedAppClientCustID = "";

        public static class SpecialFileNames
        {
            public const string InterentFailedLog = "internetConnFailed.txt";
        }
        /// <summary>
        /// Returns the executable's folder without a trailing backslash, except at a drive root.
        /// For example, C:\A\B\app.exe gives "C:\A\B", and C:\app.exe gives "C:\".
        /// </summary>
        public static string CurrDir()
        {
            string path = "";

            // The program's folder (under Mono, Modules[0] is the mono binary), split on both
            // separators; the appended '/' stands in for the file name the loop drops.
            string[] bits = (AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "/").Split('\\', '/');
            var bitLen = bits.Length;
            for (int i = 0; i < bitLen - 1; i++)
            {
                if (i == 0)
                {
                    path = bits[i] + "\\";  // drive Name (dSrv0, sysDrv, etc)
                }
                else if (i < bits.Length - 2)
                {
                    path = path + bits[i] + "\\";
                }
                else
                {
                    path += bits[i];
                }
            }

            return path;
        }



        /// <summary>
        /// Returns True is ClientCustID exists OR if SentClientCustId is NOT null or Empty
        /// and initializes QuaviNo_Init's CurrentZeroedAppClientCustID if SentClientCustId is not null or empty
        /// </summary>
        /// <param name="SentClientCustId"></param>
        /// <returns></returns>
        public static bool CanInitialiseQuaviNoDbFuncsViaClientCustID(string SentClientCustId)
        {
            // Blank or whitespace IDs never overwrite an ID that is already set, so an earlier
            // value stays in effect.
            if (!string.IsNullOrWhiteSpace(SentClientCustId))
            {
                QuaviNo_init.CurrentZeroedAppClientCustID = SentClientCustId;
            }

            return !string.IsNullOrWhiteSpace(QuaviNo_init.CurrentZeroedAppClientCustID);
        }
    }
}
