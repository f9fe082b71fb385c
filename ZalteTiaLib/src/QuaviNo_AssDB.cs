/*
 * Typed database lookups written as extension methods on int, long, string, bool and double, all
 * routed through the one static HSsGet object built with
 * QuaviNo_init.CurrentZeroedAppClientCustID. Each GetDbVal passes a field, a table and either a
 * where-field with a value or a whole where text to the matching RobServiceObj call, and returns
 * the result. On any exception it logs and returns the receiver unchanged, so the value it is
 * called on serves as the default. SetDbValOK reports whether one statement ran without throwing,
 * and CheckSivug builds a membership test on the string lookup.
 */
using System;
using System.Windows;

namespace ZalteTia
{
    public static class QuaviNo_AssDB
    {
        /// <summary>
        /// Declared before HSsGet so that its false initializer runs first; otherwise it would
        /// overwrite the value the constructor sets through out.
        /// </summary>
        public static bool ResultTestService = false;
        /// <summary>
        /// Built during static initialization, at the latest on first use of this class, with
        /// whatever CurrentZeroedAppClientCustID holds at that moment. The id must therefore be set
        /// first, and later changes to it don't reach this instance.
        /// </summary>
        public static IxtevoSqlServiceGetData HSsGet = new IxtevoSqlServiceGetData( out ResultTestService, QuaviNo_init.CurrentZeroedAppClientCustID);

        /// <summary>
        /// For example, 0.GetDbVal("f", "t", "id", 7) returns the service value, or 0 when the call
        /// throws, in which case the field, table, where-field and value are logged too.
        /// </summary>
        public static int GetDbVal(this int Self, string fldToGet, string tblName, string WhereFldName, int Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsIntViaInt(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception1 Was Therown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val.ToString());
            }

            return Self;
        }
        public static int GetDbVal(this int Self, string fldToGet, string tblName, string WhereFldName, string Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsIntViaString(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val);
            }

            return Self;
        }   
        /// <summary>
        /// GalvitraWHERE is passed as a whole condition text to AsIntLederman instead of a field
        /// and value pair.
        /// </summary>
        public static int GetDbVal(this int Self, string fldToGet, string tblName, string GalvitraWHERE, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsIntLederman(fldToGet, tblName, GalvitraWHERE);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + GalvitraWHERE + ",");
            }

            return Self;
        }

        /// <summary>
        /// On failure this overload logs only the exception message, not the arguments.
        /// </summary>
        public static long GetDbVal(this long Self, string fldToGet, string tblName, string WhereFldName, int Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsLongViaInt(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception1 Was Therown : \r\n" + ex.Message);
            }

            return Self;
        }
        public static long GetDbVal(this long Self, string fldToGet, string tblName, string WhereFldName, string Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsLongViaString(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val);
            }

            return Self;
        }
        public static long GetDbVal(this long Self, string fldToGet, string tblName, string WhereFldName, long Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsLongViaLong(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val.ToString());
            }

            return Self;
        }
        public static long GetDbVal(this long Self, string fldToGet, string tblName, string GalvitraWHERE, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsLongLederman(fldToGet, tblName, GalvitraWHERE);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + GalvitraWHERE + ",");
            }

            return Self;
        }

        /// <summary>
        /// Failure returns the receiver, so "".GetDbVal(...) yields an empty string and a null
        /// receiver yields null.
        /// </summary>
        public static string GetDbVal(this string Self, string fldToGet, string tblName, string WhereFldName, int Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsStringViaInt(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception3 Was Thrown : \r\n" + ex.Message);
            }
            return Self;
        }
        public static string GetDbVal(this string Self, string fldToGet, string tblName, string WhereFldName, string Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsStringViaString(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val);
            }
            return Self;
        }
        public static string GetDbVal(this string Self, string fldToGet, string tblName, string GalvitraWHERE, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsStringLederman(fldToGet, tblName, GalvitraWHERE);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self + "," + fldToGet + "," + tblName + "," + GalvitraWHERE + ",");
            }
            return Self;
        }

        /// <summary>
        /// Failure returns the receiver, so false.GetDbVal(...) treats errors as false and
        /// true.GetDbVal(...) treats them as true.
        /// </summary>
        public static bool GetDbVal(this bool Self, string fldToGet, string tblName, string WhereFldName, int Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsBoolViaInt(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception2 Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString() + "," + fldToGet + "," + tblName + "," + WhereFldName + "," + Val.ToString());
            }

            return Self;
        }
        public static bool GetDbVal(this bool Self, string fldToGet, string tblName, string WhereFldName, string Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsBoolViaString(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception4 Was Thrown : \r\n" + ex.Message);
            }
            return Self;
        }

        /// <summary>
        /// The double overloads log only the exception message on failure.
        /// </summary>
        public static double GetDbVal(this double Self, string fldToGet, string tblName, string WhereFldName, int Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsDoubleViaInt(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception5 Was Thrown : \r\n" + ex.Message);
            }
            return Self;
        }
        public static double GetDbVal(this double Self, string fldToGet, string tblName, string WhereFldName, string Val, bool ShowMbx = false)
        {
            try
            {
                Self = HSsGet.RobServiceObj.AsDoubleViaString(fldToGet, tblName, WhereFldName, Val);
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception6 Was Thrown : \r\n" + ex.Message);
            }

            return Self;
        }

        /// <summary>
        /// Self appears only in the failure log; the result is true exactly when SET_ExecEntyOnRCL
        /// returns without throwing.
        /// </summary>
        public static bool SetDbValOK(this bool Self, string sqlInsert)
        {
            var retOK = false;
            try
            {
                HSsGet.RobServiceObj.SET_ExecEntyOnRCL(sqlInsert);
                retOK = true;
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServSet Exception1 On Insert Was Thrown : \r\n" + ex.Message);
                QuaviNo_Ass1.W2Log("Self \r\n" + Self.ToString()+","+sqlInsert);
            }
            return retOK;
        }

        /// <summary>
        /// Reads the comma-separated sivug text of the tblCustomers row for custid and returns true
        /// when any item equals sivug exactly. Stored "3,7,12" with sivug "7" gives true, while
        /// "1", " 7" or "07" give false because nothing is trimmed. A custid of 0 or an empty sivug
        /// returns false without a query, and the receiver's value is ignored.
        /// </summary>
        public static bool CheckSivug(this bool Self,int custid,string sivug,bool W2Log=false)
        {
            Self = false;
            var Sivugim = "";
            if (custid==0 || string.IsNullOrEmpty(sivug))
            {
               return false;
            }

            try
            {
                // GetDbVal returns the empty receiver on a failed lookup, and "" splits into a
                // single empty item that matches no non-empty sivug; a null result would throw at
                // Split and land in the catch, also giving false.
                Sivugim = Sivugim.GetDbVal("sivug", "tblCustomers", "custid", custid, false);
               var Asivugim = Sivugim.Split(',');
                foreach (var Sivug in Asivugim)
                {
                    if (Sivug==sivug)
                    {
                        Self = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                QuaviNo_Ass1.W2Log("ServGet Exception6 Was Thrown : \r\n" + ex.Message);
                // The W2Log flag only adds a second, fixed log line after the exception message.
                if (W2Log) QuaviNo_Ass1.W2Log("אירעה שגיאה, בבדיקת הרשאות");
            }
            return Self;
        }

    }
}
