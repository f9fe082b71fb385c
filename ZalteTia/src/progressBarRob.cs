using System.Drawing;
using System.Windows.Forms;

namespace ZalteTia
{
    /// <summary>
    /// Makes one drive's free-space bar (GetPC_HddInfo): named after the drive, at the given
    /// location and colour, added to parent when there is one.
    /// </summary>
    public class progressBarRob
    {
        public ProgressBar progresbarRobLocal;

        public progressBarRob(string name, long value, Control parent, Point location, Color colour)
        {
            progresbarRobLocal = new ProgressBar
            {
                Name = name,
                Value = (int)value,
                Location = location,
                ForeColor = colour
            };
            if (parent != null)
            {
                parent.Controls.Add(progresbarRobLocal);
            }
        }
    }
}
