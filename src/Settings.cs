using System.Collections;
using System.Collections.Generic;

namespace BridaTra
{
    /// <summary>
    /// Values read from App.config: database path, digit counts of the recognised numbers,
    /// valid cost centres, folders and discounts per order number.
    /// </summary>
    public class Settings
    {
        public string DBPath;
        public int numDigitsInvoice;
        public int numDigitsOrder;
        public int numDigitsSAP;
        public int numDigitsCostCenter;
        public int numDigitsAvis;
        public int numDigitsNewInvoice;
        public ArrayList CostCenters;
        public string tempPath;
        public string OutputDocPath;
        public string AvisDocPath;
        /// <summary>
        /// Discount in percent, keyed by order number.
        /// </summary>
        public Dictionary<string, float> discounts;
    }
}
