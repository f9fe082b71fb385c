using System.Management;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;

namespace ZalteTia
{
    /// <summary>
    /// Disk health categories. Unknown is the default value 0.
    /// </summary>
    public enum eDiskCondition
    {
        Unknown,
        Bad,
        Good,
        Caution
    }
    /// <summary>
    /// The explicit values fix the numeric codes if the enum is stored or cast.
    /// </summary>
    public enum eDiskMeasureType
    {
        Megabyte = 0,
        Gigabyte = 1
    }
    public enum eSsd
    {
        Unknown,
        SSD,
        NOTSSD
    }

}
