/*
 * Small enums for disk type, disk health and size unit; in both status enums Unknown is the zero
 * default.
 */
namespace ZalteTia
{
    public enum eSsd
    {
        Unknown,
        SSD,
        NOTSSD
    }

    public enum eDiskCondition
    {
        Unknown,
        Bad,
        Good,
        Caution
    }

    public enum eDiskMeasureType
    {
        Megabyte,
        Gigabyte
    }

}
