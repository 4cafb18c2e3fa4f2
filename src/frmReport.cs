/*
 * Shows the invoices returned by getInvoicesForDates for a chosen period in an editable grid, and
 * on Generate writes two tab-separated files and stores the grid's edits back through the
 * connector. Get Data loads the grid and remembers its period in dataStartDate and dataEndDate.
 * Generate queries getInvoiceDataForReportForPeriod afresh for the pickers' current dates for the
 * first file. It then passes the grid table with the remembered period to
 * updateRechnungsNumHIForDates and writes that same table as the summary file. The two files can
 * therefore cover different periods if the pickers changed after Get Data.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace BridaTra
{
    public partial class frmReport : Form
    {
        AccessDbConnector con;
        // The period of the table in the grid, which names the summary file and gets its numbers.
        DateTime dataStartDate, dataEndDate;
        public frmReport()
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
            DataTable dataForReport = con.getInvoicesForDates(this.dtStartDate.Value, this.dtEndDate.Value);
            // Recorded together with the table so that later steps use the period the grid
            // actually shows, not whatever the pickers hold when Generate is clicked.
            dataStartDate = this.dtStartDate.Value;
            dataEndDate = this.dtEndDate.Value;
            this.grdReportView.DataSource = dataForReport;
            // make the first three columns read-only
            if (grdReportView.Columns.Count >= 3)
            {
                // Columns from the fourth on stay editable, since the grid itself is not read-only
                // in this form; those cells are what Generate hands to
                // updateRechnungsNumHIForDates. With fewer than three columns nothing is locked.
                grdReportView.Columns[0].ReadOnly = true;
                grdReportView.Columns[1].ReadOnly = true;
                grdReportView.Columns[2].ReadOnly = true;
            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            // Generate both writes files and changes stored data, so it asks first; answering No
            // returns with no effect at all.
            if(MessageBox.Show("Soll der Report wirklich erzeugt und die Summen der Buchhaltung zur Verfügung gestellt werden?",
                "confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // The && short-circuits: with an empty grid ValidateGrid shows its message and the
                // folder dialog never opens.
                if (ValidateGrid() && this.fldOutputPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Named {today}_period_{start}_{end}.txt from the pickers' current values; an
                    // existing file with that name is replaced.
                    String outputFile = this.fldOutputPath.SelectedPath + "\\" + DateTime.Now.ToString("yyyy-MM-dd")
                        + "_period_" + dtStartDate.Value.ToString("yyyy-MM-dd") + "_" + dtEndDate.Value.ToString("yyyy-MM-dd") + ".txt";
                    // A fresh query for the picker dates, independent of the grid table and any
                    // edits made in it.
                    DataTable dataForReport = con.getInvoiceDataForReportForPeriod(this.dtStartDate.Value ,this.dtEndDate.Value);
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
                                if (col.ColumnName.Equals("Datum"))
                                    columns += ((DateTime)row[col]).ToString("dd.MM.yyyy") + "\t";
                                else
                                    columns += row[col].ToString() + "\t";
                            }
                            // Only the last separator goes, so empty edge fields keep their column.
                            outputFileData.WriteLine(columns.Remove(columns.Length - 1));
                        }
                        outputFileData.Flush();
                    }
                    // update output reference numbers from the datagrid view, for the period it was loaded for
                    con.updateRechnungsNumHIForDates(dataStartDate, dataEndDate,(DataTable)this.grdReportView.DataSource);
                    
                    // write the summary version of the report
                    
                    outputFile = this.fldOutputPath.SelectedPath + "\\Summary_" + DateTime.Now.ToString("yyyy-MM-dd")
                        + "_period_" + dataStartDate.ToString("yyyy-MM-dd") + "_" + dataEndDate.ToString("yyyy-MM-dd") + ".txt";
                    // This is the table that was just passed to the update, so the summary shows
                    // the edited values that were stored.
                    dataForReport = this.grdReportView.DataSource as DataTable;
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
                                if (col.ColumnName.Equals("Datum"))
                                    columns += ((DateTime)row[col]).ToString("dd.MM.yyyy") + "\t";
                                else
                                    columns += row[col].ToString() + "\t";
                            }
                            // Only the last separator goes, so empty edge fields keep their column.
                            outputFileData.WriteLine(columns.Remove(columns.Length - 1));
                        }
                        outputFileData.Flush();
                    }
                    MessageBox.Show("Report Erzeugung abgeschlossen");
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Treats a grid with no source or no rows as nothing to report, and tells the user why
        /// before returning false.
        /// </summary>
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
