/*
 * Holds a single string value exposed as the auto-property Column1.
 */
namespace ZalteTia
{
    public class TableItem
    {
        public string Column1 { get; set; }
    }
}
