namespace BridaTra
{
    partial class frmReportVariance
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportVariance));
            this.dgVariance = new System.Windows.Forms.DataGridView();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdGenerate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgVariance)).BeginInit();
            this.SuspendLayout();
            // 
            // dgVariance
            // 
            this.dgVariance.AllowUserToAddRows = false;
            this.dgVariance.AllowUserToDeleteRows = false;
            this.dgVariance.AllowUserToOrderColumns = true;
            this.dgVariance.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgVariance.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgVariance, "dgVariance");
            this.dgVariance.Name = "dgVariance";
            this.dgVariance.ReadOnly = true;
            this.dgVariance.RowTemplate.Height = 24;
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdGenerate
            // 
            resources.ApplyResources(this.cmdGenerate, "cmdGenerate");
            this.cmdGenerate.Name = "cmdGenerate";
            this.cmdGenerate.UseVisualStyleBackColor = true;
            this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
            // 
            // frmReportVariance
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdGenerate);
            this.Controls.Add(this.dgVariance);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportVariance";
            this.Load += new System.EventHandler(this.frmReportVariance_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgVariance)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgVariance;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdGenerate;
    }
}
