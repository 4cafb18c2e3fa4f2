/*
 * Lets the user load invoice rows for a date range into a grid, then writes two tab-separated text
 * files to a chosen folder. Get Data queries the shared connector for the picker dates, binds the
 * result to the grid and records that period. Generate requires rows in the grid and then
 * re-queries detail data for the current picker dates and writes it. It then marks the bookings of
 * that range through the connector and writes the grid's own table as a summary file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BridaTra
{
    public class frmIBLReport : Form
    {
        /// <summary>
        /// Connected once in the constructor and used by every database call of the form.
        /// </summary>
        AccessDbConnector con;
        // The period of the table in the grid, which names the summary file.
        DateTime dataStartDate, dataEndDate;
        private IContainer components = null;
        private Label label1;
        private DateTimePicker dtStartDate;
        private DateTimePicker dtEndDate;
        private Label label2;
        private DataGridView grdReportView;
        private Button cmdGenerate;
        private Button button2;
        private Button cmdGetData;
        private FolderBrowserDialog fldOutputPath;

        public frmIBLReport()
        {
            InitializeComponent();
            OCRSettings.LoadSettings();
            con = new AccessDbConnector();
            con.ConnectToDatabase();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdGetData_Click(object sender, EventArgs e)
        {
            // Storing the period with the table keeps the summary name tied to the loaded data,
            // even if the pickers are changed before Generate.
            DataTable table = con.getIBLInvoicesForDates(dtStartDate.Value, dtEndDate.Value);
            dataStartDate = dtStartDate.Value;
            dataEndDate = dtEndDate.Value;
            grdReportView.DataSource = table;
            // Only the first three columns are locked; edits in the others go into the bound
            // DataTable and so into the summary file.
            if (grdReportView.Columns.Count >= 3)
            {
                grdReportView.Columns[0].ReadOnly = true;
                grdReportView.Columns[1].ReadOnly = true;
                grdReportView.Columns[2].ReadOnly = true;

            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            if (ValidateGrid())
            {
                // Cancelling the folder dialog writes nothing and updates nothing.
                if (fldOutputPath.ShowDialog() == DialogResult.OK)
                {
                    // Each date is formatted yyyy-MM-dd; File.CreateText overwrites an existing
                    // file, so a second run on the same day for the same range replaces it.
                    string strFileName = fldOutputPath.SelectedPath + @"\IBL_Bericht_" + DateTime.Now.ToString("yyyy-MM-dd") + "_period_" + dtStartDate.Value.ToString("yyyy-MM-dd") + "_"+dtEndDate.Value.ToString("yyyy-MM-dd") + ".txt";
                    // Fetched fresh for the current picker range, which can differ from the range
                    // loaded in the grid.
                    DataTable table =con.getIBLInvoiceDataForReportForPeriod(dtStartDate.Value, dtEndDate.Value);
                    
                    using (StreamWriter sw = File.CreateText(strFileName))
                    { 
                        
                        string str = "";
                        foreach (DataColumn col in table.Columns)
                        {
                            str = str + col.ColumnName + "\t";
                        }
                        // Trimming drops the trailing tab separator of the header; rows drop only their
                        // last separator, so empty edge fields keep their column.
                        sw.WriteLine(str.Trim("\t ".ToCharArray()));
                        foreach (DataRow row in table.Rows)
                        {
                            str = "";
                            foreach (DataColumn col in table.Columns)
                            {
                                // A Datum value is cast to DateTime, so a DBNull there throws;
                                // other values use ToString, which gives an empty field for
                                // DBNull.
                                if (col.ColumnName.Equals("Datum"))
                                    str = str + ((DateTime)row[col]).ToString("dd.MM.yyyy")+"\t";
                                else
                                    str = str + row[col].ToString() + "\t";
                            }
                            // Example: values A and 5 build "A\t5\t", written as "A\t5".
                            sw.WriteLine(str.Remove(str.Length - 1));
                        }
                        sw.Flush();
                    }
                    //now update the ibl bookings for the period
                    con.updateIBLBookingsForDates(dtStartDate.Value, dtEndDate.Value);
                    //now create summary table file
                    strFileName = fldOutputPath.SelectedPath + @"\Summary_IBL_Bericht_" + DateTime.Now.ToString("yyyy-MM-dd") +"_period_" + dataStartDate.ToString("yyyy-MM-dd") + "_" + dataEndDate.ToString("yyyy-MM-dd")+ ".txt";
                     // The grid's bound table is written as it stands, not queried again, after
                     // the bookings update has run.
                     table = grdReportView.DataSource as DataTable;
                    using (StreamWriter sw = File.CreateText(strFileName))
                    {

                        string str = "";
                        foreach (DataColumn col in table.Columns)
                        {
                            str = str + col.ColumnName + "\t";
                        }
                        sw.WriteLine(str.Trim("\t ".ToCharArray()));
                       
                        foreach (DataRow row in table.Rows)
                        {
                            str = "";
                            foreach (DataColumn col in table.Columns)
                            {
                                if (col.ColumnName.Equals("Datum"))
                                    str = str + ((DateTime)row[col]).ToString("dd.MM.yyyy")+"\t";
                                else
                                    str = str + row[col].ToString() + "\t";
                            }
                            sw.WriteLine(str.Remove(str.Length - 1));
                        }
                        sw.Flush();
                    }

                    MessageBox.Show("Report Erzeugung abgeschlossen");
                    this.Close();

                }
            }
        }

        private bool ValidateGrid()
        {
            // With AllowUserToAddRows off, Rows.Count is the number of data rows, so an empty
            // query result counts as no data.
            if (grdReportView.DataSource == null || grdReportView.Rows == null ||  grdReportView.Rows.Count == 0)
            {
                MessageBox.Show("Keine Daten im selektierten Zeitraum verfügbar. Report kann nicht erzeugt werden.", "Error", MessageBoxButtons.OK);
                return false;
            }
            return true;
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
        /// Texts, positions and sizes come from the form's resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIBLReport));
            this.label1 = new System.Windows.Forms.Label();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.grdReportView = new System.Windows.Forms.DataGridView();
            this.cmdGenerate = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.cmdGetData = new System.Windows.Forms.Button();
            this.fldOutputPath = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.grdReportView)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtStartDate
            // 
            resources.ApplyResources(this.dtStartDate, "dtStartDate");
            this.dtStartDate.Name = "dtStartDate";
            // 
            // dtEndDate
            // 
            resources.ApplyResources(this.dtEndDate, "dtEndDate");
            this.dtEndDate.Name = "dtEndDate";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // grdReportView
            // 
            resources.ApplyResources(this.grdReportView, "grdReportView");
            this.grdReportView.AllowUserToAddRows = false;
            this.grdReportView.AllowUserToDeleteRows = false;
            this.grdReportView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdReportView.Name = "grdReportView";
            // 
            // cmdGenerate
            // 
            resources.ApplyResources(this.cmdGenerate, "cmdGenerate");
            this.cmdGenerate.Name = "cmdGenerate";
            this.cmdGenerate.UseVisualStyleBackColor = true;
            this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cmdGetData
            // 
            resources.ApplyResources(this.cmdGetData, "cmdGetData");
            this.cmdGetData.Name = "cmdGetData";
            this.cmdGetData.UseVisualStyleBackColor = true;
            this.cmdGetData.Click += new System.EventHandler(this.cmdGetData_Click);
            // 
            // fldOutputPath
            // 
            resources.ApplyResources(this.fldOutputPath, "fldOutputPath");
            // 
            // frmIBLReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdGetData);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.cmdGenerate);
            this.Controls.Add(this.grdReportView);
            this.Controls.Add(this.dtEndDate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtStartDate);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIBLReport";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.grdReportView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
