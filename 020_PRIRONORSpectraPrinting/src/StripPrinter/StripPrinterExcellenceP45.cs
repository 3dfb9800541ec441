/*
 * Sets up the P45 excellence model by filling the base class's incoming SICS descriptor list and
 * outgoing line patterns, then reporting P45 as Model. Incoming entries pair a command name with
 * an integer, and the XD family and ID also carry a second name. Outgoing entries are regular
 * expressions in verbatim strings, so a doubled quote stands for one literal quote character. The
 * one-argument constructor chains with a null worker.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterExcellenceP45 : StripPrinterExcellence
    {
        public StripPrinterExcellenceP45(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterExcellenceP45(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
            IncomingSicsCommands.Add(new SicsCommandDescriptor("I4", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("S", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("D", 1));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("DW", 1));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("I10", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("I11", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("DAT", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("TIM", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("P101", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("P102", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("C1", 2));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("TST1", 2));
            // The XD entries use the three-argument form with "XD" as the second argument, and ID
            // passes "ID" in that place.
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD1", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD3", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD4", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD5", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD6", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD7", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD8", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD10", "XD", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("ID", "ID", 0));

            // ES and EL are listed as outgoing patterns, but this constructor adds no incoming
            // descriptor for them.
            OutgoingCommands.Add(@"^ES$");
            OutgoingCommands.Add(@"^EL$");

            // Matches I4 A followed by one quoted string, which may be empty or hold any
            // characters, including further quotes.
            OutgoingCommands.Add(@"^I4 A "".*""$");
            OutgoingCommands.Add(@"^I4 I$");
            OutgoingCommands.Add(@"^S [SD] [0-9.]+ .+$");
            OutgoingCommands.Add(@"^S I$");
            OutgoingCommands.Add(@"^S +$");
            OutgoingCommands.Add(@"^S -$");
            OutgoingCommands.Add(@"^D A");
            OutgoingCommands.Add(@"^D I");
            OutgoingCommands.Add(@"^D L");
            OutgoingCommands.Add(@"^DW A");
            OutgoingCommands.Add(@"^DW I");
            OutgoingCommands.Add(@"^I10 A "".*""$");
            OutgoingCommands.Add(@"^I10 I");
            OutgoingCommands.Add(@"^I10 L");
            OutgoingCommands.Add(@"^I11 A "".*""$");
            OutgoingCommands.Add(@"^I11 I$");
            // Checks the date digit by digit: two-digit day and month fields with limited leading
            // digits and a four-digit year beginning with 20. Calendar validity is not checked.
            OutgoingCommands.Add(@"^DAT A [0-3][0-9] [01][0-9] 20[0-9][0-9]$");
            OutgoingCommands.Add(@"^DAT I$");
            OutgoingCommands.Add(@"^DAT L$");
            // Hours, minutes and seconds take two digits each; the first hour digit is limited to
            // 0 to 2, and the tens digit of minutes and seconds to 0 to 5.
            OutgoingCommands.Add(@"^TIM A [0-2][0-9] [0-5][0-9] [0-5][0-9]$");
            OutgoingCommands.Add(@"^TIM I$");
            OutgoingCommands.Add(@"^TIM L$");
            OutgoingCommands.Add(@"^P101 A$");
            OutgoingCommands.Add(@"^P101 I$");
            OutgoingCommands.Add(@"^P101 L$");
            OutgoingCommands.Add(@"^P102 A$");
            OutgoingCommands.Add(@"^P102 I$");
            OutgoingCommands.Add(@"^P102 L$");
            OutgoingCommands.Add(@"^C1 A$");
            OutgoingCommands.Add(@"^C1 "".*""$");
            OutgoingCommands.Add(@"^C1 B$");
            OutgoingCommands.Add(@"^C1 L$");
            OutgoingCommands.Add(@"^C1 I$");
            OutgoingCommands.Add(@"^TST1 A "".*""$");
            OutgoingCommands.Add(@"^TST1 "".*""$");
            OutgoingCommands.Add(@"^TST1 B$");
            OutgoingCommands.Add(@"^TST1 L$");
            OutgoingCommands.Add(@"^TST1 I$");
            OutgoingCommands.Add(@"^XD1 A "".*""$");
            OutgoingCommands.Add(@"^XD1 I$");
            // One character class covers XD3, XD4 and XD5, so these three share the next four
            // patterns.
            OutgoingCommands.Add(@"^XD[345] [SD] [0-9.]+ .+ [0-9]+ [0-9]+ [0-9-]+ [0-5]$");
            OutgoingCommands.Add(@"^XD[345] I$");
            OutgoingCommands.Add(@"^XD[345] +$");
            OutgoingCommands.Add(@"^XD[345] -$");
            OutgoingCommands.Add(@"^XD6 A "".*""$");
            OutgoingCommands.Add(@"^XD6 I$");
            OutgoingCommands.Add(@"^XD7 B [01]$");
            // XD7 and XD8 take three quoted strings after A, and a single 0 or 1 after B or E.
            OutgoingCommands.Add(@"^XD7 A "".*"" "".*"" "".*""$");
            OutgoingCommands.Add(@"^XD7 E [01]$");
            OutgoingCommands.Add(@"^XD7 I$");
            OutgoingCommands.Add(@"^XD8 B [01]$");
            OutgoingCommands.Add(@"^XD8 A "".*"" "".*"" "".*""$");
            OutgoingCommands.Add(@"^XD8 E [01]$");
            OutgoingCommands.Add(@"^XD8 I$");
            OutgoingCommands.Add(@"^XD10 A "".*""$");
            OutgoingCommands.Add(@"^XD10 I$");
            OutgoingCommands.Add(@"^ID A "".*""$");
            OutgoingCommands.Add(@"^ID I$");
        }
        public override StripPrinterModel Model { get { return StripPrinterModel.P45; } }
    }
}
