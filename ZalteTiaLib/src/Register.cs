using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace ZalteTia
{
    /// <summary>
    /// Registers this station: the user-entered fields of the register record go into user_info
    /// (database.db) and sr.json in the program folder. The service starts ZalteTia.exe only when
    /// install.json and sr.json exist.
    /// </summary>
    public class Register : Form
    {
        public TextBox customer_name = new TextBox(), custid = new TextBox(), station_name = new TextBox(),
            user_station = new TextBox(), user_login = new TextBox(), user_pass = new TextBox(),
            update_time = new TextBox { Text = "11:30" };
        private Button button1 = new Button();

        public Register()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (!SaveRegistration())
            {
                MessageBox.Show("יש למלא מספר לקוח ושם תחנה");
                return;
            }
            Close();
        }

        /// <summary>
        /// Refuses (false, nothing saved) when custid or the station name is empty.
        /// </summary>
        public bool SaveRegistration()
        {
            if (string.IsNullOrWhiteSpace(custid.Text) || string.IsNullOrWhiteSpace(station_name.Text))
            {
                return false;
            }
            var reg = new register
            {
                customer_name = customer_name.Text, custid = custid.Text, station_name = station_name.Text,
                user_station = user_station.Text, user_login = user_login.Text, user_pass = user_pass.Text,
                update_time = update_time.Text, update_date = DateTime.Now.ToString("MM/dd/yyyy"),
                install_userid = Environment.UserName, myip = new SysInfo().GetLanIPAddress(),
                SerialNumber = QuaviNo_Ass1.getSerialNumber()
            };
            var sqlite_conn = localDB.CreateConnection();
            localDB.CreateTableUser_Info(sqlite_conn);
            localDB.InsertDataUser_Info(sqlite_conn, reg);
            sqlite_conn.Close();
            File.WriteAllText(QuaviNo_init.CurrDir() + "\\sr.json", JsonConvert.SerializeObject(reg));
            return true;
        }

        private void InitializeComponent()
        {
            var rows = new (string, TextBox)[] { ("שם לקוח", customer_name), ("מספר לקוח", custid), ("שם תחנה", station_name),
                ("מזהה AnyDesk", user_station), ("שם משתמש", user_login), ("סיסמה", user_pass), ("שעת עדכון", update_time) };
            this.SuspendLayout();
            for (int i = 0; i < rows.Length; i++)
            {
                this.Controls.Add(new Label { Text = rows[i].Item1, Location = new Point(12, 15 + i * 30), AutoSize = true });
                rows[i].Item2.Location = new Point(130, 12 + i * 30);
                rows[i].Item2.Size = new Size(220, 20);
                this.Controls.Add(rows[i].Item2);
            }
            this.user_pass.UseSystemPasswordChar = true;
            this.button1.Text = "הרשמה";
            this.button1.Location = new Point(130, 225);
            this.button1.Size = new Size(100, 25);
            this.button1.Click += new EventHandler(this.button1_Click);
            this.Controls.Add(this.button1);
            this.ClientSize = new Size(370, 265);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuavoTra - רישום תחנה";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
