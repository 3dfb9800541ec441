/*
 * A Citizen strip printer that reports the CLP 631 model and otherwise keeps all the behaviour of
 * StripPrinterCitizen.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterCitizenClp631 : StripPrinterCitizen
    {
        public StripPrinterCitizenClp631(IPrintQueue printQueue) : base(printQueue)
        { }

        public override StripPrinterModel Model
        {
            get { return StripPrinterModel.Clp631; }
        }
    }
}
