/*
 * Reads and writes invoice (Gutschrift) and advice (Avis) data in a Jet OLE DB database through
 * one OleDbConnection held in a field. ConnectToDatabase must run first to create that connection.
 * After that, nearly every method opens it (some only when closed, some unconditionally), runs
 * positional "?" commands and closes it again before returning. New data is first held in
 * InvoicesTemp and BookingsTemp; the get...TempDocuments methods wrap those rows in document
 * models, move valid ones into Invoices and Bookings, and return the rest. Bookings link to
 * invoices by RechnungsNummer, while the InvoiceUpdated, TrackerDBSync and Booked flags mark which
 * rows later passes still have to process.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace BridaTra
{
    /// <summary>
    /// All methods share the single con field, so methods that call each other (the temp-document
    /// loops) depend on the callee reopening a connection that another call has closed; the class
    /// keeps no other state.
    /// </summary>
    public class AccessDbConnector
    {
        /// <summary>
        /// Null until ConnectToDatabase runs; any data method called before that throws
        /// NullReferenceException on con.State or con.Open.
        /// </summary>
        System.Data.OleDb.OleDbConnection con = null;
        public void ConnectToDatabase() {
            // Only builds the connection object from OCRSettings.settings.DBPath and opens
            // nothing; each data method opens it itself. Calling this again replaces the object.
            con = new System.Data.OleDb.OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+OCRSettings.settings.DBPath+";Jet OLEDB:Database Password=<db-password>");
            
        }
        /// <summary>
        /// Only drops the reference without closing anything; every data method afterwards throws
        /// until ConnectToDatabase is called again.
        /// </summary>
        public void CloseDatabase() {
            con = null;
        
        }

        /// <summary>
        /// Converts a value for a numeric column. Non-strings pass through unchanged and null
        /// becomes DBNull. Strings are trimmed, a decimal comma becomes a point, and the result is
        /// parsed with the invariant culture, e.g. " 12,5 " → "12.5" → 12.5. An empty or
        /// non-numeric string makes double.Parse throw FormatException, and so does "1.234,56",
        /// which becomes "1.234.56".
        /// </summary>
        private static object NumericParameter(object value)
        {
            string text = value as string;
            if (text == null)
                return value ?? (object)System.DBNull.Value;
            return double.Parse(text.Trim().Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null becomes "" so the column receives an empty string rather than NULL; any other value
        /// goes through ToString.
        /// </summary>
        private static string TextParameter(object value)
        {
            return value == null ? "" : value.ToString();
        }
        /// <summary>
        /// Adds one row to Invoices and returns its new autonumber ID, or -1 when the insert fails.
        /// It accepts an open or a closed connection and leaves it closed on both the success and
        /// the insert-failure path.
        /// </summary>
        public int InsertInvoiceRecord(InvoiceData invData) {

            if (!(con.State == System.Data.ConnectionState.Open))
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            // NettoSumme must not be null here; the comma-to-point rewrite changes the caller's
            // InvoiceData object, not just the bound value.
            if (invData.NettoSumme.Contains(","))
                invData.NettoSumme = invData.NettoSumme.Replace(",", ".");
            // OleDb binds "?" placeholders by position and ignores the "@" names, so the
            // AddWithValue calls below must keep the order of this column list.
            string sql = "insert into Invoices (RechnungsNummer,SAPNummer,Datum,Bestellnummer,Kostenstelle,NettoSumme,Discount,NettoSummeDoc) values (?,?,?,?,?,?,?,?)";
            cmd.CommandText = sql;
            try
            {
                cmd.Parameters.AddWithValue("@RechnungsNummer", TextParameter(invData.InvNummer));
                cmd.Parameters.AddWithValue("@SAPNummer", TextParameter(invData.SAPNummer));
                cmd.Parameters.AddWithValue("@Datum", TextParameter(invData.DatumAccessFormat));
                cmd.Parameters.AddWithValue("@Bestellnummer", TextParameter(invData.Bestellnummer));
                // The numeric columns go through NumericParameter, so a blank or non-numeric
                // string throws inside this try and ends in the message box and the -1 return.
                cmd.Parameters.AddWithValue("@Kostenstelle", NumericParameter(invData.Kostenstelle));
                cmd.Parameters.AddWithValue("@NettoSumme", NumericParameter(invData.NettoSumme));
                cmd.Parameters.AddWithValue("@Discount", NumericParameter(invData.Discount));
                cmd.Parameters.AddWithValue("@NettoSummeDoc", NumericParameter(invData.NettoSummeDoc));
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                // The message carries the invoice number, exception text, stack trace and SQL. The
                // connection is closed before returning so the next call can open it again.
                System.Windows.Forms.MessageBox.Show("Gutschrift kann nicht in der Datenbank upgedatet werden '" + invData.InvNummer + "'.\n" + e.Message + "\n" + e.StackTrace + "\n" + sql);
                con.Close();
                return -1;
            }
            // The insert's eight parameters are removed so the identity query runs without them.
            cmd.Parameters.Clear();
            // @@identity yields the last autonumber produced on this same connection, so it has to
            // run before Close. The (int) unboxing requires the value to come back as an Int32.
            cmd.CommandText = "Select  @@identity";
            int i = (int)cmd.ExecuteScalar();
            con.Close();
            return i;            
        }

        /// <summary>
        /// Counts all rows in InvoicesTemp. Opens unconditionally, so the connection must be closed
        /// on entry; OleDbConnection.Open throws InvalidOperationException on an open connection.
        /// </summary>
        public int getNumInvoiceTempRecords() {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;


            string sql = "select count(*) from InvoicesTemp";
            cmd.CommandText = sql;
            int i = (int)cmd.ExecuteScalar();
            con.Close();
            return i;
        }

        /// <summary>
        /// Despite its name, inserts a new Invoices row exactly as InsertInvoiceRecord does and
        /// then deletes the InvoicesTemp row whose ID is oldInvNummer, which moves the row out of
        /// the temp table. Returns the new Invoices ID, or -1 when the insert fails, in which case
        /// the temp row is kept.
        /// </summary>
        public int UpdateInvoiceRecord(InvoiceData invData, string oldInvNummer)
        {
            if (!(con.State == System.Data.ConnectionState.Open))
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            if (invData.NettoSumme.Contains(","))
                invData.NettoSumme = invData.NettoSumme.Replace(",", ".");
            string sql = "insert into Invoices (RechnungsNummer,SAPNummer,Datum,Bestellnummer,Kostenstelle,NettoSumme,Discount,NettoSummeDoc) values (?,?,?,?,?,?,?,?)";
            cmd.CommandText = sql;
            try
            {
                cmd.Parameters.AddWithValue("@RechnungsNummer", TextParameter(invData.InvNummer));
                cmd.Parameters.AddWithValue("@SAPNummer", TextParameter(invData.SAPNummer));
                cmd.Parameters.AddWithValue("@Datum", TextParameter(invData.DatumAccessFormat));
                cmd.Parameters.AddWithValue("@Bestellnummer", TextParameter(invData.Bestellnummer));
                cmd.Parameters.AddWithValue("@Kostenstelle", NumericParameter(invData.Kostenstelle));
                cmd.Parameters.AddWithValue("@NettoSumme", NumericParameter(invData.NettoSumme));
                cmd.Parameters.AddWithValue("@Discount", NumericParameter(invData.Discount));
                cmd.Parameters.AddWithValue("@NettoSummeDoc", NumericParameter(invData.NettoSummeDoc));
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Gutschrift kann nicht in der Datenbank upgedatet werden '" + invData.InvNummer + "'.\n"
                    + e.Message + "\n" + e.StackTrace);
                con.Close();
                return -1;
            }
            cmd.Parameters.Clear();
            // The identity is read before the delete so the returned ID is that of the inserted
            // invoice.
            cmd.CommandText = "Select  @@identity";
            int i = (int)cmd.ExecuteScalar();
            // The temp row is found by numeric ID: "17" deletes ID 17, and null binds DBNull so
            // "ID = NULL" matches nothing. A non-numeric oldInvNummer throws FormatException here
            // while the new Invoices row stays in place.
            sql = "delete from InvoicesTemp where ID=?";
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@ID", NumericParameter(oldInvNummer));
            cmd.ExecuteNonQuery();
            con.Close();
            return i;
        }

        /// <summary>
        /// Stores one invoice in InvoicesTemp with IsValidated and IsUpdated fixed to false and
        /// returns its autonumber ID. Opens unconditionally, so the connection must be closed on
        /// entry.
        /// </summary>
        public int InsertInvoiceTempRecord(InvoiceTempData invTempData) {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;

            
            // Kostenstelle and NettoSumme are stored as text here, unlike in Invoices; only
            // Discount goes through NumericParameter. The eight placeholders match the eight
            // parameters in order, with the two literal false values between NettoSumme and
            // Discount.
            string sql = "insert into InvoicesTemp (SourceFilePath, InvNummer,SAPNummer,Datum,Bestellnummer,Kostenstelle,NettoSumme,IsValidated,IsUpdated,Discount) values (";

            sql += "?,?,?,?,?,?,?,false,false,?)";
            cmd.Parameters.AddWithValue("@SourceFilePath", TextParameter(invTempData.SourcePath));
            cmd.Parameters.AddWithValue("@InvNummer", TextParameter(invTempData.InvNummer));
            cmd.Parameters.AddWithValue("@SAPNummer", TextParameter(invTempData.SAPNummer));
            cmd.Parameters.AddWithValue("@Datum", TextParameter(invTempData.DatumAccessFormat));
            cmd.Parameters.AddWithValue("@Bestellnummer", TextParameter(invTempData.Bestellnummer));
            cmd.Parameters.AddWithValue("@Kostenstelle", TextParameter(invTempData.Kostenstelle));
            cmd.Parameters.AddWithValue("@NettoSumme", TextParameter(invTempData.NettoSumme));
            cmd.Parameters.AddWithValue("@Discount", NumericParameter(invTempData.Discount));
            // A new command has an empty CommandText, so += leaves it equal to sql.
            cmd.CommandText += sql;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception)
            {
                // The connection is closed and the provider's exception is rethrown unchanged.
                // Callers get an exception here, not the -1 that InsertInvoiceRecord returns.
                con.Close();
                throw;
            }
            cmd.Parameters.Clear();
            cmd.CommandText = "Select  @@identity";
            int i = (int)cmd.ExecuteScalar();
            con.Close();
            return i;       
        
        }
        /// <summary>
        /// For each booking, inserts a Bookings row and writes the booking's AvisNummer and amount
        /// into every Invoices row with the same RechnungsNummer. It sets InvoiceUpdated on the
        /// booking only when at least one invoice matched. Bookings left without that flag are
        /// picked up by SyncBookingsWithInvoice, which selects InvoiceUpdated = false. Accepts an
        /// open connection and closes it at the end.
        /// </summary>
        public void InsertBookingRecord(List<BookingData> bookDataList) {
            if (!(con.State == System.Data.ConnectionState.Open))
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            foreach (var bookData in bookDataList)
            {
                string sql = "insert into Bookings (AvisNummer,RechnungsNummer,Datum,Avissumme) values (";
                sql += "?,?,?,?)";
                // Each pass starts from an empty parameter collection. The four values follow the
                // placeholder order AvisNummer, RechnungsNummer, Datum, Avissumme.
                cmd.Parameters.Clear();
                // RefNummer and Transfersumme are numeric here, so a blank or non-numeric value
                // throws FormatException partway through the list, after earlier bookings have
                // already been written.
                cmd.Parameters.AddWithValue("@AvisNummer", NumericParameter(bookData.RefNummer));
                cmd.Parameters.AddWithValue("@RechnungsNummer", TextParameter(bookData.RechnungsNummerHI));
                cmd.Parameters.AddWithValue("@Datum", TextParameter(bookData.DatumAccessFormat));
                cmd.Parameters.AddWithValue("@Avissumme", NumericParameter(bookData.Transfersumme));
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                // The ID is read right after this booking's insert and before the invoice update,
                // so i refers to this booking.
                cmd.CommandText = "Select  @@identity";
                int i = (int)cmd.ExecuteScalar();

                // The parameters follow the placeholder order AvisNummer, Aviswert,
                // RechnungsNummer. Matching is by invoice number, so all invoices sharing that
                // number receive the same values.
                sql = "update Invoices set AvisNummer=?,Aviswert=? where RechnungsNummer = ?";
                cmd.Parameters.AddWithValue("@AvisNummer", NumericParameter(bookData.RefNummer));
                cmd.Parameters.AddWithValue("@Aviswert", NumericParameter(bookData.Transfersumme));
                cmd.Parameters.AddWithValue("@RechnungsNummer", TextParameter(bookData.RechnungsNummerHI));
                cmd.CommandText = sql;
                int updated = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                if (updated > 0) {
                    // i comes from @@identity as an integer, so it can be concatenated without
                    // quoting.
                    cmd.CommandText = "update Bookings set InvoiceUpdated = true where ID = "+i;
                    cmd.ExecuteNonQuery();
                }


            }
            
            con.Close();
        
        }

        /// <summary>
        /// Stores the lines of advices in BookingsTemp, one row per item. Opens unconditionally and
        /// closes on success. On the first failing row it closes and rethrows, and rows inserted
        /// before it remain.
        /// </summary>
        public void InsertBookingTempRecord(List<BookingTempData> bookTempDataList) {

            
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            foreach (var bookData in bookTempDataList)
            {
                // A missing RefNummer is set to "0" on the caller's object, so NumericParameter
                // stores 0 rather than NULL; a NULL value could never be matched by the "RefNummer
                // = ?" lookups in getAvisTempDocuments.
                if (bookData.RefNummer == null)
                    bookData.RefNummer = "0";
                string sql = "insert into BookingsTemp (SourceFilePath,RefNummer,RechnungsNummerHI,Datum,Transfersumme,PageNumber,IsValid) values (";
                sql += "?,?,?,?,?,?,?)";
                cmd.CommandText = sql;
                try
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@SourceFilePath", TextParameter(bookData.pdfPath));
                    cmd.Parameters.AddWithValue("@RefNummer", NumericParameter(bookData.RefNummer));
                    cmd.Parameters.AddWithValue("@RechnungsNummerHI", TextParameter(bookData.RechnungsNummerHI));
                    cmd.Parameters.AddWithValue("@Datum", TextParameter(bookData.DatumAccessFormat));
                    // Transfersumme is stored as text, while RefNummer and pageNumber go through
                    // NumericParameter and isValid is bound as the raw bool.
                    cmd.Parameters.AddWithValue("@Transfersumme", TextParameter(bookData.Transfersumme));
                    cmd.Parameters.AddWithValue("@PageNumber", NumericParameter(bookData.pageNumber));
                    cmd.Parameters.AddWithValue("@IsValid", bookData.isValid);
                    cmd.ExecuteNonQuery();
                }
                catch (System.Exception)
                {
                    con.Close();
                    throw;
                }

            }

            con.Close();

        }

        /// <summary>
        /// Sets TrackerDBSync to -1 on every invoice that has an Avisnummer and TrackerDBSync = 0,
        /// which is exactly the set getTrackerUnsyncInvoices returns. Running it after that read
        /// removes those rows from the next read. The update branch of UpdateInvoice and
        /// UpdateInvoiceWithDiscount sets TrackerDBSync back to 0.
        /// </summary>
        internal void resetTrackerSyncColumn()
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;


            string sql = "update Invoices set TrackerDBSync = -1 where TrackerDBSync = 0 and Avisnummer is NOT NULL";
            cmd.CommandText += sql;
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// Reads the invoices with an Avisnummer that are still at TrackerDBSync = 0;
        /// resetTrackerSyncColumn is what takes rows out of this set. Opens unconditionally.
        /// </summary>
        internal DataTable getTrackerUnsyncInvoices()
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select SAPNummer,Kontoauszug,NettoSumme from Invoices where Avisnummer is NOT NULL and TrackerDBSync = 0";
            // Fill leaves an already open connection open, so the explicit Close after it is what
            // closes the connection.
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
           DataTable invoiceTable = new DataTable();
           adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// idlist is placed verbatim inside the IN list, so it must already be comma-separated
        /// numeric IDs such as "3,7,12"; an empty string gives "in ()" and the query fails. Rows
        /// come from InvoicesCalc, not Invoices.
        /// </summary>
        public DataTable getInvoiceRecords(string idlist)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from InvoicesCalc where ID in ("+idlist+")";
            
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
           DataTable invoiceTable = new DataTable();
           adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// idlist is used as in getInvoiceRecords, here matched against Bookings.AvisNummer, e.g.
        /// "1001,1002".
        /// </summary>
        public DataTable getBookingRecords(string idlist)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from Bookings where AvisNummer in ("+idlist+")";

            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable bookingTable = new DataTable();
            adapter.Fill(bookingTable);
            con.Close();
            return bookingTable;
        }

        /// <summary>
        /// Returns one row per advice number with the total Avissumme of its bookings, ordered by
        /// number. Numbers in idlist with no bookings produce no row.
        /// </summary>
        public DataTable getBookingRecordsSummary(string idlist)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select AvisNummer, Sum(Avissumme) as Gesamt_Summe from Bookings where AvisNummer in (" + idlist + ") group by AvisNummer order by AvisNummer";

            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable bookingTable = new DataTable();
            adapter.Fill(bookingTable);
            con.Close();
            return bookingTable;
        }

        /// <summary>
        /// Sums NettoHI, NettoALD, BruttoHI and BruttoALD per ReportGroup and RechNrHi/RechNrALD
        /// pair, for rows whose Kontoauszug falls in the window and whose RechnungNrHI is still
        /// empty. Dates are written as Jet #MM/dd/yyyy# literals with the invariant culture, so the
        /// month always comes first. The upper bound is endDate plus one day, exclusive, so values
        /// carrying a time on endDate are still included.
        /// </summary>
        public DataTable getInvoicesForDates(System.DateTime startDate, System.DateTime endDate)
        {

            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select ReportGroup as CostCenter, sum(NettoHI) as NetHI, sum(NettoALD)as  NetALD, sum(BruttoHI) as Brutto_HI,sum(BruttoALD) as Brutto_ALD , RechNrHi, RechNrALD from InvoiceAnlegenNrView where Kontoauszug >= #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and Kontoauszug < #" + endDate.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and (RechnungNrHI is null or RechnungNrHI = '') and Kontoauszug is not null group by ReportGroup,RechNrHi, RechNrALD order by ReportGroup";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Writes RechNrHi (and for one group RechNrALD) from tbl back to Invoices. It reads the
        /// CostCenter, RechNrHi and RechNrALD columns, which are the aliases getInvoicesForDates
        /// produces, and uses that method's same Kontoauszug window and empty-RechnungNrHI filter.
        /// Once written, the updated invoices drop out of both queries.
        /// </summary>
        public void updateRechnungsNumHIForDates(System.DateTime startDate, System.DateTime endDate, DataTable tbl)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;

            foreach (DataRow row in tbl.Rows) {
                // Parameters are reset for every row. The HI number is always the first
                // placeholder.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@RechnungNrHI", row["RechNrHi"].ToString());
                // Any group other than "Drararen" is matched by Kostenstelle equal to the
                // CostCenter value, concatenated unquoted, so that value must be numeric.
                // "Drararen" instead covers every Kostenstelle from 100 to 200 and also sets
                // RechnungNrALD, bound as the second placeholder.
                if (!row["CostCenter"].ToString().Equals("Drararen"))
                cmd.CommandText = "update Invoices set RechnungNrHI = ? where Kontoauszug >= #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and Kontoauszug < #" + endDate.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and (RechnungNrHI is null or RechnungNrHI = '') and Kontoauszug is not null and Kostenstelle="+row["CostCenter"];
                else
                {
                    cmd.Parameters.AddWithValue("@RechnungNrALD", row["RechNrALD"].ToString());
                    cmd.CommandText = "update Invoices set RechnungNrHI = ?, RechnungNrALD = ? where Kontoauszug >= #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and Kontoauszug < #" + endDate.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and (RechnungNrHI is null or RechnungNrHI = '') and Kontoauszug is not null and Kostenstelle between 100 and 200";
                }
                
                // One update per row of tbl; a row whose invoices already received a number in an
                // earlier pass matches nothing, because of the empty-RechnungNrHI filter.
                cmd.ExecuteNonQuery();
            
            }


            con.Close();
            
        }

        /// <summary>
        /// Lists single invoices rather than totals. Unlike getInvoicesForDates it filters Datum
        /// with an inclusive BETWEEN on the bare dates, while still requiring an empty RechnungNrHI
        /// and a present Kontoauszug.
        /// </summary>
        public DataTable getInvoiceDataForReportForPeriod(System.DateTime startDate, System.DateTime endDate)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select RechnungsNummer,SAPNummer,Datum,Kostenstelle,NettoSumme,BruttoSumme from InvoiceAnlegenNrView where Datum between #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and (RechnungNrHI is null or RechnungNrHI = '') and Kontoauszug is not null order by kostenstelle,Datum,RechnungsNummer";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Returns every distinct RechnungsNummer as text with an empty string always first, so the
        /// list is never empty. Opens unconditionally.
        /// </summary>
        public List<string> getUniqueInvoiceNumbers() {
            List<string> numbersList = new List<string>();
            numbersList.Add("");
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select distinct RechnungsNummer from Invoices";
            System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // A NULL number turns into "" through DBNull.ToString, giving a second empty
                // entry.
                numbersList.Add(reader[0].ToString());
            }
            reader.Close();
            con.Close();
            return numbersList;
        }

        /// <summary>
        /// Returns all columns of every Invoices row with this number; null is looked up as "".
        /// Opens only when closed, so it may be entered with an open connection, but it always
        /// closes it.
        /// </summary>
        public DataTable getInvoiceByNumber(string rechnungsNummer)
        {
            if(con.State == ConnectionState.Closed)
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from Invoices where RechnungsNummer = ?";
            cmd.Parameters.AddWithValue("@RechnungsNummer", rechnungsNummer ?? "");
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invData = new DataTable();
            adapter.Fill(invData);
            con.Close();
            return invData;
        }


        /// <summary>
        /// Writes one invoice: id -1 inserts a new Invoices row, while any other id updates that
        /// row and resets TrackerDBSync to 0, so getTrackerUnsyncInvoices returns it again. The ten
        /// value parameters follow both the SET list and the insert column list, and the update
        /// adds ID as the eleventh to match its WHERE placeholder.
        /// </summary>
        public void UpdateInvoice(long id,long SAPNumber, long OrderNumber, System.DateTime datum, int costcenter, double netsum,long? avisnumber, System.DateTime? kont, double? aviswert, string rechhi, string invNummer, string newInvNummer){
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            var parameters = cmd.Parameters;
            // SAPNummer is bound as text and Datum as a yyyy-MM-dd string; the order number, cost
            // center and net sum keep their numeric types.
            parameters.Add(new System.Data.OleDb.OleDbParameter("@SAPNummer", SAPNumber.ToString()));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Datum", datum.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Bestellnummer", OrderNumber));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@kostenstelle", costcenter));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@NettoSumme", netsum));         
            // The nullable values get an explicit OleDbType and receive DBNull when empty, so a
            // null avisnumber, kont or aviswert writes NULL to the column.
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Avisnummer", System.Data.OleDb.OleDbType.BigInt)).Value = avisnumber.HasValue ? (object)avisnumber.Value : System.DBNull.Value;              
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Kontoauszug", System.Data.OleDb.OleDbType.Date)).Value = kont.HasValue? (object)kont.Value : System.DBNull.Value;
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Aviswert", System.Data.OleDb.OleDbType.Double)).Value = aviswert.HasValue ? (object)aviswert.Value : System.DBNull.Value;
            parameters.Add(new System.Data.OleDb.OleDbParameter("@RechnungNrHI", rechhi));
            // newInvNummer is the value written to RechnungsNummer, so the update branch can
            // rename an invoice.
            parameters.Add(new System.Data.OleDb.OleDbParameter("@RechnungsNummer", newInvNummer));
            if (id != -1)
            {
                parameters.Add(new System.Data.OleDb.OleDbParameter("@ID", id));
                cmd.CommandText = "update Invoices set SAPNummer = ?, Datum = ?, Bestellnummer = ?, Kostenstelle =?,NettoSumme = ?,Avisnummer = ?,Kontoauszug = ?, Aviswert = ?, RechnungNrHI = ?,RechnungsNummer = ?,TrackerDBSync=0 where ID = ?";
            }
            else {
                
               
                cmd.CommandText = "insert into Invoices(SAPNummer, Datum, Bestellnummer, Kostenstelle,NettoSumme ,Avisnummer ,Kontoauszug , Aviswert , RechnungNrHI, RechnungsNummer) values (?,?,?,?,?,?,?,?,?,?)";
            }
            cmd.ExecuteNonQuery();
            con.Close();
        
        }

        /// <summary>
        /// Works like UpdateInvoice and also writes Discount and NettoSummeDoc. That gives twelve
        /// value parameters, with ID as the thirteenth on update, and it too resets TrackerDBSync
        /// to 0 when updating.
        /// </summary>
        public void UpdateInvoiceWithDiscount(long id, long SAPNumber, long OrderNumber, System.DateTime datum, int costcenter, double netsum, long? avisnumber, System.DateTime? kont, double? aviswert, string rechhi, string invNummer, double discount, double nettosumdoc, string newInvNumber)
        {
             if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            var parameters = cmd.Parameters;
            parameters.Add(new System.Data.OleDb.OleDbParameter("@SAPNummer", SAPNumber.ToString()));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Datum", datum.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Bestellnummer", OrderNumber));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@kostenstelle", costcenter));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@NettoSumme", netsum));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Avisnummer", System.Data.OleDb.OleDbType.BigInt)).Value = avisnumber.HasValue ? (object)avisnumber.Value : System.DBNull.Value;     
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Kontoauszug", System.Data.OleDb.OleDbType.Date)).Value = kont.HasValue ? (object)kont.Value : System.DBNull.Value;
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Aviswert", System.Data.OleDb.OleDbType.Double)).Value = aviswert.HasValue ? (object)aviswert.Value : System.DBNull.Value;
            parameters.Add(new System.Data.OleDb.OleDbParameter("@RechnungNrHI", rechhi));
            // Discount and NettoSummeDoc sit between RechnungNrHI and RechnungsNummer here and in
            // both SQL texts; moving one without the others binds values to the wrong columns.
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Discount", discount));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@NettoSummeDoc", nettosumdoc));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@RechnungsNummer", newInvNumber));
            if (id != -1)
            {
                parameters.Add(new System.Data.OleDb.OleDbParameter("@ID", id));
                cmd.CommandText = "update Invoices set SAPNummer = ?, Datum = ?, Bestellnummer = ?, Kostenstelle =?,NettoSumme = ?,Avisnummer = ?,Kontoauszug = ?, Aviswert = ?, RechnungNrHI = ?, Discount = ?, NettoSummeDoc = ?,RechnungsNummer = ?,TrackerDBSync=0 where ID = ?";
            }
            else
            {
                cmd.CommandText = "insert into Invoices(SAPNummer, Datum, Bestellnummer, Kostenstelle,NettoSumme ,Avisnummer ,Kontoauszug , Aviswert , RechnungNrHI,Discount,NettoSummeDoc, RechnungsNummer) values (?,?,?,?,?,?,?,?,?,?,?,?)";
            }
            cmd.ExecuteNonQuery();
            con.Close();

        }



        /// <summary>
        /// Processes every InvoicesTemp row as a GutschriftNewDocumentModel. Valid documents go
        /// into Invoices through UpdateInvoiceRecord, which also deletes the temp row identified by
        /// InitInvNumber. Only the invalid documents are returned.
        /// </summary>
        public List<GutschriftNewDocumentModel> getInvoiceTempDocuments() {
        
            List<GutschriftNewDocumentModel> listInv = new List<GutschriftNewDocumentModel>();
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from InvoicesTemp";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable InvoiceTempTable = new DataTable();
            // The whole temp table is loaded into memory before the loop, so deleting temp rows
            // during the loop does not disturb the iteration.
            adapter.Fill(InvoiceTempTable);
            foreach (DataRow dr in InvoiceTempTable.Rows)
            {
                GutschriftNewDocumentModel newDoc = new GutschriftNewDocumentModel(dr);

                if (newDoc.ValidDocument)
                {
                    InvoiceData dataInv = newDoc.GetInvoiceData();
                    // UpdateInvoiceRecord closes the connection. Later iterations only touch
                    // in-memory rows and the next call reopens it, so the final Close may act on a
                    // closed connection, which OleDbConnection allows.
                    UpdateInvoiceRecord(dataInv,newDoc.InitInvNumber);
                }
                else
                    listInv.Add(newDoc);
            }
            con.Close();
            return listInv;
        }
        /// <summary>
        /// Runs the same pass as getInvoiceTempDocuments, using GutschriftDocumentModel for each
        /// temp row.
        /// </summary>
        public List<GutschriftDocumentModel> getInvoiceTempDocumentsOld(){
            List<GutschriftDocumentModel> listInv = new List<GutschriftDocumentModel>();
             if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from InvoicesTemp";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable InvoiceTempTable = new DataTable();
            adapter.Fill(InvoiceTempTable);
            foreach (DataRow dr in InvoiceTempTable.Rows)
            {
                GutschriftDocumentModel newDoc = new GutschriftDocumentModel(dr);
                if (newDoc.ValidDocument)
                {
                    InvoiceData dataInv = newDoc.GetInvoiceData();
                    UpdateInvoiceRecord(dataInv, newDoc.InitInvNumber);
                }
                else
                    listInv.Add(newDoc);
            }
            con.Close();
            return listInv;
        }



        /// <summary>
        /// Works like getUniqueInvoiceNumbers, but for Bookings.AvisNummer, and opens only when not
        /// already open.
        /// </summary>
        public List<string> getUniqueAvisNumbers() {
            List<string> numbersList = new List<string>();
            numbersList.Add("");
            if (!(con.State == System.Data.ConnectionState.Open))
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select distinct AvisNummer from Bookings";
            System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader();
            while (reader.Read()) {
                numbersList.Add(reader[0].ToString());
            }
            reader.Close();
            con.Close();
            return numbersList;
        }

        /// <summary>
        /// Lists the bookings of one advice number, with the number bound as text and null looked
        /// up as "".
        /// </summary>
        public DataTable getAvisByNumber(string avisNummer)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select ID,RechnungsNummer,Datum,Avissumme,InvoiceUpdated from Bookings where AvisNummer = ?";
            cmd.Parameters.AddWithValue("@AvisNummer", avisNummer ?? "");
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invData = new DataTable();
            adapter.Fill(invData);
            con.Close();
            return invData;
        }

        /// <summary>
        /// Returns true when at least one booking carries this advice number.
        /// </summary>
        public bool IsAvisNumberAlreadyExsists(string avisnummer)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select count(*) from Bookings where AvisNummer = ?";
            cmd.Parameters.AddWithValue("@AvisNummer", avisnummer ?? "");
            int i = (int)cmd.ExecuteScalar();
            con.Close();
            return (i>0);
            
        }

        /// <summary>
        /// Counts all BookingsTemp lines, not distinct advices. Opens unconditionally.
        /// </summary>
        public int getNumAvisTempRecords()
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;


            string sql = "select count(*) from BookingsTemp";
            cmd.CommandText = sql;
            int i = (int)cmd.ExecuteScalar();
            con.Close();
            return i;
        }

        /// <summary>
        /// Groups temp lines into advice documents by distinct SourceFilePath, RefNummer and Datum.
        /// For each group it loads its lines, validates the model and, when valid, writes bookings
        /// through InsertBookingRecord, then deletes that group's temp lines. Invalid documents are
        /// returned.
        /// </summary>
        public List<AvisDocumentModel> getAvisTempDocuments()
        {
            
            List<AvisDocumentModel> listAvis = new List<AvisDocumentModel>();
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select distinct SourceFilePath, RefNummer, Datum  from BookingsTemp";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable AvisTempTable = new DataTable();
            adapter.Fill(AvisTempTable);
            foreach (DataRow dr in AvisTempTable.Rows)
            {
                AvisDocumentModel newDoc = new AvisDocumentModel(dr);

                // The lines are renamed to invoicenumber, amount, pagenumber and isvalid before
                // being handed to the model, and arrive in ID order.
                cmd.CommandText = "Select RechnungsNummerHI as invoicenumber, Transfersumme as amount,PageNumber as pagenumber,IsValid as isvalid from BookingsTemp where SourceFilePath = ? and RefNummer = ? order by ID";
                // The command is reused for every group, so its parameters are cleared before
                // binding this group's two values, both as text.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@SourceFilePath", dr["SourceFilePath"].ToString());
                cmd.Parameters.AddWithValue("@RefNummer", dr["RefNummer"].ToString());
                // InsertBookingRecord and deleteTempAvisbyAvisNummer close the connection.
                // OleDbDataAdapter.Fill opens a closed connection for the fill and closes it
                // again, so the next group's query still runs.
                System.Data.OleDb.OleDbDataAdapter avisInvoiceTableAdapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
                DataTable avisInvoiceTable = new DataTable();
                avisInvoiceTableAdapter.Fill(avisInvoiceTable);
                newDoc.AvisTable = avisInvoiceTable;
                newDoc.Validate();
                if (newDoc.ValidDocument)
                {
                    List<BookingData> bData = newDoc.GetBookingData();
                    // Bookings are written before the temp lines are deleted, so an exception in
                    // InsertBookingRecord leaves the group's temp lines in place.
                    InsertBookingRecord(bData);
                    deleteTempAvisbyAvisNummer(newDoc.AvisNumber, newDoc.PDFFilePath);

                }
                else
                    listAvis.Add(newDoc);
            }
            con.Close();
            return listAvis;
        }
        /// <summary>
        /// Runs the same pass as getAvisTempDocuments, building AvisDocumentModelNew objects
        /// instead.
        /// </summary>
        public List<AvisDocumentModelNew> getAvisTempDocumentsNew()
        {

            List<AvisDocumentModelNew> listAvis = new List<AvisDocumentModelNew>();
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select distinct SourceFilePath, RefNummer, Datum  from BookingsTemp";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable AvisTempTable = new DataTable();
            adapter.Fill(AvisTempTable);
            foreach (DataRow dr in AvisTempTable.Rows)
            {
                AvisDocumentModelNew newDoc = new AvisDocumentModelNew(dr);

                cmd.CommandText = "Select RechnungsNummerHI as invoicenumber, Transfersumme as amount,PageNumber as pagenumber,IsValid as isvalid from BookingsTemp where SourceFilePath = ? and RefNummer = ? order by ID";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@SourceFilePath", dr["SourceFilePath"].ToString());
                cmd.Parameters.AddWithValue("@RefNummer", dr["RefNummer"].ToString());
                System.Data.OleDb.OleDbDataAdapter avisInvoiceTableAdapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
                DataTable avisInvoiceTable = new DataTable();
                avisInvoiceTableAdapter.Fill(avisInvoiceTable);
                newDoc.AvisTable = avisInvoiceTable;
                newDoc.Validate();
                if (newDoc.ValidDocument)
                {
                    List<BookingData> bData = newDoc.GetBookingData();
                    InsertBookingRecord(bData);
                    deleteTempAvisbyAvisNummer(newDoc.AvisNumber, newDoc.PDFFilePath);

                }
                else
                    listAvis.Add(newDoc);
            }
            con.Close();
            return listAvis;
        }

        /// <summary>
        /// Deletes all temp lines of one advice number from one source file; both values are bound
        /// as text and null becomes "".
        /// </summary>
        public void deleteTempAvisbyAvisNummer(string avisNummer, string sourcePath)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "delete from BookingsTemp where RefNummer = ? and SourceFilePath = ?";
            cmd.Parameters.AddWithValue("@RefNummer", avisNummer ?? "");
            cmd.Parameters.AddWithValue("@SourceFilePath", sourcePath ?? "");

          

           cmd.ExecuteNonQuery();
           con.Close();




        }

        /// <summary>
        /// Adds the Added rows of tbl as bookings of one advice and ignores rows in any other
        /// state. For each added row, every invoice with that RechnungsNummer receives the advice
        /// number and amount. The new booking's InvoiceUpdated records whether any invoice matched.
        /// </summary>
        public void InsertNewAvisRecords(string avisNummer, DateTime date, DataTable tbl)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            // An empty advice number is replaced by 99999999, while a null one throws
            // NullReferenceException at Equals.
            if (avisNummer.Equals("")) {
                avisNummer = "99999999";
             }


            foreach (DataRow row in tbl.Rows) {
                if (row.RowState == DataRowState.Added)
                {
                    // Avissumme is parsed after turning a comma into a point, e.g. "12,50" → 12.5.
                    // It is then written into the SQL with the invariant culture as 12.5, so the
                    // literal never contains a comma.
                    double transSum = double.Parse(row["Avissumme"].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    //Set Invoice Data from booking data
                    cmd.CommandText = "Update Invoices set Avisnummer = ?, Aviswert = " + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + " where RechnungsNummer = ?";
                    cmd.Parameters.Clear();
                    // The advice number goes through NumericParameter, so a non-numeric string
                    // throws FormatException here.
                    cmd.Parameters.AddWithValue("@AvisNummer", NumericParameter(avisNummer));
                    cmd.Parameters.AddWithValue("@RechnungsNummer", row["RechnungsNummer"].ToString());
                    bool b = cmd.ExecuteNonQuery() > 0;
                    // The insert has the same two placeholders in the same order as the update
                    // above, so it reuses the AvisNummer and RechnungsNummer already bound. The
                    // date is a quoted yyyy-MM-dd string and b is written as True or False.
                    cmd.CommandText = "Insert into Bookings(AvisNummer,RechnungsNummer,Datum,Avissumme,InvoiceUpdated) values (?,?,'" + date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'," + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", "+b.ToString()+")";
                                       
                    cmd.ExecuteNonQuery();
                }
            
            }
            
            con.Close();
             
        }

        /// <summary>
        /// Counts bookings that reference this invoice number; null is looked up as "".
        /// </summary>
        public int getNumAvisRecordsByInvoiceNumber(string invoiceNum)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;


            cmd.CommandText = "Select count(*) from Bookings where RechnungsNummer = ?";
            cmd.Parameters.AddWithValue("@RechnungsNummer", invoiceNum ?? "");

            int i = (int)cmd.ExecuteScalar();

            con.Close();
            
            return i;
        
        }

        /// <summary>
        /// Counts bookings under this advice number; null is looked up as "".
        /// </summary>
        public int getNumAvisRecords(string avisNum)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;

            
            cmd.CommandText = "Select count(*) from Bookings where AvisNummer = ?";
            cmd.Parameters.AddWithValue("@AvisNummer", avisNum ?? "");
            
            int i = (int)cmd.ExecuteScalar();

            con.Close();
            return i;

        }

        /// <summary>
        /// Saves an edited advice table. Each row's RowState decides whether its booking is
        /// inserted, deleted or rewritten, and the matching invoices are first linked to or
        /// unlinked from avisNummer. date becomes the Datum of every inserted or rewritten booking.
        /// </summary>
        public void UpdateAvisRecords(System.DateTime date, DataTable tbl, string avisNummer)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            
            
            foreach (DataRow row in tbl.Rows)
            {
                // A Deleted row's values can only be read through the Original version; reading
                // Current would throw DeletedRowInaccessibleException.
                DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
                double transSum = double.Parse(row["Avissumme", version].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                //Set Invoice Data from booking data; the invoice of a deleted booking is cleared
                cmd.CommandText = row.RowState == DataRowState.Deleted ? "Update Invoices set Avisnummer = Null, Aviswert = Null where Avisnummer = ? and RechnungsNummer = ?"
                    : "Update Invoices set Avisnummer = ?, Aviswert = " + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + " where RechnungsNummer = ?";
                // A deleted row unlinks its invoice only if the invoice still carries this advice
                // number; every other row sets Avisnummer and Aviswert. Both texts take AvisNummer
                // then RechnungsNummer, so the same two parameters serve either.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@AvisNummer", NumericParameter(avisNummer));
                cmd.Parameters.AddWithValue("@RechnungsNummer", row["RechnungsNummer", version].ToString());
                // b is true when any invoice row changed, and becomes InvoiceUpdated of an
                // inserted or rewritten booking.
                bool b = cmd.ExecuteNonQuery() > 0;

                if (row.RowState == DataRowState.Added)
                {
                    // Added and Deleted rows reuse the two parameters already bound, whose order
                    // matches both of these statements.
                    cmd.CommandText = "Insert into Bookings(AvisNummer,RechnungsNummer,Datum,Avissumme,InvoiceUpdated) values (?,?,'" + date.ToString("yyyy-MM-dd") + "'," + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", "+b.ToString()+")";
                }
                else if (row.RowState == DataRowState.Deleted)
                {
                    cmd.CommandText = "Delete from Bookings where AvisNummer = ? and RechnungsNummer = ?";
                }
                else if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Unchanged)
                {


                    // Modified and Unchanged rows are rewritten by their ID, so the parameters are
                    // replaced by the single RechnungsNummer placeholder. Unchanged rows are
                    // rewritten too, which puts the given date on every remaining booking of the
                    // advice.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@RechnungsNummer", row["RechnungsNummer", version].ToString());
                    cmd.CommandText = "update bookings set RechnungsNummer = ?, Datum = '" + date.ToString("yyyy-MM-dd") + "', Avissumme = " + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", InvoiceUpdated = "+b.ToString()+" where ID = " + row["ID"];
                }
                cmd.ExecuteNonQuery();




            }


            con.Close();
        }


        /// <summary>
        /// Counts bookings still waiting to be linked to an invoice, i.e. those
        /// SyncBookingsWithInvoice would process.
        /// </summary>
        public int getNumBookingsNotSyncInvoice() {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;


            cmd.CommandText = "Select count(*) from Bookings where InvoiceUpdated = false";

            int i = (int)cmd.ExecuteScalar();

            con.Close();
            return i;
        }


        /// <summary>
        /// Retries the invoice link for every booking with InvoiceUpdated = false, copying
        /// AvisNummer, Avissumme and the booking's Kontoauszug onto invoices with the same
        /// RechnungsNummer. A booking is marked done once at least one invoice was updated; the
        /// others stay false and are retried on the next call.
        /// </summary>
        public void SyncBookingsWithInvoice() {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select ID,AvisNummer,RechnungsNummer,Datum,Avissumme,Kontoauszug,InvoiceUpdated from Bookings where InvoiceUpdated = false";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable bookingTable = new DataTable();
            adapter.Fill(bookingTable);
            foreach (DataRow row in bookingTable.Rows)
            {
                double transSum = double.Parse(row["Avissumme"].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                //Set Invoice Data from booking data
                cmd = new System.Data.OleDb.OleDbCommand();
                cmd.Connection = con;
                // AvisNummer is concatenated unquoted and Aviswert in invariant form. Kontoauszug
                // is bound as a Date straight from the row, so a booking with NULL Kontoauszug
                // writes NULL onto the invoice.
                cmd.CommandText = "update Invoices set Avisnummer = " + row["AvisNummer"] + ", Aviswert = " + transSum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", Kontoauszug = ? where RechnungsNummer = ?";


                System.Data.OleDb.OleDbParameterCollection parameters = cmd.Parameters;
                parameters.Add(new System.Data.OleDb.OleDbParameter("@Kontoauszug", System.Data.OleDb.OleDbType.Date)).Value
                    = row["Kontoauszug"];
                parameters.AddWithValue("@RechnungsNummer", row["RechnungsNummer"].ToString());

                int updated = cmd.ExecuteNonQuery();
                if (updated > 0)
                {
                    cmd.CommandText = "update Bookings set InvoiceUpdated = true where ID = " + row["ID"];
                    cmd.ExecuteNonQuery();
                }
            
            }

            con.Close();
        }

        /// <summary>
        /// Makes the same selection as SyncBookingsWithInvoice without Kontoauszug, and only reads.
        /// </summary>
        public DataTable getBookingsNotSyncInvoice() {
            DataTable bookingTable = new DataTable();
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select ID,AvisNummer,RechnungsNummer,Datum,Avissumme,InvoiceUpdated from Bookings where InvoiceUpdated = false";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            
            adapter.Fill(bookingTable);
            con.Close();
            return bookingTable;
        }

        /// <summary>
        /// Sets Kontoauszug to date on every invoice and every booking carrying this advice number,
        /// as a Jet #MM/dd/yyyy# literal. The second statement uses a fresh command with its own
        /// parameter.
        /// </summary>
        public void UpdateKontauszug(DateTime date, string avisNummer)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();

            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;

            cmd.CommandText = "update Invoices set Kontoauszug = #" + date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# where Avisnummer = ?";
            cmd.Parameters.AddWithValue("@Avisnummer", avisNummer ?? "");
            cmd.ExecuteNonQuery();

            cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;

            cmd.CommandText = "update Bookings set Kontoauszug = #" + date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# where Avisnummer = ?";
            cmd.Parameters.AddWithValue("@Avisnummer", avisNummer ?? "");
            cmd.ExecuteNonQuery();
            con.Close();

        }


        /// <summary>
        /// For IBLBuchung, id -1 inserts a row including invoiceNumber and invoiceDate. Any other
        /// id changes only SchuldnerKS, EmpfaengerKS and Amount of that row and ignores
        /// invoiceNumber and invoiceDate. The three shared parameters come first, followed by ID or
        /// by number and date, matching each statement's placeholders.
        /// </summary>
        public void updateIBLBooking(long id, string invoiceNumber, int costCenterFrom, int costCenterTo, double sum, DateTime? invoiceDate) {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();

            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            var parameters = cmd.Parameters;
            
            parameters.Add(new System.Data.OleDb.OleDbParameter("@SchuldnerKS", costCenterFrom));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@EmpfaengerKS", costCenterTo));
            parameters.Add(new System.Data.OleDb.OleDbParameter("@Amount", sum));
            
            if (id != -1)
            {
                parameters.Add(new System.Data.OleDb.OleDbParameter("@ID", id));
                cmd.CommandText = "update IBLBuchung set SchuldnerKS = ?, EmpfaengerKS = ?, Amount = ? where ID = ?";
            }
            else {
                parameters.Add(new System.Data.OleDb.OleDbParameter("@Rechnungsnummer", invoiceNumber));
                // A null invoiceDate boxes to null, so ?? substitutes DBNull and the column gets
                // NULL.
                parameters.Add(new System.Data.OleDb.OleDbParameter("@InvoiceDate", (object)invoiceDate ?? System.DBNull.Value));
                cmd.CommandText = "insert into IBLBuchung(SchuldnerKS, EmpfaengerKS, Amount, Rechnungsnummer,InvoiceDate) values (?,?,?,?,?)";
            }
            cmd.ExecuteNonQuery();
            con.Close();
        }


        /// <summary>
        /// Returns all IBLBuchung rows for this invoice number; null is looked up as "".
        /// </summary>
        public System.Data.DataTable getIBLBookingByRechnungsNummer(string rechnungsNummer)
        {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select * from IBLBuchung where RechnungsNummer = ?";
            cmd.Parameters.AddWithValue("@RechnungsNummer", rechnungsNummer ?? "");
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invData = new DataTable();
            adapter.Fill(invData);
            con.Close();
            return invData;

        }


        /// <summary>
        /// Totals unbooked Amount per SchuldnerKS and EmpfaengerKS pair for InvoiceDate in the
        /// window. It uses the same exclusive endDate-plus-one-day bound as getInvoicesForDates.
        /// </summary>
        public System.Data.DataTable getIBLInvoicesForDates(System.DateTime startDate, System.DateTime endDate)
        {

            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select SchuldnerKS, EmpfaengerKS, sum(Amount) as NetSum from IBLBuchung where InvoiceDate >= #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + 
                "# and InvoiceDate < #" + endDate.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + 
                "# and Booked = false group by SchuldnerKS,EmpfaengerKS order by SchuldnerKS";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Lists the unbooked IBLBuchung rows with InvoiceDate in an inclusive BETWEEN on the bare
        /// dates.
        /// </summary>
        public DataTable getIBLInvoiceDataForReportForPeriod(System.DateTime startDate, System.DateTime endDate)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select Rechnungsnummer,InvoiceDate,SchuldnerKS,EmpfaengerKS,Amount from IBLBuchung where InvoiceDate between #" +
                startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                + "# and Booked = false order by SchuldnerKS,InvoiceDate,Rechnungsnummer";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Marks unbooked rows in the same BETWEEN window as getIBLInvoiceDataForReportForPeriod as
        /// Booked, with BookedDate set by Jet's Date() to the current date. Booked rows then drop
        /// out of both IBL queries.
        /// </summary>
        public void updateIBLBookingsForDates(DateTime startDate,DateTime endDate) {

            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "update IBLBuchung set Booked = true, BookedDate = Date() where InvoiceDate between #" +
                startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                + "# and Booked = false";
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// Computes the same totals as getInvoicesForDates, but selects by Datum with an inclusive
        /// BETWEEN and ignores both Kontoauszug and whether RechnungNrHI is set.
        /// </summary>
        internal DataTable getInvoicesForDatesIgnoreKontoauszug(DateTime startDate, DateTime endDate)
        {

            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select ReportGroup as CostCenter, sum(NettoHI) as NetHI, sum(NettoALD)as  NetALD, sum(BruttoHI) as Brutto_HI,sum(BruttoALD) as Brutto_ALD, RechNrHi, RechNrALD from InvoiceAnlegenNrView where Datum between #" 
                + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) 
                + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# group by ReportGroup, RechNrHi, RechNrALD order by ReportGroup";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Reads Invoices directly rather than the view, filtered only by Datum.
        /// </summary>
        internal DataTable getInvoiceDataForReportForPeriodIgnoreKontoauszug(DateTime startDate, DateTime endDate)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select RechnungsNummer,SAPNummer,Datum,Kostenstelle,NettoSumme from Invoices where Datum between #" 
                + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) 
                + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# order by kostenstelle,Datum,RechnungsNummer";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Limited to Kostenstelle 100 to 200; the view's RechNrALD is returned as RechnungNrALD.
        /// </summary>
        internal DataTable getInvoiceDataForReportForPeriodIgnoreKontoauszugALD(DateTime startDate, DateTime endDate)
        {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select RechnungsNummer,SAPNummer,Datum,kostenstelle,NettoALD,BruttoALD,RechNrALD as RechnungNrALD from InvoiceAnlegenNrView where Datum between #" 
                + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) 
                + "# and #" + endDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and kostenstelle between 100 and 200 order by kostenstelle,Datum,RechnungsNummer";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        /// <summary>
        /// Looks up the stored RechnungNrHI and RechnungNrALD for one year, month and cost center.
        /// Year and month are concatenated as integers, and the cost center is bound as text.
        /// </summary>
        public DataTable getRechnungsNummersForYearMonthCC(int year, int month, string costcenter)
        {
            if (!(con.State == System.Data.ConnectionState.Open))
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            cmd.CommandText = "Select RechnungNrHI,RechnungNrALD from InvoiceInternalMap where Year ="+year+" and month = "+month+" and CostCenter = ?";
            cmd.Parameters.AddWithValue("@CostCenter", costcenter ?? "");
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable rnTable = new DataTable();
            adapter.Fill(rnTable);
            con.Close();
            return rnTable;
        }

        /// <summary>
        /// Counts the InvoiceInternalMap rows for the year, month and cost center, then inserts one
        /// if none exist and updates otherwise. Only cost center "ALD" writes rnald as well; all
        /// others write just RechnungNrHI. A null costcenter binds "" but then throws
        /// NullReferenceException at costcenter.Equals.
        /// </summary>
        public void updateAnlegenRnNr(int year, int month, string costcenter, int rnhi, int rnald) {
            if (con.State == System.Data.ConnectionState.Closed)
                con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            // The single @CostCenter parameter is added once and serves the count, insert and
            // update, since each of these statements has exactly one placeholder.
            cmd.Parameters.AddWithValue("@CostCenter", costcenter ?? "");
            cmd.CommandText = "Select count(*) from InvoiceInternalMap where Year = " + year + " and month = " + month + " and costcenter = ?";
            int count = (int)cmd.ExecuteScalar();
            if (count == 0)
            {
                if (costcenter.Equals("ALD"))
                {
                    cmd.CommandText = "insert into InvoiceInternalMap([Year], [Month], CostCenter, RechnungNrHI, RechnungNrALD) values (" + year + "," + month + ",?," + rnhi + "," + rnald + ")";
                }
                else
                {
                    cmd.CommandText = "insert into InvoiceInternalMap([Year], [Month], CostCenter, RechnungNrHI) values (" + year + "," + month + ",?," + rnhi + ")";
}
                cmd.ExecuteNonQuery();
            }
            else {
                if (costcenter.Equals("ALD"))
                {
                    cmd.CommandText = "update InvoiceInternalMap set RechnungNrHI = " + rnhi + ", RechnungNrALD = " + rnald + " where [Year] = " + year + " and [Month] = " + month + " and costcenter = ?";
                }
                else
                {
                    cmd.CommandText = "update InvoiceInternalMap set RechnungNrHI = " + rnhi + " where [Year] = " + year + " and [Month] = " + month + " and costcenter = ?";
                }
                cmd.ExecuteNonQuery();
            
            }

            con.Close();
            
        
        }
        public DataTable getBuchhaltungsForDates(System.DateTime startDate, System.DateTime endDate)
        {

            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            // Groups by RechNrHI for Kontoauszug in the window, giving the NettoSumme total and
            // the total of NettoSumme times 1.19, each rounded to two decimals after summing. For
            // example, rows of 10 and 20 give NettoSumme 30 and BruttoSumme 35.7.
            cmd.CommandText = "Select RechNrHI as RechnungNrHI  , Round(sum(NettoSumme),2) as NettoSumme, Round(sum(NettoSumme * 1.19),2) as BruttoSumme  from InvoiceAnlegenNrView where Kontoauszug >= #" + startDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and Kontoauszug < #" + endDate.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and Kontoauszug is not null group by RechNrHi order by RechNrHi";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }

        public DataTable getInvoiceBookingVariance() {
            con.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.Connection = con;
            // Lists invoices with an advice where Difference = |round(BruttoSumme − Aviswert·(1 −
            // Discount/100), 2)| − round(Aviswert·Discount/100, 2) exceeds 0.02. For example,
            // BruttoSumme 119, Aviswert 100 and Discount 2 give |119 − 98| − 2 = 19, so the row is
            // listed; BruttoSumme 98 gives 0 − 2 = −2, so it is not. A NULL Discount makes the
            // expression NULL, so such invoices never appear.
            cmd.CommandText = "Select RechnungsNummer,Bestellnummer,Datum,Aviswert,Round(BruttoSumme,2) as BruttoSumme,Avisnummer, "+
                  "Abs(Round(BruttoSumme - (Aviswert * (1 - (Discount/100.0))),2)) - Round((Aviswert * (Discount/100.0)),2) as Difference from InvoicesCalc "+
                  "where Avisnummer is not null and Abs(Round(BruttoSumme - (Aviswert * (1 - (Discount/100.0))),2)) - Round((Aviswert * (Discount/100.0)),2) > 0.02 order by datum,Avisnummer";
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmd);
            DataTable invoiceTable = new DataTable();
            adapter.Fill(invoiceTable);
            con.Close();
            return invoiceTable;
        }


    }

}
