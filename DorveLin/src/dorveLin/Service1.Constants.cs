/*
 * Groups string constants and enums used by the service class. They cover table and column names
 * for assistant clients, problems and remote commands, short language codes, and the kinds of
 * online report and remote action. Each column constant's value equals its own name, so code can
 * build queries or read rows by these names without repeating literals.
 */
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace dorveLin
{
    using Newtonsoft.Json.Linq;

    using static dorveLin.TestsFuctions;

    using static ZalteTia.SysInfo;

    using System.Drawing.Printing;

    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// The underscored constant is the table name; the others are its column names.
        /// </summary>
        public static class AssClietnsDbFlds
        {
            public const string _AssClientsTblName = "AssistantClients";
            public const string RecordId = "RecordId";
            public const string custID = "custID";
            public const string StationName = "StationName";
            public const string InstallDate = "InstallDate";
            public const string CurrentRemoteCommand = "CurrentRemoteCommand";
            public const string LastDateOfSuccessRemoteCommand = "LastDateOfSuccessRemoteCommand";
            public const string LastDateOfExecution = "LastDateOfExecution";
            public const string LastDateOfTestReport = "LastDateOfTestReport";
            public const string BlackListedEventIds = "BlackListedEventIds";
            public const string Remarks = "Remarks";
            public const string LogMeInAccountName = "LogMeInAccountName";
            public const string softwareVer = "softwareVer";
        }

        /// <summary>
        /// Same pattern for tblProblems; casing differs from similar fields elsewhere, e.g.
        /// stationName here and StationName in the clients table, so use the constant from the
        /// matching class.
        /// </summary>
        public static class AssDbFlds
        {
            public const string _AssTblName = "tblProblems";

            public const string custID = "custID";
            public const string LogMeIn = "LogMeIn";
            public const string stationName = "stationName";
            public const string problemDesc = "problemDesc";
            public const string ProblemCreateDate = "ProblemCreateDate";
            public const string problemCode = "problemCode";
            public const string IsActive = "IsActive";
            public const string IsAssNew = "IsAssNew";
            public const string probAsiNew = "probAsiNew";
        }

        public static class AssRemotCommandsDbFlds
        {
            public const string _AssRemotCommandsTblName = "AssistantRemoteControlCommands";
            public const string RecordId = "RecordId";
            public const string CommandName = "CommandName";
            public const string CommandDescription = "CommandDescription";
        }

        /// <summary>
        /// Short custom language tags such as Heb and Eng, not culture names.
        /// </summary>
        public static class Langs
        {
            public const string Hebrew = "Heb";
            public const string English = "Eng";
            public const string French = "Fr";
            public const string Russian = "Rus";
            public const string Arabic = "Arb";
        }

        /// <summary>
        /// Enum members are numbered from zero in declaration order, so reordering them changes any
        /// stored or compared integer value.
        /// </summary>
        public enum ReportOnlineType
        {
            StartUp,
            TestReport,
        }

        /// <summary>
        /// The same numbering applies here: UpdatClientSofware is 0 and SendEmailDebugSpecFile is
        /// 3.
        /// </summary>
        public enum RemoteActionCommand
        {
            UpdatClientSofware,
            SendImidiateReport,
            SendEmailDebugFile,
            SendEmailDebugSpecFile,
        }
    }
}
