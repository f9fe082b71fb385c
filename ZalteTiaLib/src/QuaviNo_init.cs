using System;

namespace ZalteTia
{
    public static class QuaviNo_init
    {
        public static string CurrentZeroedAppClientCustID = "";
        public static string CurrDir()
        {
            var retStr = "";
            string[] t = (AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "/").Split('\\', '/');

            for (int i = t.Length, j = 0; j < i - 1; j++)
            {
                if (j==0)
                {
                    retStr = t[j] + @"\";
                }
                else if (j < t.Length - 2)
                {
                    retStr += t[j] + @"\";
                }
                else
                {
                    retStr += t[j];
                }
            }
            return retStr;
        }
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
