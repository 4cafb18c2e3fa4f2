using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

namespace BridaTra
{
    /// <summary>
    /// Settings for the OCR models and the database connector, read from App.config with the same
    /// keys as frmMain.LoadSettings plus the output and Avis folders, the digit count of the new
    /// invoice numbers and the discounts per order number.
    /// </summary>
    public class OCRSettings
    {
        public static Settings settings;

        public static void LoadSettings()
        {
            settings = new Settings();
            settings.DBPath = ConfigurationManager.AppSettings["DBPath"];
            settings.numDigitsInvoice = int.Parse(ConfigurationManager.AppSettings["invoicenumdigits"]);
            settings.numDigitsOrder = int.Parse(ConfigurationManager.AppSettings["ordernumdigits"]);
            settings.numDigitsSAP = int.Parse(ConfigurationManager.AppSettings["sapnumdigits"]);
            settings.numDigitsCostCenter = int.Parse(ConfigurationManager.AppSettings["costcenternumdigits"]);
            settings.numDigitsAvis = int.Parse(ConfigurationManager.AppSettings["avisnumdigits"]);
            settings.numDigitsNewInvoice = int.Parse(ConfigurationManager.AppSettings["newinvoicenumdigits"]);
            settings.CostCenters = new ArrayList(ConfigurationManager.AppSettings["CostCenters"].Split(','));
            settings.tempPath = ConfigurationManager.AppSettings["tempPath"];
            settings.OutputDocPath = ConfigurationManager.AppSettings["OutputDocPath"];
            settings.AvisDocPath = ConfigurationManager.AppSettings["AvisDocPath"];
            // "order:percent" pairs separated by commas, e.g. "4500123456:10,4500654321:2.5".
            settings.discounts = new Dictionary<string, float>();
            foreach (string pair in ConfigurationManager.AppSettings["discounts"].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(':');
                settings.discounts[parts[0].Trim()] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }
    }
}
