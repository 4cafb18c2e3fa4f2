/*
 * Main MDI window: the Data menu opens each tool form as a child window, except the processing
 * form, which is shown modally from one reused instance. On Load it fills the static settings
 * object that other forms read, such as the processing form, so those forms need the main window
 * to have loaded first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace BridaTra
{
    public class frmMain : Form
    {

        /// <summary>
        /// Created on first use and kept; a form closed after ShowDialog is not disposed, so
        /// reopening shows the same instance with its previous path and document type.
        /// </summary>
        public static frmProcess processForm;
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem datenToolStripMenuItem;
        private ToolStripMenuItem startvorgangToolStripMenuItem;
        private ToolStripMenuItem dataModificationToolStripMenuItem;
        private ToolStripMenuItem avisOcrToolStripMenuItem;
        private ToolStripMenuItem reportToolStripMenuItem;
        private ToolStripMenuItem rechnungsstellungToolStripMenuItem;
        private ToolStripMenuItem iblReportToolStripMenuItem;
        private ToolStripMenuItem buchhaltungToolStripMenuItem;
        private ToolStripMenuItem varianceToolStripMenuItem;
        /// <summary>
        /// Null until LoadSettings runs in the Load handler.
        /// </summary>
        public static Settings settings;


        public frmMain()
        {
            InitializeComponent();
        }



        private void startvorgangToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (processForm == null)
                processForm = new frmProcess();
            processForm.ShowDialog();


        }

        private void avisOcrToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new OCRFormAvisNew());
        }

        private void reportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new frmReport());
        }

        private void rechnungsstellungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new frmReportRechnungsstellung());
        }

        private void iblReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new frmIBLReport());
        }

        private void buchhaltungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new frmBuchhaltung());
        }

        private void varianceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new frmReportVariance());
        }

        /// <summary>
        /// Each menu click passes a new instance, so one tool can be open in several child windows
        /// at once; setting MdiParent needs IsMdiContainer, set in InitializeComponent.
        /// </summary>
        private void ShowChild(Form form)
        {
            form.MdiParent = this;
            form.Show();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            LoadSettings();

        }

        private void LoadSettings()
        {
            // Each call replaces the whole object. int.Parse throws on a missing or non-numeric
            // digit count, and a missing CostCenters entry makes Split fail on null, so a bad
            // config stops Load.
            settings = new Settings();
            settings.DBPath = ConfigurationManager.AppSettings["DBPath"];
            settings.numDigitsInvoice = int.Parse(ConfigurationManager.AppSettings["invoicenumdigits"]);
            settings.numDigitsOrder = int.Parse(ConfigurationManager.AppSettings["ordernumdigits"]);
            settings.numDigitsSAP = int.Parse(ConfigurationManager.AppSettings["sapnumdigits"]);
            settings.numDigitsCostCenter = int.Parse(ConfigurationManager.AppSettings["costcenternumdigits"]);
            string str = ConfigurationManager.AppSettings["CostCenters"];
            // Entries are kept as written: "100, 200" gives "100" and " 200" with its space, and
            // an empty entry between commas stays as an empty string.
            string[] strArray = str.Split(",".ToCharArray());
            settings.CostCenters = new System.Collections.ArrayList();
            foreach (string st in strArray)
            {
                settings.CostCenters.Add(st);
            }
            settings.tempPath = ConfigurationManager.AppSettings["tempPath"];
            settings.numDigitsAvis = int.Parse(ConfigurationManager.AppSettings["avisnumdigits"]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Every tool is an item of the single Data menu; the form opens maximized as an MDI
        /// container.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.datenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startvorgangToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataModificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.avisOcrToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rechnungsstellungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iblReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buchhaltungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.varianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1111, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.datenToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1111, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // datenToolStripMenuItem
            // 
            this.datenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startvorgangToolStripMenuItem,
            this.avisOcrToolStripMenuItem,
            this.reportToolStripMenuItem,
            this.rechnungsstellungToolStripMenuItem,
            this.iblReportToolStripMenuItem,
            this.buchhaltungToolStripMenuItem,
            this.varianceToolStripMenuItem,
            this.dataModificationToolStripMenuItem});
            this.datenToolStripMenuItem.Name = "datenToolStripMenuItem";
            this.datenToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.datenToolStripMenuItem.Text = "Data";
            // 
            // startvorgangToolStripMenuItem
            // 
            this.startvorgangToolStripMenuItem.Name = "startvorgangToolStripMenuItem";
            this.startvorgangToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.startvorgangToolStripMenuItem.Text = "Start Process";
            this.startvorgangToolStripMenuItem.Click += new System.EventHandler(this.startvorgangToolStripMenuItem_Click);
            // 
            // avisOcrToolStripMenuItem
            // 
            this.avisOcrToolStripMenuItem.Name = "avisOcrToolStripMenuItem";
            this.avisOcrToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.avisOcrToolStripMenuItem.Text = "Avis OCR";
            this.avisOcrToolStripMenuItem.Click += new System.EventHandler(this.avisOcrToolStripMenuItem_Click);
            // 
            // reportToolStripMenuItem
            // 
            this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            this.reportToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.reportToolStripMenuItem.Text = "Report";
            this.reportToolStripMenuItem.Click += new System.EventHandler(this.reportToolStripMenuItem_Click);
            // 
            // rechnungsstellungToolStripMenuItem
            // 
            this.rechnungsstellungToolStripMenuItem.Name = "rechnungsstellungToolStripMenuItem";
            this.rechnungsstellungToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.rechnungsstellungToolStripMenuItem.Text = "Rechnungsstellung";
            this.rechnungsstellungToolStripMenuItem.Click += new System.EventHandler(this.rechnungsstellungToolStripMenuItem_Click);
            // 
            // iblReportToolStripMenuItem
            // 
            this.iblReportToolStripMenuItem.Name = "iblReportToolStripMenuItem";
            this.iblReportToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.iblReportToolStripMenuItem.Text = "IBL Report";
            this.iblReportToolStripMenuItem.Click += new System.EventHandler(this.iblReportToolStripMenuItem_Click);
            // 
            // buchhaltungToolStripMenuItem
            // 
            this.buchhaltungToolStripMenuItem.Name = "buchhaltungToolStripMenuItem";
            this.buchhaltungToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.buchhaltungToolStripMenuItem.Text = "Buchhaltung";
            this.buchhaltungToolStripMenuItem.Click += new System.EventHandler(this.buchhaltungToolStripMenuItem_Click);
            // 
            // varianceToolStripMenuItem
            // 
            this.varianceToolStripMenuItem.Name = "varianceToolStripMenuItem";
            this.varianceToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.varianceToolStripMenuItem.Text = "Variance";
            this.varianceToolStripMenuItem.Click += new System.EventHandler(this.varianceToolStripMenuItem_Click);
            // 
            // dataModificationToolStripMenuItem
            // 
            this.dataModificationToolStripMenuItem.Name = "dataModificationToolStripMenuItem";
            this.dataModificationToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.dataModificationToolStripMenuItem.Text = "Data Modification";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1111, 701);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Solmeno ";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
