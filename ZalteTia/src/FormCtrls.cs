using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalteTia
{
    /// <summary>
    /// The form's settings check boxes and client-id text boxes, as initialiseTestsCBX and
    /// CheckVallAllTbx find them on the language tabs.
    /// </summary>
    public static class FormCtrls
    {
        public static List<CheckBox> AllProgShldRunStartUp_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAlwProgAutoUp_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestAntiV_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestNod32_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestFireWall_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestCritErrors_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestSysRestore_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestSysAutoUpdates_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestAvailableOsHdSpace_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestCpuTemp_CBX = new List<CheckBox>();
        public static List<CheckBox> AllAllowTestHddTemp_CBX = new List<CheckBox>();
        public static List<TextBox> AllClientId_TBX = new List<TextBox>();
    }
}
