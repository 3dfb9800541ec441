/*
 * Prints a label code on a Citizen strip printer as a single line, after passing it through the
 * special-character replacement supplied by the printer. On success the code is logged at debug
 * level as it was before replacement.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    internal class LabelPrintTaskCitizen : StripPrintTask
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabelPrintTaskCitizen));
        private readonly string _code;
        private readonly Func<string, string> _replaceSpecialCharacters;

        public LabelPrintTaskCitizen(IStripPrinter printer, string code, StripPrinterCodePage codePage, Func<string, string> replaceSpecialCharacters) : base(printer, codePage)
        {
            _code = code.ThrowIfNull("code");
            _replaceSpecialCharacters = replaceSpecialCharacters;
        }

        /// <summary>
        /// Without a replacement function the code is passed through an identity function, so it is
        /// printed exactly as given.
        /// </summary>
        public LabelPrintTaskCitizen(IStripPrinter printer, string code, StripPrinterCodePage codePage) : this(printer, code, codePage, x => x) { }

        protected override PrintTaskResult Print(IPrintTaskControl printTaskControl, IPrinterPort port)
        {
            string codeToPrint = _replaceSpecialCharacters(_code);
            PrintTaskResult printResult = PrintLine(printTaskControl, port, codeToPrint);
            if (printResult != PrintTaskResult.Success)
            {
                return printResult;
            }

            Logger.DebugFormat("Label printed: {0}", _code);
            return PrintTaskResult.Success;
        }
    }
}
