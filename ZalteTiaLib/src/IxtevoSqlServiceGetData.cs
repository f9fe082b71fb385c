/*
 * Opens a WCF client channel over HTTPS basic binding to a fixed service address and exposes it as
 * RobServiceObj. The constructor probes the service with a count query and reports success through
 * the out flag. On any setup or probe failure, the error text is rewritten with local hints as
 * HTML, a critical-failure mail is sent through mail.SendCriticalFailureEmail and the outcome is
 * logged; the constructor itself does not throw. The nested contract mirrors the direct SQL reader
 * with string, int, long, double and bool lookups plus one raw statement operation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;

namespace ZalteTia
{
	#region IxtevoSqlServiceGetData

	public class IxtevoSqlServiceGetData
	{

		#region globals

		/// <summary>
		/// Stays null if the exception happens before CreateChannel. Calls made through it after a
		/// failed probe still go to that channel.
		/// </summary>
		public IGetTableDataThroughService RobServiceObj;

		ChannelFactory<IGetTableDataThroughService> channelFactory;
		EndpointAddress endpoint;
		#endregion

		public IxtevoSqlServiceGetData(out bool testedServiceOk,string ClientIdentity = "")
		{
			// Holds whether the failure mail went out; its only use is the log line.
			bool emailSent = false;


			// Set before the try so every failure path leaves it false.
			testedServiceOk = false;
			string theWCF_WebService_URL = "https://crm.service.example:9001/RobService"; //Robservice   basicHttpBinding

			try
			{
				endpoint = new EndpointAddress(theWCF_WebService_URL);
				// Transport security means the endpoint address must use https.
				BasicHttpBinding basicbinding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);

				channelFactory = new ChannelFactory<IGetTableDataThroughService>(basicbinding);

					// CreateChannel does not contact the server; the first operation call below
					// does, so connection errors surface there.
					RobServiceObj = channelFactory.CreateChannel(endpoint);

				// Counts customers whose Name contains "fe". A reachable service with no such rows
				// also reports false.
				testedServiceOk = (RobServiceObj.AsIntLederman("Count(custId)", "tblCustomers", "Name Like '%fe%'") > 0);
			}
			catch (Exception ex)
			{
				// The replacements match exact fragments of the framework's English message. Other
				// messages pass through unchanged and go straight into the mail body.
				string errorText = ex.Message.Replace("There was no endpoint listening at", "לא היתה תשובה מ שירות בכתובת<br/>: ").Replace("that could accept the message", "").Replace("This is often caused by an incorrect address or SOAP action. See InnerException, if present, for more details.", "<br />שגיאה זו אפשרית, כאשר<br />1)נמחק קובץ השירות או ששונה שמו או מיקומו<br />2)  תהליך האמור לרוץ ברקע בשם:  AssistantServiceHost.exe אינו רץ בין תהליכים המצויים במנהל המשימות בשרת חן טלS-2  <br />דרכי פעולה : נא לוודא את מיקום כתובת המצויינת מעלה והימצאותו של השירות ב'סטארט רן' והמצוין ברג'יסטרי ואו בתהליכי השרת למצוא את שם תהליך AssistantServiceHost.exe");
				// ClientIdentity defaults to "", in which case the mail names no client.
				emailSent = mail.SendCriticalFailureEmail(mail.CriticalFailureType.ServiceOffLine, ClientIdentity, errorText);
				QuaviNo_Ass1.W2Log("CRITICAL Excption ERROR, while Connencting to service:\r\n\t=====> " + errorText + "\r\nEmail Message Sent=" + emailSent.ToString(), true);
			}


		}
		/// <summary>
		/// Looks up the email column for a custId through the service. Any failure, including a
		/// null RobServiceObj, is swallowed and gives "".
		/// </summary>
		string GatEmailViaIntCustId(int CustId)
		{
			string ret = "";
			try
			{
				ret = RobServiceObj.AsStringViaInt("email", "tblCustomers", "custId", CustId);
			}
			catch (Exception)
			{

			}
			return ret;
		}
		/// <summary>
		/// Each operation has its own name because WCF operations in one contract cannot share a
		/// name. The suffix states how the value is matched: ViaString, ViaInt and ViaLong match a
		/// typed value, while Lederman takes raw WHERE text.
		/// </summary>
		[ServiceContract]
		public interface IGetTableDataThroughService
		{
			#region string

			/// <summary>
			/// Returns a string field where WhereFldName equals the given string value.
			/// </summary>
			[OperationContract]
			string AsStringViaString(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);

			//למקרה של דרוש האופרטור LIKE
			[OperationContract]
			string AsStringLederman(string FieldToSearch, string tblName, string LedermanWhereStr);

			/// <summary>
			/// The int overload used by GatEmailViaIntCustId.
			/// </summary>
			[OperationContract]
			string AsStringViaInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);
			#endregion

			#region int

			/// <summary>
			/// The int counterpart of AsStringViaString.
			/// </summary>
			[OperationContract]
			int AsIntViaString(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);

			//למקרה של דרוש האופרטור LIKE
			[OperationContract]
			int AsIntLederman(string FieldToSearch, string tblName, string LedermanWhereStr);

			/// <summary>
			/// Int field matched on an int value.
			/// </summary>
			[OperationContract]
			int AsIntViaInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);



			// לונג
			[OperationContract]
			long AsLongViaString(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);

			//למקרה של דרוש האופרטור LIKE
			[OperationContract]
			long AsLongLederman(string FieldToSearch, string tblName, string LedermanWhereStr);

			/// <summary>
			/// Long field matched on an int value.
			/// </summary>
			[OperationContract]
			long AsLongViaInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);

			/// <summary>
			/// The only lookup that takes a long match value.
			/// </summary>
			[OperationContract]
			long AsLongViaLong(string FieldToSearch, string tblName, string WhereFldName, long WhereFLdValue);
			// END LONG

			#endregion



			#region double

			[OperationContract]
			double AsDoubleViaString(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);

			//למקרה של דרוש האופרטור LIKE
			[OperationContract]
			double AsDoubleLederman(string FieldToSearch, string tblName, string LedermanWhereStr);

			/// <summary>
			/// Double field matched on an int value.
			/// </summary>
			[OperationContract]
			double AsDoubleViaInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);
			#endregion

			#region BOOL
			/// <summary>
			/// Bool field matched on a string value.
			/// </summary>
			[OperationContract]
			bool AsBoolViaString(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);

			//למקרה של דרוש האופרטור LIKE
			[OperationContract]
			bool AsBoolLederman(string FieldToSearch, string tblName, string LedermanWhereStr);

			/// <summary>
			/// Bool field matched on an int value.
			/// </summary>
			[OperationContract]
			bool AsBoolViaInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);
			#endregion


			#region SQL SET -SET
			/// <summary>
			/// Runs a raw statement on the service side, the remote counterpart of ExecEntyOnRCL.
			/// </summary>
			[OperationContract]
			string SET_ExecEntyOnRCL(string SQLSTR);
			#endregion

		}
	}
	#endregion
}
