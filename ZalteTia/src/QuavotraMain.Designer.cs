using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalteTia
{
    public partial class QuavotraMain
    {
        private ContextMenuStrip ContextMenuStrip1;
        private TabControl tabControlLang;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.QUAVOTRA = new NotifyIcon(this.components);
            this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
            this.menuStrip1 = new MenuStrip();
            this.menuToolStripMenuItem = new ToolStripMenuItem();
            this.onlineOpenToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.pbcpu = new ProgressBar();
            this.lblcpuper = new Label();
            this.panel2 = new Panel();
            this.label4 = new Label();
            this.photcpu = new ProgressBar();
            this.lblhotcpu = new Label();
            this.panel3 = new Panel();
            this.label2 = new Label();
            this.pbmemory = new ProgressBar();
            this.lblmemoryper = new Label();
            this.panel4 = new Panel();
            this.label14 = new Label();
            this.pbbattery = new ProgressBar();
            this.lblbattery = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.pictureBox1 = new PictureBox();
            this.label8 = new Label();
            this.lblezipccount = new Label();
            this.label6 = new Label();
            this.lblcustomercunt = new Label();
            this.label3 = new Label();
            this.label5 = new Label();
            this.button2 = new Button();
            this.button1 = new Button();
            this.tabControlLang = new TabControl();
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            // 
            // QUAVOTRA
            // 
            this.QUAVOTRA.ContextMenuStrip = this.ContextMenuStrip1;
            this.QUAVOTRA.Icon = Icon.FromHandle(new Bitmap(16, 16).GetHicon());
            this.QUAVOTRA.Text = "QUAVOTRA";
            this.QUAVOTRA.Click += new EventHandler(this.QUAVOTRA_Click);
            this.QUAVOTRA.MouseUp += new MouseEventHandler(this.QUAVOTRA_MouseUp);
            this.QUAVOTRA.MouseDoubleClick += new MouseEventHandler(this.QUAVOTRA_MouseDoubleClick);
            // 
            // menuStrip1
            // 
            this.menuToolStripMenuItem.Text = "תפריט";
            this.menuToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.onlineOpenToolStripMenuItem, this.closeToolStripMenuItem });
            this.onlineOpenToolStripMenuItem.Text = "פתח";
            this.onlineOpenToolStripMenuItem.Click += new EventHandler(this.onlineOpenToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Text = "סגור";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            this.menuStrip1.Items.Add(this.menuToolStripMenuItem);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // gauges: caption, bar, percent in one panel each
            // 
            this.label1.Text = "מעבד";
            this.label1.Click += new EventHandler(this.label1_Click);
            this.label4.Text = "חום מעבד";
            this.label4.Click += new EventHandler(this.label4_Click);
            this.label2.Text = "זיכרון";
            this.label14.Text = "סוללה";
            foreach (var (panel, caption, bar, percent) in new[] {
                (this.panel1, this.label1, this.pbcpu, this.lblcpuper),
                (this.panel2, this.label4, this.photcpu, this.lblhotcpu),
                (this.panel3, this.label2, this.pbmemory, this.lblmemoryper),
                (this.panel4, this.label14, this.pbbattery, this.lblbattery) })
            {
                caption.Location = new Point(5, 5);
                caption.AutoSize = true;
                bar.Location = new Point(5, 25);
                bar.Size = new Size(150, 18);
                percent.Location = new Point(160, 25);
                percent.AutoSize = true;
                percent.Text = "0%";
                panel.Dock = DockStyle.Fill;
                panel.Controls.Add(caption);
                panel.Controls.Add(bar);
                panel.Controls.Add(percent);
            }
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.RowCount = 1;
            for (int i = 0; i < 4; i++)
            {
                this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            }
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 3, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Size = new Size(800, 60);
            // 
            // tableLayoutPanel2: counters, portal picture, links and buttons
            // 
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.Image = this.QUAVOTRA.Icon.ToBitmap();
            this.pictureBox1.Cursor = Cursors.Hand;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            this.label8.Text = "תחנות QUAVOTRA:";
            this.lblezipccount.Text = "0";
            this.label6.Text = "לקוחות:";
            this.lblcustomercunt.Text = "0";
            this.label3.Text = "תמיכה";
            this.label3.Click += new EventHandler(this.label3_Click_1);
            this.label5.Text = "QUAVOTRA";
            this.label5.Click += new EventHandler(this.label5_Click);
            this.button2.Text = "מנהל המשימות";
            this.button2.AutoSize = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button1.Text = "הסתר";
            this.button1.Click += new EventHandler(this.button1_Click);
            Control[] row = { this.pictureBox1, this.label8, this.lblezipccount, this.label6, this.lblcustomercunt, this.label3, this.label5, this.button2, this.button1 };
            this.tableLayoutPanel2.ColumnCount = row.Length;
            this.tableLayoutPanel2.RowCount = 1;
            for (int i = 0; i < row.Length; i++)
            {
                if (row[i] is Label)
                {
                    ((Label)row[i]).AutoSize = true;
                    row[i].Anchor = AnchorStyles.Left | AnchorStyles.Right;
                }
                this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                this.tableLayoutPanel2.Controls.Add(row[i], i, 0);
            }
            this.tableLayoutPanel2.Dock = DockStyle.Top;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Size = new Size(800, 40);
            this.tableLayoutPanel2.Paint += new PaintEventHandler(this.tableLayoutPanel2_Paint);
            // 
            // tabControlLang: the language tabs, in CheckSelectedLanguage's order
            // 
            this.tabControlLang.TabPages.Add("Heb", "עברית");
            this.tabControlLang.TabPages.Add("Eng", "English");
            this.tabControlLang.TabPages.Add("Fr", "Français");
            this.tabControlLang.TabPages.Add("Rus", "Русский");
            this.tabControlLang.TabPages.Add("Arb", "العربية");
            this.tabControlLang.Dock = DockStyle.Bottom;
            this.tabControlLang.Name = "tabControlLang";
            this.tabControlLang.Size = new Size(800, 26);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.PreviewKeyDown += new PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
            // 
            // QuavotraMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tabControlLang);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Icon = this.QUAVOTRA.Icon;
            this.KeyPreview = true;
            this.Name = "QuavotraMain";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Quavotra";
            this.Load += new EventHandler(this.Form1_Load);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.FormClosing += new FormClosingEventHandler(this.MyForm_FormClosing);
            this.Paint += new PaintEventHandler(this.Form1_Paint);
            this.Activated += new EventHandler(this.Form1_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
