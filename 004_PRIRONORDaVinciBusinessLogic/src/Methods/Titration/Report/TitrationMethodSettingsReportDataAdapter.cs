/*
 * Turns a titration method's settings into printable strings for TitrationMethodSettingsReport.
 * The RFID mode is translated, and density and factor are read from the method's first item
 * template. The method must therefore hold at least one template, and that template must be an
 * ITitrationItemTemplate.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report
{
    public class TitrationMethodSettingsReportDataAdapter
    {
        private readonly ITitrationMethod _method;
        
        public TitrationMethodSettingsReportDataAdapter(ITitrationMethod method)
        {
            _method = method;
        }

        public string RfidMode
        {
            get { return _method.RfidMode.Translate(); }
        }

        public bool AreDensityAndFactorDefinable
        {
            // Any RFID mode other than Off makes density and factor printable.
            get { return _method.RfidMode != TitrationRfidMode.Off; }
        }

        public string Density
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ((ITitrationItemTemplate)_method.ItemTemplates[0]).Density, "g/ml"); }
        }

        public string Factor
        {
            get { return NumberHelper.ToString(((ITitrationItemTemplate)_method.ItemTemplates[0]).Factor); }
        }
    }
}
