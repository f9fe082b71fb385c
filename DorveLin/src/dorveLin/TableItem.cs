/*
 * A holder for a single string cell, with a public getter and setter so it can be filled by a
 * serializer or bound to a view.
 */
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

using static ZalteTia.SysInfo;

using ZalteTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using static dorveLin.Service1;
using static dorveLin.TestsFuctions;


namespace dorveLin
{
    public class TableItem
    {
        public string Column1 { get; set; }
    }
}
