/*
 * Reads single values from, and writes rows to, a SQL Server database reached through a fixed
 * connection string. GetTableData builds a SELECT from the caller's field, table and condition,
 * then a private helper opens a fresh connection, runs ExecuteScalar and converts the first column
 * of the first row to int or double. SetTableData runs a raw non-query statement or bulk-copies a
 * DataTable into a named table, logging each step through QuaviNo_Ass1.W2Log. Most failures come
 * back as a plain Exception whose message starts with "No Can Do: ".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;

// מוחזר מידע באמצעות שדה טקסט============== string FieldToSearch
namespace ZalteTia
{
	#region IxtevoSQLRemote
	// מוחזר מידע באמצעות שדה טקסט============== string FieldToSearch
	public class IxtevoSQLRemote
	{

		/// <summary>
		/// Implements IGetTableData. The char overload of AsInt is not in the interface, so only
		/// callers holding this class type can reach it.
		/// </summary>
		public class GetTableData: IGetTableData
		{
			#region Global

			/// <summary>
			/// Identical to the string in SetTableData; a change to the server must be made in
			/// both.
			/// </summary>
			private string SQLConnectionRemoteIxtevo = "Data Source=203.0.113.10;Initial Catalog=ixtevo;Persist Security Info=True;User ID=<DB_USER>;Password=<DB_PASSWORD>";
			#endregion 


			#region   SQL rataining ints
			//============  SQL rataining ints ========================

			private int ExecSQLint(string TblintSQL, string WhereValue = null)
			{
				// No matching row makes ExecuteScalar return null, and Convert.ToInt32(null) gives
				// 0. A NULL column value is DBNull, which throws InvalidCastException and is
				// wrapped below.
				int ret = 0;
				try
				{
					using (SqlConnection SQLcon = new SqlConnection(SQLConnectionRemoteIxtevo))
					{
						using (SqlCommand SQLcmd = new SqlCommand(TblintSQL, SQLcon))
						{
							// Only the string-value overload passes WhereValue. The name must
							// match the "@WhereValue" placeholder in its SQL text, and
							// AddWithValue binds it as a string.
							if (WhereValue != null) SQLcmd.Parameters.AddWithValue("@WhereValue", WhereValue);
							SQLcon.Open();
							ret = Convert.ToInt32(SQLcmd.ExecuteScalar());
						}
					}

				}
				catch (Exception e)
				{
					// Only the original message survives; the caught exception is not attached as
					// InnerException.
					throw new Exception("No Can Do: " + e.Message);
				}

				return ret;
			}

			//SELECT* FROM TheTableToSearch WHERE WhereFldName = WhereFldValue
			public int AsInt(string FieldToSearch,string tblName, string WhereFldName, string WhereFLdValue)
			{
				// Example: ("custId","tblCustomers","Name","fe") gives "SELECT custId FROM
				// tblCustomers WHERE Name =@WhereValue" with @WhereValue = "fe". A null value
				// becomes "" so the placeholder is still bound.
				string TblintSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + WhereFldName + " =@WhereValue";
				return ExecSQLint(TblintSQL, WhereFLdValue ?? "");
			}
			//למקרה של דרוש האופרטור LIKE
			public int AsInt(string FieldToSearch, string tblName, string LedermanWhereStr)
			{
				// The condition goes in verbatim after WHERE, e.g. "Name Like '%fe%'", so the
				// caller supplies its own quoting.
				string TblintSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + LedermanWhereStr;
				return ExecSQLint(TblintSQL);
			}
			public int AsInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue)
			{
				// The int is written as a literal: 42 gives "... WHERE custId =42", and no
				// parameter is bound.
				string TblintSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + WhereFldName + " =" + WhereFLdValue.ToString();
				return ExecSQLint(TblintSQL);
			}
			public int AsInt(string FieldToSearch,string tblName, string LedermanWhereStr, char FieldChar)
			{
				// No " WHERE " is added here, so LedermanWhereStr must bring its own leading space
				// and keyword. FieldChar is never read and only selects this overload.
				string TblintSQL = "SELECT "+ FieldToSearch +" FROM " + tblName + LedermanWhereStr;
				return ExecSQLint( TblintSQL);
			}

			#endregion


			#region SQL rataining DOUBLE
			//============  SQL rataining DOUBLE ========================


			private double ExecSQLDouble(string TbldoubleSQL, string WhereValue = null)
			{
				// Same rules as ExecSQLint: no row yields 0.0, while a NULL column throws and is
				// wrapped.
				double ret = 0.0;
				try
				{
					using (SqlConnection SQLcon = new SqlConnection(SQLConnectionRemoteIxtevo))
					{
						using (SqlCommand SQLcmd = new SqlCommand(TbldoubleSQL, SQLcon))
						{
							if (WhereValue != null) SQLcmd.Parameters.AddWithValue("@WhereValue", WhereValue);
							SQLcon.Open();
							ret = Convert.ToDouble(SQLcmd.ExecuteScalar());
						}
					}

				}
				catch (Exception e)
				{
					throw new Exception("No Can Do: " + e.Message);
				}

				return ret;
			}
			//SELECT* FROM TheTableToSearch WHERE WhereFldName = WhereFldValue
			public double AsDouble(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue)
			{
				// Mirrors the string-value AsInt and binds the value to @WhereValue, with null
				// turned into "".
				string tblRealSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + WhereFldName + " =@WhereValue";
				return ExecSQLDouble(tblRealSQL, WhereFLdValue ?? "");
			}
			//למקרה של דרוש האופרטור LIKE
			public double AsDouble(string FieldToSearch, string tblName, string LedermanWhereStr)
			{
				// The raw condition text follows WHERE unchanged, as in the matching AsInt.
				string tblRealSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + LedermanWhereStr;
				return ExecSQLDouble(tblRealSQL);
			}
			public double AsDouble(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue)
			{
				// The int is appended as a literal, as in the matching AsInt.
				string tblRealSQL = "SELECT " + FieldToSearch + " FROM " + tblName + " WHERE " + WhereFldName + " =" + WhereFLdValue.ToString();
				return ExecSQLDouble(tblRealSQL);
			}


			#endregion


		}
		/// <summary>
		/// Implements ISetTableData with its own copy of the connection string.
		/// </summary>
		public class SetTableData : ISetTableData
	{
			#region Global

			private string SQLConnectionRemoteIxtevo = "Data Source=203.0.113.10;Initial Catalog=ixtevo;Persist Security Info=True;User ID=<DB_USER>;Password=<DB_PASSWORD>";
	#endregion

	#region SQL set and update tables
	/// <summary>
	/// Runs SQLSTR with ExecuteNonQuery and returns "" on success. Only SqlException is logged and
	/// wrapped; any other exception passes out unchanged. The finally block closes and logs whether
	/// the command succeeded or not.
	/// </summary>
	public string ExecEntyOnRCL(string SQLSTR)
	{
		QuaviNo_Ass1.W2Log("Entered ExecEntyOnRCL()");
		using (SqlConnection con = new SqlConnection(SQLConnectionRemoteIxtevo))
		{
			SqlCommand cmd = new SqlCommand(SQLSTR, con);
			try
			{
				QuaviNo_Ass1.W2Log("Openning Connection");
				con.Open();
				cmd.ExecuteNonQuery();
				QuaviNo_Ass1.W2Log("Sql Cmd Was Executed");
			}
			catch (SqlException e)
			{
				QuaviNo_Ass1.W2Log("ERROR : Sql Cmd Was Executed, Exception thrown:\r\n" + e.Message);
				throw new Exception("No Can Do: " + e.Message);
			}
			finally
			{
					con.Close();
					QuaviNo_Ass1.W2Log("closing Connection");
			}
		}
		return "";

	}


	/// <summary>
	/// Counts the destination rows, bulk-copies the DataTable, counts again and returns a text
	/// report. The difference covers every row added between the two counts. Exceptions from Open
	/// or the counts are not wrapped or logged.
	/// </summary>
	public string UpdateDBWithNewDtUsingSQLBulkCopy(DataTable TheLocalDtToPush, string TheOnlineSQLTableName)
	{
		using (SqlConnection AConnection = new SqlConnection(SQLConnectionRemoteIxtevo))
		{
			AConnection.Open();
			// This command is reused after the copy for the final count on the same open
			// connection.
			SqlCommand cmdCount = new SqlCommand(
				"select count(*) from " + TheOnlineSQLTableName + ";", AConnection);
			long countStart = Convert.ToInt32(
				cmdCount.ExecuteScalar());

			string lineEnd = "\r\n";
			string retSTR = string.Format("Starting row count = {0}", countStart) + lineEnd;
			retSTR += "==================================================" + lineEnd;


			using (SqlBulkCopy bulkCopy = new SqlBulkCopy(
				AConnection))
			{
				bulkCopy.DestinationTableName = TheOnlineSQLTableName;


				try
				{
					// Columns are mapped by position, i to i. The DataTable's column order must
					// therefore match the destination table's, and column names are ignored.
					for (var i = 0; i < TheLocalDtToPush.Columns.Count; i++)
					{
						bulkCopy.ColumnMappings.Add(i, i);
					}

					bulkCopy.WriteToServer(TheLocalDtToPush);
				}
				catch (Exception e)
				{
					// Only bulk-copy errors are logged here before being rethrown with the "No Can
					// Do: " prefix.
					QuaviNo_Ass1.W2Log("ERROR : Bulk copy to " + TheOnlineSQLTableName + " failed, Exception thrown:\r\n" + e.Message);
					throw new Exception("No Can Do: " + e.Message);
				}
			}

			// Perform a final count on the destination
			// table to see how many rows were added.
			long countEnd = Convert.ToInt32(
				cmdCount.ExecuteScalar());
			retSTR += string.Format("Ending row count = {0}", countEnd) + lineEnd;
			retSTR += "==================================================" + lineEnd;
			// Example: a start count of 100 and an end count of 130 give "30 rows were added.".
			retSTR += string.Format("{0} rows were added.", countEnd - countStart) + lineEnd;
			// This closing line is fixed text, whichever table was named.
			retSTR += "New Customers Was updated successfully" + lineEnd + "END OF PROCESS !";
			return retSTR;
		}
	}

	#endregion

}
    #endregion
    #region Interfaces
    /// <summary>
    /// The contract GetTableData fulfils: three AsInt and three AsDouble overloads, without the
    /// char overload.
    /// </summary>
    public interface IGetTableData
    {
        ///////     int ================== סוגי מידע אפשריים
        int AsInt(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);
        /// <summary>
        /// Takes raw WHERE text, for conditions such as LIKE.
        /// </summary>
        int AsInt(string FieldToSearch, string tblName, string LedermanWhereStr);
        int AsInt(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);

        double AsDouble(string FieldToSearch, string tblName, string WhereFldName, string WhereFLdValue);
        double AsDouble(string FieldToSearch, string tblName, string LedermanWhereStr);
        double AsDouble(string FieldToSearch, string tblName, string WhereFldName, int WhereFLdValue);
    }
    /// <summary>
    /// The write contract: a raw statement runner and a DataTable bulk copy.
    /// </summary>
    public interface ISetTableData
    {
        string ExecEntyOnRCL(string SQLSTR);
        string UpdateDBWithNewDtUsingSQLBulkCopy(DataTable TheLocalDtToPush, string TheOnlineSQLTableName);
    }
    #endregion
}
}
