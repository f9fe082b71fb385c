/*
 * Checks whether a code appears in a comma-separated list, returning false early for a zero
 * customer id or an empty code, and logging any exception instead of throwing it.
 */
using System;

namespace ZalteTia
{
    

    public static class QuaviNo_AssDB
    {

        public static bool ResultTestService;

        #region a. 2015-2019

        public static bool CheckSivug(this bool Self, int custid, string sivug, bool W2Log = false)
        {
            // The incoming receiver value is ignored, so the result starts as false.
            Self = false;
            string url_replace_text = "";

            if (((custid == 0) || string.IsNullOrEmpty(sivug)))
            {
                return false;
            }

            try
            {
                char[] charSeparators = new char[] { ',' };
                // Comparison is exact and case-sensitive, and the loop stops at the first match.
                foreach (var perm in url_replace_text.Split(charSeparators))
                {
                    if ((perm == sivug))
                    {
                        Self = true;
                        
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception6 Was Thrown : \r\n" + ex.Message);

                // The second log message is written only when the caller asks for it.
                if (W2Log)
                {
                    QuaviNo_Ass1.W2Log("אירעה שגיאה, בבדיקת הרשאות");
                }
            }

            return Self;
        }
        #endregion
    }

}
