/*
 * Groups fixed string keys and two enumerations as nested members of the QuavotraMain form, so
 * other parts of the partial class can refer to them by name. Three nested classes hold field-name
 * strings plus one table-name string each, and a fourth holds short language codes. The enums set
 * no explicit values, so their members number from zero in declaration order.
 */
namespace ZalteTia
{
    using Microsoft.CSharp.RuntimeBinder;
    using Microsoft.VisualBasic.CompilerServices;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Diagnostics.Tracing;
    using System.Dynamic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class QuavotraMain : Form
    {
        /// <summary>
        /// Each field constant's value spells its identifier exactly, case included, so an edit to
        /// one should be matched in the other.
        /// </summary>
        public static class AssClietnsDbFlds
        {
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
            /// <summary>
            /// The leading underscore sets the table-name entry apart from the field entries, and
            /// its value differs from its identifier.
            /// </summary>
            public const string _AssClientsTblName = "AssistantClients";
        }

        public static class AssDbFlds
        {
            /// <summary>
            /// The value is identical to custID in AssClietnsDbFlds, while stationName here is
            /// lower-case unlike StationName there.
            /// </summary>
            public const string custID = "custID";
            public const string LogMeIn = "LogMeIn";
            public const string stationName = "stationName";
            public const string problemDesc = "problemDesc";
            public const string ProblemCreateDate = "ProblemCreateDate";
            public const string problemCode = "problemCode";
            public const string IsActive = "IsActive";
            public const string IsAssNew = "IsAssNew";
            public const string probAsiNew = "probAsiNew";
            public const string _AssTblName = "tblProblems";
        }

        public static class AssRemotCommandsDbFlds
        {
            public const string RecordId = "RecordId";
            public const string CommandName = "CommandName";
            public const string CommandDescription = "CommandDescription";
            public const string _AssRemotCommandsTblName = "AssistantRemoteControlCommands";
        }

        public static class Langs
        {
            public const string Hebrew = "Heb";
            public const string English = "Eng";
            public const string French = "Fr";
            public const string Russian = "Rus";
            public const string Arabic = "Arb";
        }

        /// <summary>
        /// With implicit numbering, UpdatClientSofware is 0 and SendEmailDebugSpecFile is 3, so
        /// reordering or inserting members changes any stored integer form.
        /// </summary>
        public enum RemoteActionCommand
        {
            UpdatClientSofware,
            SendImidiateReport,
            SendEmailDebugFile,
            SendEmailDebugSpecFile
        }

        public enum ReportOnlineType
        {
            StartUp,
            TestReport,
            Timer,
            Btn
        }
    }
}
