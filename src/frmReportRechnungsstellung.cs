/*
 * Offers invoice reports for a period, built from the connector's IgnoreKontoauszug queries. Get
 * Data fills a read-only grid from getInvoicesForDatesIgnoreKontoauszug and remembers the period.
 * Generate writes one tab-separated file from a fresh
 * getInvoiceDataForReportForPeriodIgnoreKontoauszug query for the pickers' dates. It then writes a
 * summary file from the grid table, named for the remembered period, and closes the form. A second
 * button writes a single file from getInvoiceDataForReportForPeriodIgnoreKontoauszugALD and leaves
 * the form open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace BridaTra
{
    public partial class frmReportRechnungsstellung : Form
    {
        /// <summary>
        /// Connected once in the constructor and shared by all three query paths.
        /// </summary>
        AccessDbConnector con;
        // The period of the table in the grid, which names the summary file.
        DateTime dataStartDate, dataEndDate;
        public frmReportRechnungsstellung()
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
            DataTable dataForReport = con.getInvoicesForDatesIgnoreKontoauszug(this.dtStartDate.Value, this.dtEndDate.Value);
            // Changing the pickers later does not touch these; only another Get Data click does.
            dataStartDate = this.dtStartDate.Value;
            dataEndDate = this.dtEndDate.Value;
            this.grdReportView.DataSource = dataForReport;
            // make the first three columns read-only
            if (grdReportView.Columns.Count >= 3)
            {
                grdReportView.Columns[0].ReadOnly = true;
                grdReportView.Columns[1].ReadOnly = true;
                grdReportView.Columns[2].ReadOnly = true;
            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            // No confirmation or grid check comes before this; cancelling the folder dialog is the
            // only way to leave without writing a file.
            if (this.fldOutputPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // reportName appears in both file names, giving
                // Rechnungsstellung_{today}_period_{start}_{end}.txt and
                // Summary_Rechnungsstellung_{today}_period_{dataStart}_{dataEnd}.txt, all dates as
                // yyyy-MM-dd.
                String reportName = "Rechnungsstellung";
                String outputFile = this.fldOutputPath.SelectedPath + "\\"+ reportName + "_" + DateTime.Now.ToString("yyyy-MM-dd")
                    + "_period_" + dtStartDate.Value.ToString("yyyy-MM-dd") + "_" + dtEndDate.Value.ToString("yyyy-MM-dd") + ".txt";
                // Queried anew for the current picker dates, so this file does not depend on Get
                // Data having been clicked.
                DataTable dataForReport = con.getInvoiceDataForReportForPeriodIgnoreKontoauszug(this.dtStartDate.Value, this.dtEndDate.Value);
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
                // write the summary version of the report

                outputFile = this.fldOutputPath.SelectedPath + "\\Summary_"+reportName+"_" + DateTime.Now.ToString("yyyy-MM-dd")
                    + "_period_" + dataStartDate.ToString("yyyy-MM-dd") + "_" + dataEndDate.ToString("yyyy-MM-dd") + ".txt";
                // This is the table from the last Get Data click, so it reflects the dates used
                // then, not a new query, and the file is named for them.
                dataForReport = this.grdReportView.DataSource as DataTable;
                // Without a Get Data click the grid has no table, so only the first file is
                // written, yet the completion message and the close still follow.
                if (dataForReport != null)
                {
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
                            outputFileData.WriteLine(columns.Remove(columns.Length - 1));
                        }
                        outputFileData.Flush();
                    }
                }
                MessageBox.Show("Report Erzeugung abgeschlossen");
                // Closing ends the form after one export; the other report button keeps it open.
                this.Close();
            }
        }

        /// <summary>
        /// Writes only one file, with no summary, and shows the message without closing, so several
        /// exports can run from one open form.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // generate the CYSATIX Rechnungsstellung report
            if (this.fldOutputPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                String reportName = "CYSATIXRechnungsstellung";
                // A different reportName keeps this file from overwriting the Rechnungsstellung
                // file for the same day and period; repeating this export on one day for one
                // period replaces its own earlier file.
                String outputFile = this.fldOutputPath.SelectedPath + "\\" + reportName + "_" + DateTime.Now.ToString("yyyy-MM-dd")
                    + "_period_" + dtStartDate.Value.ToString("yyyy-MM-dd") + "_" + dtEndDate.Value.ToString("yyyy-MM-dd") + ".txt";
                // Uses the pickers' current dates; the grid and the remembered period play no part
                // here.
                DataTable dataForReport = con.getInvoiceDataForReportForPeriodIgnoreKontoauszugALD(this.dtStartDate.Value, this.dtEndDate.Value);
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
            }
        }
    }
}
