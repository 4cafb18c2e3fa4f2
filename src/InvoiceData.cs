/*
 * Two plain data holders for invoice fields with no logic of their own: both keep the values as
 * strings, and the second also has a validity flag for each field, plus uid, SourcePath and
 * Discount.
 */
using System;
using System.Data.OleDb;

namespace BridaTra
{
    /// <summary>
    /// All properties are auto-implemented and start as null, except Discount, which starts at 0.
    /// </summary>
    public class InvoiceData
    {
        public InvoiceData()
        {
        }

        public String InvNummer
        {get;set;}

        public String SAPNummer
        { get; set; }

        public String Datum
        { get; set; }

        public String Bestellnummer
        { get; set; }

        public String Kostenstelle
        { get; set; }

        public String NettoSumme
        { get; set; }
        /// <summary>
        /// Kept separately from Datum, and nothing here derives one from the other, so callers must
        /// set both.
        /// </summary>
        public string DatumAccessFormat
        { get; set; }

        public float Discount
        { get; set; }

        public String NettoSummeDoc
        {get;set;}
    }

    public class InvoiceTempData
    {
        public InvoiceTempData()
        {
        }
        public String InvNummer
        {get;set;}
        public String SAPNummer
        { get; set; }
        public String Datum
        { get; set; }

        public String DatumAccessFormat
        { get; set; }
        public String Bestellnummer
        { get; set; }
        public String Kostenstelle
        { get; set; }
        public String NettoSumme
        { get; set; }

        /// <summary>
        /// Each Valid flag defaults to false and is set on its own; nothing here links a flag to
        /// its value.
        /// </summary>
        public bool ValidInvNummer
        {get;set;}
        public bool ValidSAPNummer
        { get; set; }
        public bool ValidDatum
        { get; set; }
        public bool ValidBestellnummer
        { get; set; }
        public bool ValidKostenstelle
        { get; set; }
        public bool ValidNettoSumme
        { get; set; }
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        public Int32 uid
        { get; set; }
        public string SourcePath
        { get; set; }
        public float Discount
        { get; set; }
    }


}
