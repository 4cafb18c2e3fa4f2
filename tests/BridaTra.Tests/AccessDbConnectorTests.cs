/*
 * Runs each report form and connector call against a newly created database, then checks the
 * stored rows and the tab-separated report files. The constructor empties the Reports folder and
 * switches the thread to the invariant culture, so file contents and the strings built by Rows
 * stay stable; Dispose puts the culture back. Open sets March 2024 as a form's period and shows
 * the form. Click presses a named private button while a timer answers the dialogs the button
 * raises. Results are read back by reflection on private fields and through Values and Rows, which
 * flatten DataTables into values that can be compared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BridaTra.Tests
{
    /// <summary>
    /// The database work on a fresh database from src/schema.sql, through the
    /// System.Data.OleDb stand-in: the report forms through their buttons, the rest through the
    /// connector and the models.
    /// </summary>
    public class AccessDbConnectorTests : IDisposable
    {
        const string Reports = "test-run/reports";
        const string Invoice = "insert into Invoices (RechnungsNummer,SAPNummer,Datum,Kostenstelle,NettoSumme,Kontoauszug,RechnungNrHI) values ";
        const string MarchNumbers = "insert into InvoiceInternalMap ([Year],[Month],CostCenter,RechnungNrHI,RechnungNrALD) values (2024,3,'ALD',7001,8001),(2024,3,'300',7002,null);";
        static readonly DateTime March1 = new DateTime(2024, 3, 1), March5 = new DateTime(2024, 3, 5), March10 = new DateTime(2024, 3, 10),
            March11 = new DateTime(2024, 3, 11), March20 = new DateTime(2024, 3, 20), March31 = new DateTime(2024, 3, 31);

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the thread's culture
        /// from before the switch to invariant.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public AccessDbConnectorTests()
        {
            // The report files hold numbers and dates in the current culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Deleting the folder with its files first means each test reads only the reports it
            // wrote itself.
            if (Directory.Exists(Reports))
                Directory.Delete(Reports, true);
            Directory.CreateDirectory(Reports);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }

        [Fact]
        public void ReportWritesThePeriodFilesAndStoresTheGridsInternalNumbers()
        {
            // Invoices 1 (cost centre 150) and 2 (300) have bank statement dates in March, the
            // second at 15:30 on the last day. Invoice 3 was paid in April, and invoice 4 already
            // carries the internal number 5000.
            AccessDbConnector con = TestDatabase.Create(Invoice +
                "('10000001','2000000001','2024-03-05',150,100,'2024-03-20',null),('10000002','2000000002','2024-03-06',300,200,'2024-03-31 15:30:00','')," +
                "('10000003','2000000003','2024-03-07',300,50,'2024-04-01',null),('10000004','2000000004','2024-03-08',120,400,'2024-03-10','5000');" + MarchNumbers);
            using (frmReport form = Open<frmReport>())
            {
                Click(form, "cmdGetData");
                // Only invoices 1 and 2 reach the grid. Cost centre 300 shows net 200, gross 200 ×
                // 1.19 = 238 and its March number 7002. Cost centre 150 falls into the group
                // holding both number kinds: net 100, gross 119, numbers 7001 and 8001.
                Assert.Equal(new[] { "300|200|0|238|0|7002|", "Drararen|100|100|119|119|7001|8001" }, Rows(Grid(form)));
                // The user types an internal number into the grid, which Generate stores.
                DataGridView grid = (DataGridView)Field(form, "grdReportView");
                // Column 5 of row 0 is the internal number of cost centre 300; EndEdit commits the
                // typed 7009 into the bound table before Generate reads it.
                grid.CurrentCell = grid[5, 0];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "7009";
                grid.EndEdit();
                Click(form, "cmdGenerate");
            }
            // The period file lists invoices 1 to 3, including invoice 3 although it was paid in
            // April, with gross 50 × 1.19 = 59.5 and dates as dd.MM.yyyy; invoice 4 is left out.
            Assert.Equal(new[] { "RechnungsNummer\tSAPNummer\tDatum\tKostenstelle\tNettoSumme\tBruttoSumme", "10000001\t2000000001\t05.03.2024\t150\t100\t119",
                "10000002\t2000000002\t06.03.2024\t300\t200\t238", "10000003\t2000000003\t07.03.2024\t300\t50\t59.5" }, Report("<today>_period_2024-03-01_2024-03-31.txt"));
            // The summary file repeats the grid, with the typed 7009 in place of 7002.
            Assert.Equal(new[] { "CostCenter\tNetHI\tNetALD\tBrutto_HI\tBrutto_ALD\tRechNrHi\tRechNrALD", "300\t200\t0\t238\t0\t7009\t",
                "Drararen\t100\t100\t119\t119\t7001\t8001" }, Report("Summary_<today>_period_2024-03-01_2024-03-31.txt"));
            // Only unnumbered invoices with a bank statement date in the period are numbered.
            Assert.Equal(new[] { "7001|8001", "7009|", "|", "5000|" }, new[] { "10000001", "10000002", "10000003", "10000004" }
                .Select(number => string.Join("|", Values(con.getInvoiceByNumber(number), "RechnungNrHI", "RechnungNrALD"))));
        }

        [Fact]
        public void RechnungsstellungWritesTheInvoicesOfThePeriodAndTheCysatixFile()
        {
            // This form selects by invoice date. Invoice 1, which has no bank date, is in; invoice
            // 4, dated April 1, is out.
            TestDatabase.Create(Invoice +
                "('10000001','2000000001','2024-03-05',150,100,null,null),('10000002','2000000002','2024-03-06',300,200,'2024-03-20',null)," +
                "('10000003','2000000003','2024-03-31',110,40,null,null),('10000004','2000000004','2024-04-01',300,50,null,null);" + MarchNumbers);
            using (frmReportRechnungsstellung form = Open<frmReportRechnungsstellung>())
            {
                Click(form, "cmdGetData");
                // Cost centres 150 and 110 fall in one group: net 100 + 40 = 140, gross 140 × 1.19
                // = 166.6. Cost centre 300 keeps 200 and 238.
                Assert.Equal(new[] { "300|200|0|238|0|7002|", "Drararen|140|140|166.6|166.6|7001|8001" }, Rows(Grid(form)));
                Click(form, "button1");
                Click(form, "cmdGenerate");
            }
            // This file holds only the invoices of that group, each with the group's ALD number
            // 8001 and gross 40 × 1.19 = 47.6 or 100 × 1.19 = 119, ordered by cost centre 110
            // before 150.
            Assert.Equal(new[] { "RechnungsNummer\tSAPNummer\tDatum\tKostenstelle\tNettoALD\tBruttoALD\tRechnungNrALD",
                "10000003\t2000000003\t31.03.2024\t110\t40\t47.6\t8001", "10000001\t2000000001\t05.03.2024\t150\t100\t119\t8001" },
                Report("CYSATIXRechnungsstellung_<today>_period_2024-03-01_2024-03-31.txt"));
            // All three March invoices appear, ordered by cost centre: 110, 150, 300.
            Assert.Equal(new[] { "RechnungsNummer\tSAPNummer\tDatum\tKostenstelle\tNettoSumme", "10000003\t2000000003\t31.03.2024\t110\t40",
                "10000001\t2000000001\t05.03.2024\t150\t100", "10000002\t2000000002\t06.03.2024\t300\t200" },
                Report("Rechnungsstellung_<today>_period_2024-03-01_2024-03-31.txt"));
            // Index 0 is the header and index 1 the row of cost centre 300, so index 2 is the
            // grouped row.
            Assert.Equal("Drararen\t140\t140\t166.6\t166.6\t7001\t8001", Report("Summary_Rechnungsstellung_<today>_period_2024-03-01_2024-03-31.txt")[2]);
        }

        [Fact]
        public void IblReportWritesTheOpenBookingsOfThePeriodAndMarksThemBooked()
        {
            // Booking 3 is already booked and booking 4 is dated April, so the open March bookings
            // are 1, 2 and 5.
            AccessDbConnector con = TestDatabase.Create("insert into IBLBuchung (Rechnungsnummer,InvoiceDate,SchuldnerKS,EmpfaengerKS,Amount,Booked) values " +
                "('90000001','2024-03-05',300,400,100,0),('90000002','2024-03-31',300,400,50,0),('90000003','2024-03-10',520,300,70,1)," +
                "('90000004','2024-04-01',300,400,30,0),('90000005','2024-03-12',110,300,20,0);");
            using (frmIBLReport form = Open<frmIBLReport>())
            {
                Click(form, "cmdGetData");
                // The grid sums per pair of debtor and recipient cost centres: 300 → 400 gets 100
                // + 50 = 150, and 110 → 300 gets 20.
                Assert.Equal(new[] { "110|300|20", "300|400|150" }, Rows(Grid(form)));
                Click(form, "cmdGenerate");
            }
            // Dates in this file are the DateTime's own string in the current culture, not the
            // dd.MM.yyyy of the invoice files, so the expectation builds them from DateTime
            // values. Rows come ordered by debtor cost centre, then by date.
            Assert.Equal(new[] { "Rechnungsnummer\tInvoiceDate\tSchuldnerKS\tEmpfaengerKS\tAmount", "90000005\t" + new DateTime(2024, 3, 12) + "\t110\t300\t20",
                "90000001\t" + March5 + "\t300\t400\t100", "90000002\t" + March31 + "\t300\t400\t50" },
                Report("IBL_Bericht_<today>_period_2024-03-01_2024-03-31.txt"));
            Assert.Equal(new[] { "SchuldnerKS\tEmpfaengerKS\tNetSum", "110\t300\t20", "300\t400\t150" }, Report("Summary_IBL_Bericht_<today>_period_2024-03-01_2024-03-31.txt"));
            // Generate marks the reported bookings as booked with today's date; the April booking
            // stays open and has no date.
            Assert.Equal(new object[] { true, DateTime.Today }, Values(con.getIBLBookingByRechnungsNummer("90000002"), "Booked", "BookedDate"));
            Assert.Equal(new object[] { false, DBNull.Value }, Values(con.getIBLBookingByRechnungsNummer("90000004"), "Booked", "BookedDate"));
        }

        [Fact]
        public void BuchhaltungWritesRoundedSumsPerInternalNumber()
        {
            // Invoices 1 and 2 (cost centres 150 and 120) share the internal number 7001, and
            // invoices 3 and 4 (300) share 7002. Cost centre 400 has no March number, and invoice
            // 4 was paid in April.
            TestDatabase.Create(Invoice +
                "('10000001','2000000001','2024-03-05',150,100.123,'2024-03-20',null),('10000002','2000000002','2024-03-06',120,20,'2024-03-21',null)," +
                "('10000003','2000000003','2024-03-07',300,200,'2024-03-22',null),('10000004','2000000004','2024-03-08',300,10,'2024-04-02',null)," +
                "('10000005','2000000005','2024-03-09',400,30,'2024-03-23',null);" + MarchNumbers);
            using (frmBuchhaltung form = Open<frmBuchhaltung>())
            {
                Click(form, "cmdGetData");
                // 7001 sums 100.123 + 20 = 120.123, shown as 120.12, with gross 120.123 × 1.19 =
                // 142.946… shown as 142.95. 7002 holds only invoice 3, with 200 and 238. The
                // unnumbered cost centre 400 gives 30 and 35.7 and is listed first.
                Assert.Equal(new[] { "|30|35.7", "7001|120.12|142.95", "7002|200|238" }, Rows(Grid(form)));
                Click(form, "cmdGenerate");
            }
            // Cost centre 400 has no internal number: its first field stays, empty.
            Assert.Equal(new[] { "RechnungNrHI\tNettoSumme\tBruttoSumme", "\t30\t35.7", "7001\t120.12\t142.95", "7002\t200\t238" },
                Report("Buchhaltung_<today>_period_2024-03-01_2024-03-31.txt"));
        }

        [Fact]
        public void VarianceListsAndWritesInvoicesWhoseAvisValueDiffersFromBrutto()
        {
            // Invoice 1's advice value 119 equals 100 × 1.19, and invoice 3's 107.1 equals 90 ×
            // 1.19, so neither differs. Invoice 4 has no advice and is not compared.
            TestDatabase.Create("insert into Invoices (RechnungsNummer,Bestellnummer,Datum,Kostenstelle,NettoSumme,Discount,AvisNummer,Aviswert) values " +
                "('10000001','4500000001','2024-03-05',300,100,0,123456,119),('10000002','4500000002','2024-03-06',300,100,0,123456,110)," +
                "('10000003','4500000003','2024-03-07',300,90,10,123457,107.1),('10000004','4500000004','2024-03-08',300,100,0,null,null)," +
                "('10000005','4500000005',null,300,100,0,123458,100);");
            using (frmReportVariance form = Open<frmReportVariance>())
            {
                // Each row is invoice, order, date, advice value, gross, advice number and gross
                // minus advice value: 119 − 100 = 19 and 119 − 110 = 9. Invoice 5 has no date, so
                // its date field stays empty.
                Assert.Equal(new[] { "10000005|4500000005||100|119|123458|19", "10000002|4500000002|" + new DateTime(2024, 3, 6) + "|110|119|123456|9" },
                    Rows(Grid(form, "dgVariance")));
                Click(form, "cmdGenerate");
            }
            string[] lines = Report("Vergleich_Avis-Gutschrift.txt");
            Assert.Equal(3, lines.Length);
            Assert.Equal("10000005\t4500000005\t\t100\t119\t123458\t19", lines[1]);
            // The file writes the date as dd.MM.yyyy, while the grid holds a DateTime.
            Assert.Equal("10000002\t4500000002\t06.03.2024\t110\t119\t123456\t9", lines[2]);
        }

        [Fact]
        public void GutschriftTempRowsAreRecheckedAndTheSoundOnesBookedAsInvoices()
        {
            AccessDbConnector con = TestDatabase.Create();
            // The two inserts return 1 and then 2. Cost centre 999 is the one the connector flags
            // as invalid.
            Assert.Equal(1, con.InsertInvoiceTempRecord(Gutschrift(new GutschriftNewDocumentModel(), "10000001", "4500000001", "300").GetInvoiceTempData()));
            Assert.Equal(2, con.InsertInvoiceTempRecord(Gutschrift(new GutschriftNewDocumentModel(), "10000002", "4500000002", "999").GetInvoiceTempData()));
            Assert.Equal(2, con.getNumInvoiceTempRecords());
            // Reading the temp documents gives back only the flagged one and books the sound row
            // as invoice 10000001. That invoice gets its date from "05.03.2024" read day first,
            // and net 200 less 10 % = 180, while NettoSummeDoc keeps 200.
            GutschriftNewDocumentModel flagged = Assert.Single(con.getInvoiceTempDocuments());
            Assert.Equal("10000002", flagged.InvoiceNumber);
            Assert.False(flagged.ValidCostCenter);
            // Order 4500000001 has a 10 % discount in the test settings.
            Assert.Equal(new object[] { 1, "2000000001", March5, "4500000001", 300, 180.0, 10.0, 200.0 }, Values(con.getInvoiceByNumber("10000001"),
                "ID", "SAPNummer", "Datum", "Bestellnummer", "Kostenstelle", "NettoSumme", "Discount", "NettoSummeDoc"));
            // The older model does the same.
            con.InsertInvoiceTempRecord(Gutschrift(new GutschriftNewDocumentModel(), "10000003", "4500000003", "400").GetInvoiceTempData());
            // The older reader also books 10000003, as ID 2, and leaves only the flagged row in
            // the temp table.
            Assert.Equal("10000002", Assert.Single(con.getInvoiceTempDocumentsOld()).InvoiceNumber);
            Assert.Equal(1, con.getNumInvoiceTempRecords());
            Assert.Equal(new object[] { 2, 400 }, Values(con.getInvoiceByNumber("10000003"), "ID", "Kostenstelle"));
            GutschriftDocumentModel old = new GutschriftDocumentModel { InvoiceNumber = "10000004", OrderNumber = "4500000004", DocumentDate = "05.03.2024",
                SAPNumber = "2000000004", CostCenter = "110", SummeNetto = "99.90" };
            // InsertInvoiceRecord returns 3, the ID of the third stored invoice, and "99.90" is
            // stored as 99.9.
            Assert.Equal(3, con.InsertInvoiceRecord(old.GetInvoiceData()));
            Assert.Equal(new object[] { March5, 110, 99.9 }, Values(con.getInvoiceByNumber("10000004"), "Datum", "Kostenstelle", "NettoSumme"));
            // On a German system the discounted amount is still written with a decimal point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            old.OrderNumber = "4500000001";
            // 99.90 less 10 % is 89.91.
            Assert.Equal("89.91", old.GetInvoiceData().NettoSumme);
        }

        [Fact]
        public void AvisTempRowsOfSoundAdvicesAreBookedAndFlaggedOnesListed()
        {
            AccessDbConnector con = TestDatabase.Create(Invoice + "('10000001','2000000001','2024-03-05',300,100,null,null),('10000002','2000000002','2024-03-06',300,50,null,null),('10000004','2000000004','2024-03-06',300,10,null,null);");
            // Advice 123456 has two valid rows for existing invoices. Advice 123457 mixes a row
            // flagged invalid with one for invoice 10000005, which does not exist.
            con.InsertBookingTempRecord(new List<BookingTempData> { AvisRow("123456", "10000001", "119.00", true), AvisRow("123456", "10000002", "59.50", true),
                AvisRow("123457", "10000003", "10.00", false), AvisRow("123457", "10000005", "5.00", true) });
            Assert.Equal(4, con.getNumAvisTempRecords());
            // Listing the temp documents returns only the advice with an invalid row, and books
            // 123456 along the way, dated from DatumAccessFormat.
            Assert.Equal("123457", Assert.Single(con.getAvisTempDocumentsNew()).AvisNumber);
            // Each booking row is ID, advice, invoice, date, amount, an empty field and True;
            // "59.50" becomes 59.5.
            Assert.Equal(new[] { "1|123456|10000001|" + March10 + "|119||True", "2|123456|10000002|" + March10 + "|59.5||True" },
                Rows(con.getBookingRecords("123456")));
            Assert.Equal(new object[] { 123456L, 59.5 }, Values(con.getInvoiceByNumber("10000002"), "AvisNummer", "Aviswert"));
            // Booked advices leave the temp table: only the flagged one is listed again, by either model. Its temp rows
            // keep their stored flags, without the rows deleted in the UI.
            Assert.Equal(2, con.getNumAvisTempRecords());
            AvisDocumentModelNew flagged = Assert.Single(con.getAvisTempDocumentsNew());
            flagged.AvisTable.Rows[1].Delete();
            Assert.Equal(new[] { false }, flagged.GetBookingTempData().Select(row => row.isValid));
            // The clerk types the advice number with a letter O in it: refused before anything is booked.
            flagged.AvisNumber = "12345O";
            flagged.Validate();
            Assert.Equal("Invalid Avis number", flagged.errorMsg);
            // A valid advice, 123458, is added so the older reader has something to book besides
            // the flagged 123457.
            con.InsertBookingTempRecord(new List<BookingTempData> { AvisRow("123458", "10000004", "11.90", true) });
            AvisDocumentModel older = Assert.Single(con.getAvisTempDocuments());
            Assert.Equal("123457", older.AvisNumber);
            older.AvisTable.Rows[1].Delete();
            Assert.Equal(new[] { false }, older.GetBookingTempData().Select(row => row.isValid));
            // Booking 123458 removed its one temp row, which leaves the two rows of 123457.
            Assert.Equal(2, con.getNumAvisTempRecords());
            Assert.Equal(1, con.getNumAvisRecords("123458"));
            // A row that can't be stored (an advice number misread as "12345O") is reported, not lost.
            Assert.Throws<FormatException>(() => con.InsertBookingTempRecord(new List<BookingTempData> { AvisRow("12345O", "10000006", "1.00", true) }));
            // The failed insert left no row behind.
            Assert.Equal(2, con.getNumAvisTempRecords());
        }

        [Fact]
        public void InvoicesAreEditedAndAddedWithAndWithoutDiscount()
        {
            AccessDbConnector con = TestDatabase.Create(Invoice + "('10000001','2000000001','2024-03-05',300,100,null,null);");
            // An ID of 1 edits the existing invoice, including renumbering it from 10000001 to
            // 10000011. An ID of -1 adds a new invoice, which gets ID 2.
            con.UpdateInvoice(1, 2000000009, 4500000009, new DateTime(2024, 3, 7), 400, 150.5, 123456, March20, 179.1, "7001", "10000001", "10000011");
            con.UpdateInvoice(-1, 2000000002, 4500000002, new DateTime(2024, 3, 8), 300, 80, null, null, null, "", "", "10000002");
            // This call edits invoice 2, just added, moving it to order 4500000001 with net 72,
            // discount 10 and document amount 80 (80 less 10 % is 72).
            con.UpdateInvoiceWithDiscount(2, 2000000002, 4500000001, new DateTime(2024, 3, 8), 300, 72, null, null, null, "", "10000002", 10, 80, "10000002");
            con.UpdateInvoiceWithDiscount(-1, 2000000003, 4500000001, new DateTime(2024, 3, 9), 110, 45, 123457, March20, 53.55, "7003", "", 10, 50, "10000003");
            // The list begins with an empty entry, followed by the numbers in ID order.
            Assert.Equal(new[] { "", "10000011", "10000002", "10000003" }, con.getUniqueInvoiceNumbers());
            // Advice numbers come back as long, and the edited invoice's TrackerDBSync is false.
            Assert.Equal(new object[] { "2000000009", new DateTime(2024, 3, 7), "4500000009", 400, 150.5, 123456L, March20, 179.1, "7001", false },
                Values(con.getInvoiceByNumber("10000011"), "SAPNummer", "Datum", "Bestellnummer", "Kostenstelle", "NettoSumme", "AvisNummer", "Kontoauszug",
                "Aviswert", "RechnungNrHI", "TrackerDBSync"));
            // The nulls passed for advice number, bank date and advice value are stored as DBNull.
            Assert.Equal(new object[] { "4500000001", 72.0, 10.0, 80.0, DBNull.Value, DBNull.Value },
                Values(con.getInvoiceByNumber("10000002"), "Bestellnummer", "NettoSumme", "Discount", "NettoSummeDoc", "AvisNummer", "Kontoauszug"));
            Assert.Equal(new object[] { 3, 110, 45.0, 10.0, 50.0, 123457L, "7003" }, Values(con.getInvoiceByNumber("10000003"),
                "ID", "Kostenstelle", "NettoSumme", "Discount", "NettoSummeDoc", "AvisNummer", "RechnungNrHI"));
        }

        [Fact]
        public void AvisEntriesAreAddedEditedAndDeletedWithTheirInvoices()
        {
            // The two temp rows of advice 123457 differ only in their source file, for the delete
            // at the end.
            AccessDbConnector con = TestDatabase.Create(Invoice + "('10000001','2000000001','2024-03-05',300,100,null,null),('10000002','2000000002','2024-03-06',300,50,null,null);" +
                "insert into BookingsTemp (SourceFilePath,RefNummer,RechnungsNummerHI,Datum,Transfersumme,PageNumber,IsValid) values " +
                "('a.pdf',123457,'10000001','2024-03-10','1.00',1,0),('b.pdf',123457,'10000001','2024-03-10','1.00',1,0);");
            // For an unknown advice number the table is empty but has the five booking columns, so
            // rows can be added with ID, date and last field left null.
            DataTable entry = con.getAvisByNumber("123456");
            entry.Rows.Add(null, "10000001", null, 119.0, null);
            entry.Rows.Add(null, "10000002", null, 20.0, null);
            // InsertNewAvisRecords dates every row March 10.
            con.InsertNewAvisRecords("123456", March10, entry);
            Assert.Equal(new[] { "", "123456" }, con.getUniqueAvisNumbers());
            Assert.Equal(2, con.getNumAvisRecords("123456"));
            Assert.Equal(1, con.getNumAvisRecordsByInvoiceNumber("10000001"));
            DataTable edit = con.getAvisByNumber("123456");
            // Rows are ID, invoice, date, amount and a flag, which is True for both here; below,
            // the row for 10000009, which has no invoice, shows False.
            Assert.Equal(new[] { "1|10000001|" + March10 + "|119|True", "2|10000002|" + March10 + "|20|True" }, Rows(edit));
            edit.Rows[0]["Avissumme"] = 100.0;
            edit.Rows[1].Delete();
            edit.Rows.Add(null, "10000009", null, 59.5, null);
            // UpdateAvisRecords writes the changed amount, deletes the removed row, adds the new
            // one as ID 3, and dates all kept rows March 11.
            con.UpdateAvisRecords(March11, edit, "123456");
            // UpdateKontauszug sets the bank statement date on the advice's invoices, as invoice
            // 10000001 shows below.
            con.UpdateKontauszug(March20, "123456");
            Assert.Equal(new[] { "1|10000001|" + March11 + "|100|True", "3|10000009|" + March11 + "|59.5|False" }, Rows(con.getAvisByNumber("123456")));
            // The edited amount 100 also reaches the invoice as its Aviswert.
            Assert.Equal(new object[] { 123456L, 100.0, March20 }, Values(con.getInvoiceByNumber("10000001"), "AvisNummer", "Aviswert", "Kontoauszug"));
            // The invoice of the deleted booking is cleared.
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value }, Values(con.getInvoiceByNumber("10000002"), "AvisNummer", "Aviswert"));
            // A misread advice number is looked up as it is and matches nothing.
            Assert.Empty(con.getAvisByNumber("12345O").Rows);
            Assert.False(con.IsAvisNumberAlreadyExsists("12345O"));
            // Called with the misread number, it returns without an exception.
            con.UpdateKontauszug(March5, "12345O");
            // Only the row from a.pdf is removed; the row from b.pdf stays.
            con.deleteTempAvisbyAvisNummer("123457", "a.pdf");
            Assert.Equal(1, con.getNumAvisTempRecords());
        }

        [Fact]
        public void BookingsMadeBeforeTheirInvoiceAreSyncedIntoIt()
        {
            // Booking 1 names invoice 10000001. Booking 2 names 10000009, for which no invoice
            // exists.
            AccessDbConnector con = TestDatabase.Create(Invoice + "('10000001','2000000001','2024-03-05',300,100,null,null);" +
                "insert into Bookings (AvisNummer,RechnungsNummer,Datum,Avissumme,Kontoauszug) values (123456,'10000001','2024-03-10',119,'2024-03-20'),(123456,'10000009','2024-03-10',20,null);");
            Assert.Equal(2, con.getNumBookingsNotSyncInvoice());
            // Both count as not synced, which the False in the last column shows.
            Assert.Equal(new[] { "1|123456|10000001|" + March10 + "|119|False", "2|123456|10000009|" + March10 + "|20|False" }, Rows(con.getBookingsNotSyncInvoice()));
            con.SyncBookingsWithInvoice();
            Assert.Equal(new object[] { 123456L, 119.0, March20 }, Values(con.getInvoiceByNumber("10000001"), "AvisNummer", "Aviswert", "Kontoauszug"));
            // Syncing copies the advice number, amount and bank date into invoice 10000001; the
            // booking without an invoice stays unsynced.
            Assert.Equal(1, con.getNumBookingsNotSyncInvoice());
        }

        [Fact]
        public void IblBookingsAreAddedAndEdited()
        {
            AccessDbConnector con = TestDatabase.Create();
            con.updateIBLBooking(-1, "90000001", 300, 400, 100.5, March5);
            DataTable added = con.getIBLBookingByRechnungsNummer("90000001");
            // The row is ID, number, date, debtor, recipient, amount, Booked and an empty
            // BookedDate.
            Assert.Equal(new[] { "1|90000001|" + March5 + "|300|400|100.5|False|" }, Rows(added));
            con.updateIBLBooking((int)added.Rows[0]["ID"], "90000001", 310, 420, 80, null);
            // Editing with a null date keeps March 5, while adding with a null date, below, leaves
            // the date empty.
            Assert.Equal(new[] { "1|90000001|" + March5 + "|310|420|80|False|" }, Rows(con.getIBLBookingByRechnungsNummer("90000001")));
            con.updateIBLBooking(-1, "90000002", 300, 400, 10, null);
            Assert.Equal(new[] { "2|90000002||300|400|10|False|" }, Rows(con.getIBLBookingByRechnungsNummer("90000002")));
        }

        [Fact]
        public void InternalNumbersAreStoredPerYearMonthAndCostCenter()
        {
            AccessDbConnector con = TestDatabase.Create();
            con.updateAnlegenRnNr(2024, 3, "ALD", 7001, 8001);
            con.updateAnlegenRnNr(2024, 3, "300", 7002, 0);
            // A second call for the same year, month and cost centre replaces the numbers rather
            // than adding a row.
            con.updateAnlegenRnNr(2024, 3, "ALD", 7003, 8003);
            con.updateAnlegenRnNr(2024, 3, "300", 7004, 0);
            Assert.Equal(new[] { "7003|8003" }, Rows(con.getRechnungsNummersForYearMonthCC(2024, 3, "ALD")));
            // The ALD number 0 given for cost centre 300 reads back empty.
            Assert.Equal(new[] { "7004|" }, Rows(con.getRechnungsNummersForYearMonthCC(2024, 3, "300")));
            Assert.Empty(con.getRechnungsNummersForYearMonthCC(2024, 4, "ALD").Rows);
        }

        [Fact]
        public void TrackerSyncAndBookingListsOfAdvices()
        {
            AccessDbConnector con = TestDatabase.Create("insert into Invoices (RechnungsNummer,SAPNummer,Datum,Kostenstelle,NettoSumme,AvisNummer,Kontoauszug) values " +
                "('10000001','2000000001','2024-03-05',300,100,123456,'2024-03-20'),('10000002','2000000002','2024-03-06',300,50,null,null)," +
                "('10000003','2000000003','2024-03-07',300,20,123457,null);" +
                "insert into Bookings (AvisNummer,RechnungsNummer,Datum,Avissumme) values (123456,'10000001','2024-03-10',119),(123456,'10000004','2024-03-10',20),(123457,'10000003','2024-03-11',23.8);");
            // Invoices 1 and 3 carry advice numbers and are listed as SAP number, bank date and
            // net; invoice 2 has none. Internal calls these non-public methods by reflection.
            Assert.Equal(new[] { "2000000001|" + March20 + "|100", "2000000003||20" }, Rows(Internal(con, "getTrackerUnsyncInvoices")));
            Internal(con, "resetTrackerSyncColumn");
            Assert.Empty(Internal(con, "getTrackerUnsyncInvoices").Rows);
            // After the reset both invoices show TrackerDBSync true, and BruttoSumme is compared
            // with net × 1.19 as computed in double.
            Assert.Equal(new object[] { true, 100 * 1.19, true, 20 * 1.19 },
                con.getInvoiceRecords("1,3").Rows.Cast<DataRow>().SelectMany(row => new[] { row["TrackerDBSync"], row["BruttoSumme"] }));
            // getBookingRecords takes a comma-separated list of advice numbers and returns all
            // three bookings.
            Assert.Equal(3, con.getBookingRecords("123456,123457").Rows.Count);
            // The summary adds up per advice: 119 + 20 = 139 for 123456.
            Assert.Equal(new[] { "123456|139", "123457|23.8" }, Rows(con.getBookingRecordsSummary("123456,123457")));
        }

        static GutschriftNewDocumentModel Gutschrift(GutschriftNewDocumentModel model, string number, string order, string costCenter)
        {
            model.PDFFilePath = number + ".pdf";
            model.InvoiceNumber = number;
            model.OrderNumber = order;
            model.DocumentDate = "05.03.2024";
            // For "10000001", Substring(4) is "0001", so the SAP number is "2000000001".
            model.SAPNumber = "200000" + number.Substring(4);
            model.CostCenter = costCenter;
            model.SummeNetto = "200.00";
            model.pageCount = 1;
            return model;
        }

        static BookingTempData AvisRow(string avis, string invoice, string amount, bool valid)
        {
            // The PDF path is the advice number plus .pdf, and every row is dated March 10.
            return new BookingTempData { pdfPath = avis + ".pdf", RefNummer = avis, RechnungsNummerHI = invoice, Transfersumme = amount,
                DatumAccessFormat = "2024-03-10", pageNumber = 1, isValid = valid };
        }

        static object[] Values(DataTable table, params string[] columns)
        {
            // Reads the first row only; an empty table throws.
            return columns.Select(column => table.Rows[0][column]).ToArray();
        }

        // Each row as its values joined by "|".
        static string[] Rows(DataTable table)
        {
            // DBNull joins as an empty string, and numbers and dates use the current culture, here
            // invariant, so the expectations build dates from DateTime values.
            return table.Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)).ToArray();
        }

        static DataTable Internal(AccessDbConnector con, string method)
        {
            // Finds a non-public parameterless instance method; its result is cast to DataTable,
            // and a method that returns nothing gives null.
            return (DataTable)typeof(AccessDbConnector).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(con, null);
        }

        static string[] Report(string name)
        {
            // "<today>" becomes today's date as yyyy-MM-dd, the form the report file names use.
            return File.ReadAllLines(Path.Combine(Reports, name.Replace("<today>", DateTime.Now.ToString("yyyy-MM-dd"))));
        }

        static object Field(Form form, string name)
        {
            // Reads a non-public instance field by name, which is how a form's controls are held.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static DataTable Grid(Form form, string name = "grdReportView")
        {
            // The report forms bind a DataTable, so the grid's DataSource is cast to one.
            return (DataTable)((DataGridView)Field(form, name)).DataSource;
        }

        // Shows a report form with March 2024 as its period (where it has one).
        static T Open<T>() where T : Form, new()
        {
            T form = new T();
            // Only forms with a dtStartDate field get the period, and they are taken to have
            // dtEndDate as well.
            if (typeof(T).GetField("dtStartDate", BindingFlags.NonPublic | BindingFlags.Instance) != null)
            {
                ((DateTimePicker)Field(form, "dtStartDate")).Value = March1;
                ((DateTimePicker)Field(form, "dtEndDate")).Value = March31;
            }
            // Showing makes the form and its controls visible, which PerformClick and grid editing
            // need.
            form.Show();
            return form;
        }

        // Clicks a button of the form, answering its dialogs as the user would: Yes, and the folder Reports.
        static void Click(Form form, string button)
        {
            // The timer ticks on this thread's message loop, which keeps running while a dialog
            // opened by the click is shown modally, so the handler can close each dialog;
            // disposing the timer after the click stops the answering.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
            {
                answer.Interval = 50;
                answer.Tick += delegate
                {
                    // A copy is iterated because closing a dialog changes Application.OpenForms;
                    // the report form itself is not modal and is skipped.
                    foreach (Form dialog in new ArrayList(Application.OpenForms))
                    {
                        if (!dialog.Modal)
                            continue;
                        // A modal form whose non-public owner field holds a FolderBrowserDialog is
                        // taken as the folder dialog: it gets the full Reports path and OK. Any
                        // other modal form gets Yes.
                        FieldInfo owner = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                        FolderBrowserDialog folder = owner == null ? null : owner.GetValue(dialog) as FolderBrowserDialog;
                        if (folder != null)
                            folder.SelectedPath = Path.GetFullPath(Reports);
                        // Setting DialogResult on a modal form closes it.
                        dialog.DialogResult = folder != null ? DialogResult.OK : DialogResult.Yes;
                    }
                };
                answer.Start();
                ((Button)Field(form, button)).PerformClick();
            }
        }
    }
}
