/*
 * Lets the user pick a date range, shows the rows getBuchhaltungsForDates returns in a read-only
 * grid, and exports that grid as a tab-separated text file. Get Data must come first: it sets the
 * grid's table and enables Generate, and Generate writes only that table. The file name, though,
 * takes the pickers' current dates, which may have changed since Get Data.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace BridaTra
{
    public partial class frmBuchhaltung : Form
    {
        AccessDbConnector con;
        public frmBuchhaltung()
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
            // The grid takes whatever comes back; a null result clears it but leaves Generate in
            // whatever state it was in.
            DataTable dataForReport = con.getBuchhaltungsForDates(this.dtStartDate.Value, this.dtEndDate.Value);
            this.grdReportView.DataSource = dataForReport;
            if (dataForReport != null)
            {
                this.cmdGenerate.Enabled = true;
            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            // With no table loaded the as cast yields null and the click does nothing, not even
            // open the folder dialog.
            DataTable dataForReport = this.grdReportView.DataSource as DataTable;
            if (dataForReport != null)
            {
                if (this.fldOutputPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The name is Buchhaltung_{today}_period_{start}_{end}.txt in the chosen
                    // folder, each date as yyyy-MM-dd; File.CreateText replaces an existing file,
                    // so a repeat export on the same day for the same period overwrites it.
                    string outputFile = this.fldOutputPath.SelectedPath + "\\Buchhaltung_" + DateTime.Now.ToString("yyyy-MM-dd")
                        + "_period_" + dtStartDate.Value.ToString("yyyy-MM-dd") + "_" + dtEndDate.Value.ToString("yyyy-MM-dd") + ".txt";
                    using (StreamWriter outputFileData = File.CreateText(outputFile))
                    {
                        String columns = "";
                        foreach (DataColumn col in dataForReport.Columns)
                        {
                            columns += col.ColumnName + "\t";
                        }
                        // Trim drops the closing tab; for columns A and B the header becomes A, a
                        // tab, then B.
                        outputFileData.WriteLine(columns.Trim("\t ".ToCharArray()));
                        foreach (DataRow row in dataForReport.Rows)
                        {
                            columns = "";
                            foreach (DataColumn col in dataForReport.Columns)
                            {
                                // Datum values are cast to DateTime and written day-first as
                                // dd.MM.yyyy.
                                if (col.ColumnName.Equals("Datum"))
                                    columns += ((DateTime)row[col]).ToString("dd.MM.yyyy") + "\t";
                                else
                                    columns += row[col].ToString() + "\t";
                            }
                            // Only the last separator goes, so empty edge fields and edge spaces stay.
                            outputFileData.WriteLine(columns.Remove(columns.Length - 1));
                        }
                        outputFileData.Flush();
                    }
                    MessageBox.Show("Report Erzeugung abgeschlossen");
                    this.Close();
                }
            }
        }

        private bool ValidateGrid()
        {
            // grid must contain data
            if (grdReportView.DataSource == null || grdReportView.Rows == null || grdReportView.Rows.Count == 0)
            {
                MessageBox.Show("Keine Daten im selektierten Zeitraum verfügbar. Report kann nicht erzeugt werden.",
                                "Error", MessageBoxButtons.OK);
                return false;
            }
            return true;

        }

    }
}
