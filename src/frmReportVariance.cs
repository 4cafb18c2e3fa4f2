/*
 * Loads the result of getInvoiceBookingVariance into a read-only grid when the form opens, and
 * exports that grid as a tab-separated file in a folder the user picks. Load is the only place the
 * grid gets a table, and only when the result has rows, so an empty result leaves Generate with
 * nothing to write.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace BridaTra
{
    public partial class frmReportVariance : Form
    {
        AccessDbConnector con;
        
        public frmReportVariance()
        {
            InitializeComponent();
            OCRSettings.LoadSettings();
            con = new AccessDbConnector();
            con.ConnectToDatabase();
        }
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmReportVariance_Load(object sender, EventArgs e)
        {
            // No date range applies: the whole result is fetched once each time the form opens.
            DataTable data = con.getInvoiceBookingVariance();
            if (data.Rows.Count > 0)
            {
                this.dgVariance.DataSource = data;
            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            // The dialog is disposed once the export is done.
            using (FolderBrowserDialog outputFolderDialog = new FolderBrowserDialog())
            if (outputFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The name is fixed and carries no date, so each export to the same folder
                // replaces the previous file.
                string outputFile = outputFolderDialog.SelectedPath + "\\Vergleich_Avis-Gutschrift.txt";
                DataTable dataForReport = this.dgVariance.DataSource as DataTable;
                // Returns quietly, with no file and no message, when Load found no rows.
                if (dataForReport == null)
                    return;
                using (StreamWriter outputFileData = File.CreateText(outputFile))
                {
                    String columns = "";
                    foreach (DataColumn col in dataForReport.Columns)
                    {
                        columns += col.ColumnName + "\t";
                    }
                    outputFileData.WriteLine(columns.Trim("\t ".ToCharArray()));
                    foreach (DataRow row in dataForReport.Rows)
                    {
                        columns = "";
                        foreach (DataColumn col in dataForReport.Columns)
                        {
                            // A DBNull in the Datum column is written as an empty field.
                            if (col.ColumnName.Equals("Datum") && row[col] != DBNull.Value)
                                columns += ((DateTime)row[col]).ToString("dd.MM.yyyy") + "\t";
                            else
                                columns += row[col].ToString() + "\t";
                        }
                        // Only the last separator goes, so empty edge fields keep their column.
                        outputFileData.WriteLine(columns.Remove(columns.Length - 1));
                    }
                    // Flushed before the message box because the writer stays open until the using
                    // block ends, which comes only after the message is dismissed and the form
                    // closes.
                    outputFileData.Flush();
                    MessageBox.Show("Report Erzeugung abgeschlossen");
                    this.Close();
                }
            }
        }
    }
}
