namespace BridaTra
{
    /// <summary>
    /// Entity that represents BookingData
    /// Useful for readability.
    /// </summary>
    public class BookingData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BookingData()
        {

        }
        #region Properties

        /// <summary>
        /// Avis Number
        /// </summary>
        public string RefNummer { get; set; }

        /// <summary>
        /// Rechnung Nummer
        /// </summary>
        public string RechnungsNummerHI { get; set; }

        /// <summary>
        /// Avis Date
        /// </summary>
        public string Datum { get; set; }

        /// <summary>
        /// Rechnung Betrag
        /// </summary>
        public string Transfersumme { get; set; }

        /// <summary>
        /// Avis Date in yyyy-MM-dd format
        /// </summary>
        public string DatumAccessFormat { get; set; }

        #endregion
    }

    /// <summary>
    /// Entity that represents TempBookingData
    /// This is basically used to save booking data to temp table
    /// </summary>
    public class BookingTempData
    {
        #region Properties

        /// <summary>
        /// Avis Number
        /// </summary>
        public string RefNummer { get; set; }

        /// <summary>
        /// Rechnung Nummer
        /// </summary>
        public string RechnungsNummerHI { get; set; }

        /// <summary>
        /// Avis Date
        /// </summary>
        public string Datum { get; set; }

        /// <summary>
        /// Rechnung Betrag
        /// </summary>
        public string Transfersumme { get; set; }

        /// <summary>
        /// Avis Date in yyyy-MM-dd format
        /// </summary>
        public string DatumAccessFormat { get; set; }

        /// <summary>
        /// PDF absolute path
        /// </summary>
        public string pdfPath { get; set; }

        /// <summary>
        /// page numbber in PDF where the booking data row is processed
        /// </summary>
        public int pageNumber { get; set; }

        /// <summary>
        /// is rechnung has both nummer.betrag and validation is ok.
        /// </summary>
        public bool isValid { get; set; }

        /// <summary>
        /// Avis is valid for form input RefNummer
        /// </summary>
        public bool ValidRefNummer { get; set; }

        /// <summary>
        /// Rrchnung nummer is valid for form input RechnungsNummerHI
        /// </summary>
        public bool ValidRechnungsNummerHI { get; set; }

        /// <summary>
        /// Avis Date is valid for form input Datum
        /// </summary>
        public bool ValidDatum { get; set; }

        /// <summary>
        /// Rrchnung betrag is valid for form input Transfersumme
        /// </summary>
        public bool ValidTransfersumme { get; set; }

        /// <summary>
        /// PDF absolute path
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// temporary property for retraining
        /// </summary>
        public int uid { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public BookingTempData()
        {

        }

    }
}
