/*
 * Holds the client customer id that QuaviNo_AssDB is built with and computes the folder that
 * logging and LoadAsStringFromFile use.
 */
using System;

namespace ZalteTia
{
    public static class QuaviNo_init
    {
        public static string CurrentZeroedAppClientCustID = "";
        /// <summary>
        /// Rebuilds the base directory with backslashes and no trailing separator. "C:\App\bin\"
        /// splits into "C:", "App", "bin" and "", giving "C:\App\bin". The loop bound skips the
        /// empty last part.
        /// </summary>
        public static string CurrDir()
        {
            var retStr = "";
            string[] pathParts = (AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "/").Split('\\', '/');

            for (int i = pathParts.Length, j = 0; j < i - 1; j++)
            {
                if (j==0)
                {
                    retStr = pathParts[j] + @"\";
                }
                else if (j < pathParts.Length - 2)
                {
                    retStr += pathParts[j] + @"\";
                }
                else
                {
                    retStr += pathParts[j];
                }
            }
            return retStr;
        }
        /// <summary>
        /// Stores the id only if it has visible characters, so a blank argument keeps any earlier
        /// id; the return value tells whether an id is now set.
        /// </summary>
        public static bool CanInitialiseQuaviNoDbFuncsViaClientCustID(string SentClientCustId)
        {
            if (!string.IsNullOrWhiteSpace(SentClientCustId))
            {
                CurrentZeroedAppClientCustID = SentClientCustId;
            }
            return !string.IsNullOrWhiteSpace(CurrentZeroedAppClientCustID);
        }
        public static class SpecialFileNames
        {
            public const string InterentFailedLog = "internetConnFailed.txt";
        }
    }
}
