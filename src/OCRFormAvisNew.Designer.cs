namespace BridaTra
{
    partial class OCRFormAvisNew
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCRFormAvisNew));
            Cyotek.GhostScript.PdfConversion.Pdf2ImageSettings pdfImageBox_Settings = new Cyotek.GhostScript.PdfConversion.Pdf2ImageSettings();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.prgBarOcr = new System.Windows.Forms.ProgressBar();
            this.lblPrgStatus = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstDocFiles = new System.Windows.Forms.ListBox();
            this.grpDoc = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGesamtSumme = new System.Windows.Forms.TextBox();
            this.lblErrMsg = new System.Windows.Forms.TextBox();
            this.cmdDeleteAvis = new System.Windows.Forms.Button();
            this.dgAvis = new System.Windows.Forms.DataGridView();
            this.label7 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblDocStatus = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRefNummer = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pdfImageBox = new Cyotek.Windows.Forms.PdfImageBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.showImageRegionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.showSourceImageRegionToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.actualSizeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sizeToFitToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomInToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.zoomOutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.firstPageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.previousPageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.nextPageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.lastPageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.pageToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.pageCountToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.grpDoc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAvis)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // prgBarOcr
            // 
            resources.ApplyResources(this.prgBarOcr, "prgBarOcr");
            this.prgBarOcr.Name = "prgBarOcr";
            this.prgBarOcr.Step = 1;
            this.prgBarOcr.Click += new System.EventHandler(this.prgBarOcr_Click);
            // 
            // lblPrgStatus
            // 
            resources.ApplyResources(this.lblPrgStatus, "lblPrgStatus");
            this.lblPrgStatus.Name = "lblPrgStatus";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lstDocFiles
            // 
            this.lstDocFiles.FormattingEnabled = true;
            resources.ApplyResources(this.lstDocFiles, "lstDocFiles");
            this.lstDocFiles.Name = "lstDocFiles";
            this.lstDocFiles.SelectedIndexChanged += new System.EventHandler(this.lstDocFiles_SelectedIndexChanged);
            // 
            // grpDoc
            // 
            this.grpDoc.Controls.Add(this.label2);
            this.grpDoc.Controls.Add(this.txtGesamtSumme);
            this.grpDoc.Controls.Add(this.lblErrMsg);
            this.grpDoc.Controls.Add(this.cmdDeleteAvis);
            this.grpDoc.Controls.Add(this.dgAvis);
            this.grpDoc.Controls.Add(this.label7);
            this.grpDoc.Controls.Add(this.btnUpdate);
            this.grpDoc.Controls.Add(this.lblDocStatus);
            this.grpDoc.Controls.Add(this.label1);
            this.grpDoc.Controls.Add(this.lblPrgStatus);
            this.grpDoc.Controls.Add(this.lstDocFiles);
            this.grpDoc.Controls.Add(this.prgBarOcr);
            this.grpDoc.Controls.Add(this.txtRefNummer);
            this.grpDoc.Controls.Add(this.btnStop);
            this.grpDoc.Controls.Add(this.btnStart);
            resources.ApplyResources(this.grpDoc, "grpDoc");
            this.grpDoc.Name = "grpDoc";
            this.grpDoc.TabStop = false;
            this.grpDoc.Enter += new System.EventHandler(this.grpDoc_Enter);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtGesamtSumme
            // 
            resources.ApplyResources(this.txtGesamtSumme, "txtGesamtSumme");
            this.txtGesamtSumme.Name = "txtGesamtSumme";
            // 
            // lblErrMsg
            // 
            this.lblErrMsg.BackColor = System.Drawing.Color.Red;
            this.lblErrMsg.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblErrMsg, "lblErrMsg");
            this.lblErrMsg.Name = "lblErrMsg";
            this.lblErrMsg.ReadOnly = true;
            // 
            // cmdDeleteAvis
            // 
            resources.ApplyResources(this.cmdDeleteAvis, "cmdDeleteAvis");
            this.cmdDeleteAvis.Name = "cmdDeleteAvis";
            this.cmdDeleteAvis.UseVisualStyleBackColor = true;
            this.cmdDeleteAvis.Click += new System.EventHandler(this.cmdDeleteAvis_Click);
            // 
            // dgAvis
            // 
            this.dgAvis.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            this.dgAvis.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgAvis, "dgAvis");
            this.dgAvis.Name = "dgAvis";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblDocStatus
            // 
            resources.ApplyResources(this.lblDocStatus, "lblDocStatus");
            this.lblDocStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblDocStatus.Name = "lblDocStatus";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtRefNummer
            // 
            resources.ApplyResources(this.txtRefNummer, "txtRefNummer");
            this.txtRefNummer.Name = "txtRefNummer";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pdfImageBox);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
            // 
            // pdfImageBox
            // 
            this.pdfImageBox.AllowClickZoom = false;
            this.pdfImageBox.AutoPan = false;
            resources.ApplyResources(this.pdfImageBox, "pdfImageBox");
            this.pdfImageBox.Name = "pdfImageBox";
            this.pdfImageBox.PdfFileName = null;
            this.pdfImageBox.PdfPassword = null;
            pdfImageBox_Settings.Dpi = 300;
            this.pdfImageBox.Settings = pdfImageBox_Settings;
            this.pdfImageBox.SizeToFit = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolStrip);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showImageRegionToolStripButton,
            this.showSourceImageRegionToolStripButton,
            this.toolStripSeparator1,
            this.actualSizeToolStripButton,
            this.sizeToFitToolStripButton,
            this.toolStripSeparator2,
            this.zoomInToolStripButton,
            this.zoomOutToolStripButton,
            this.toolStripSeparator4,
            this.firstPageToolStripButton,
            this.previousPageToolStripButton,
            this.nextPageToolStripButton,
            this.lastPageToolStripButton,
            this.toolStripSeparator5,
            this.toolStripLabel1,
            this.pageToolStripTextBox,
            this.pageCountToolStripLabel});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // showImageRegionToolStripButton
            // 
            this.showImageRegionToolStripButton.CheckOnClick = true;
            this.showImageRegionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showImageRegionToolStripButton.Image = global::BridaTra.Properties.Resources.zone;
            resources.ApplyResources(this.showImageRegionToolStripButton, "showImageRegionToolStripButton");
            this.showImageRegionToolStripButton.Name = "showImageRegionToolStripButton";
            this.showImageRegionToolStripButton.Click += new System.EventHandler(this.showImageRegionToolStripButton_Click);
            // 
            // showSourceImageRegionToolStripButton
            // 
            this.showSourceImageRegionToolStripButton.CheckOnClick = true;
            this.showSourceImageRegionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showSourceImageRegionToolStripButton.Image = global::BridaTra.Properties.Resources.zone;
            resources.ApplyResources(this.showSourceImageRegionToolStripButton, "showSourceImageRegionToolStripButton");
            this.showSourceImageRegionToolStripButton.Name = "showSourceImageRegionToolStripButton";
            this.showSourceImageRegionToolStripButton.Click += new System.EventHandler(this.showSourceImageRegionToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // actualSizeToolStripButton
            // 
            this.actualSizeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.actualSizeToolStripButton.Image = global::BridaTra.Properties.Resources.image_resize_actual;
            resources.ApplyResources(this.actualSizeToolStripButton, "actualSizeToolStripButton");
            this.actualSizeToolStripButton.Name = "actualSizeToolStripButton";
            this.actualSizeToolStripButton.Click += new System.EventHandler(this.actualSizeToolStripButton_Click);
            // 
            // sizeToFitToolStripButton
            // 
            this.sizeToFitToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sizeToFitToolStripButton.Image = global::BridaTra.Properties.Resources.magnifier_zoom_fit;
            resources.ApplyResources(this.sizeToFitToolStripButton, "sizeToFitToolStripButton");
            this.sizeToFitToolStripButton.Name = "sizeToFitToolStripButton";
            this.sizeToFitToolStripButton.Click += new System.EventHandler(this.sizeToFitToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // zoomInToolStripButton
            // 
            this.zoomInToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInToolStripButton.Image = global::BridaTra.Properties.Resources.magnifier_zoom_in;
            resources.ApplyResources(this.zoomInToolStripButton, "zoomInToolStripButton");
            this.zoomInToolStripButton.Name = "zoomInToolStripButton";
            this.zoomInToolStripButton.Click += new System.EventHandler(this.zoomInToolStripButton_Click);
            // 
            // zoomOutToolStripButton
            // 
            this.zoomOutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutToolStripButton.Image = global::BridaTra.Properties.Resources.magnifier_zoom_out;
            resources.ApplyResources(this.zoomOutToolStripButton, "zoomOutToolStripButton");
            this.zoomOutToolStripButton.Name = "zoomOutToolStripButton";
            this.zoomOutToolStripButton.Click += new System.EventHandler(this.zoomOutToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // firstPageToolStripButton
            // 
            this.firstPageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.firstPageToolStripButton.Image = global::BridaTra.Properties.Resources.control_double_180;
            resources.ApplyResources(this.firstPageToolStripButton, "firstPageToolStripButton");
            this.firstPageToolStripButton.Name = "firstPageToolStripButton";
            this.firstPageToolStripButton.Click += new System.EventHandler(this.firstPageToolStripButton_Click);
            // 
            // previousPageToolStripButton
            // 
            this.previousPageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.previousPageToolStripButton.Image = global::BridaTra.Properties.Resources.control_180;
            resources.ApplyResources(this.previousPageToolStripButton, "previousPageToolStripButton");
            this.previousPageToolStripButton.Name = "previousPageToolStripButton";
            this.previousPageToolStripButton.Click += new System.EventHandler(this.previousPageToolStripButton_Click);
            // 
            // nextPageToolStripButton
            // 
            this.nextPageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.nextPageToolStripButton.Image = global::BridaTra.Properties.Resources.control;
            resources.ApplyResources(this.nextPageToolStripButton, "nextPageToolStripButton");
            this.nextPageToolStripButton.Name = "nextPageToolStripButton";
            this.nextPageToolStripButton.Click += new System.EventHandler(this.nextPageToolStripButton_Click);
            // 
            // lastPageToolStripButton
            // 
            this.lastPageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lastPageToolStripButton.Image = global::BridaTra.Properties.Resources.control_double;
            resources.ApplyResources(this.lastPageToolStripButton, "lastPageToolStripButton");
            this.lastPageToolStripButton.Name = "lastPageToolStripButton";
            this.lastPageToolStripButton.Click += new System.EventHandler(this.lastPageToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // pageToolStripTextBox
            // 
            resources.ApplyResources(this.pageToolStripTextBox, "pageToolStripTextBox");
            this.pageToolStripTextBox.Name = "pageToolStripTextBox";
            this.pageToolStripTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pageToolStripTextBox_KeyPress);
            // 
            // pageCountToolStripLabel
            // 
            this.pageCountToolStripLabel.Name = "pageCountToolStripLabel";
            resources.ApplyResources(this.pageCountToolStripLabel, "pageCountToolStripLabel");
            // 
            // OCRFormAvis
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpDoc);
            this.Controls.Add(this.lblStatus);
            this.Name = "OCRFormAvis";
            this.Load += new System.EventHandler(this.OCRForm_Load);
            this.grpDoc.ResumeLayout(false);
            this.grpDoc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAvis)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ProgressBar prgBarOcr;
        private System.Windows.Forms.Label lblPrgStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ListBox lstDocFiles;
        private System.Windows.Forms.GroupBox grpDoc;
        private System.Windows.Forms.Label lblDocStatus;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label label7;        
        private System.Windows.Forms.DataGridView dgAvis;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton showImageRegionToolStripButton;
        private System.Windows.Forms.ToolStripButton showSourceImageRegionToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton actualSizeToolStripButton;
        private System.Windows.Forms.ToolStripButton sizeToFitToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton zoomInToolStripButton;
        private System.Windows.Forms.ToolStripButton zoomOutToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton firstPageToolStripButton;
        private System.Windows.Forms.ToolStripButton previousPageToolStripButton;
        private System.Windows.Forms.ToolStripButton nextPageToolStripButton;
        private System.Windows.Forms.ToolStripButton lastPageToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox pageToolStripTextBox;
        private System.Windows.Forms.ToolStripLabel pageCountToolStripLabel;
        private Cyotek.Windows.Forms.PdfImageBox pdfImageBox;
        private System.Windows.Forms.Button cmdDeleteAvis;
        private System.Windows.Forms.TextBox lblErrMsg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGesamtSumme;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRefNummer;
    }
}
