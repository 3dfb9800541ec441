/*
 * Wraps a stored PeripheralEntity as a configurable printer and turns print requests into jobs on
 * a model-specific driver. The constructor picks that driver from Model. Setters write through to
 * the entity and record each real change; output-related setters also re-run
 * UpdatePrinterProperties so the driver's code page follows the entity. On reconnect, a connector
 * chosen by the connection type opens an IPrinterPort, and the Connection setter hands that port
 * to the driver and releases the old one. Static factories build pre-filled entities for detected
 * USB and FTDI devices and for paired Bluetooth and network printers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.Communication.Serial;
    using PRIRONOR.Spectra.OperatingSystemInterface;
    using PRIRONOR.Spectra.Printing;
    using PRIRONOR.Spectra.Printing.StripPrinter;

    using StripPrinterModel = PRIRONOR.Spectra.Printing.StripPrinter.StripPrinterModel;


    /// <summary>
    /// Represents a printer device, either connected using USB, Ethernet or serial port.
    /// </summary>
    public class Printer : Peripheral, IPrinter, IRs232Peripheral, IUsbPeripheral, IEndOfLineConfiguration, INetworkPeripheral
    {
        /// <summary>
        /// These two constants prefix the label commands built in GenerateCutLabelCommand and
        /// searched for in PrintTextAndCut; "\x02" and "\x1B" are the ASCII STX and ESC control
        /// characters.
        /// </summary>
        private const string STX = "\x02";
        private const string ESC = "\x1B";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Printer));

        /// <summary>
        /// This constant and the next are passed only to SerialPrinterBufferPort. Both the
        /// Bluetooth and the USB connector build that buffered port for PrinterModel.P52 instead of
        /// a plain SerialPrinterPort.
        /// </summary>
        private const int P52WriteLineSpeedInMs = 750;
        private const int P52NumberOfQueuedLinesBeforePrintLineIsBlocking = 100;

        /// <summary>
        /// These two constants form the only USB vendor/product pair that IsSupported accepts;
        /// CreateUsbDevice turns that pair into a ClS631 label printer.
        /// </summary>
        private const int CitizenVendorId = 7568;
        private const int CitizenClp631ProductId = 8246;

        /// <summary>
        /// Fallback serial settings: 19200 baud, 8 data bits, no parity, one stop bit, XON/XOFF and
        /// CRLF line ends. The Baudrate, Bits, Parity, StopBits and Handshake getters return these
        /// when the entity column is null, so an unconfigured printer's Mode reads as
        /// Rs232Mode.No8.
        /// </summary>
        public static readonly SerialPortConfig DefaultSerialPortConfig = new SerialPortConfig
                                                                               {
                                                                                   Baudrate = 19200,
                                                                                   Parity = Parity.None,
                                                                                   DataBits = 8,
                                                                                   StopBits = StopBits.One,
                                                                                   NewLine = "\r\n",
                                                                                   Handshake = Handshake.XOnXOff
                                                                               };

        /// <summary>
        /// SetGutenbergP5XSerialPortConfiguration copies these values into the entity for the
        /// FTDI-attached P52, P56 and P58; field for field they equal DefaultSerialPortConfig.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly ISerialPortConfig GutenbergP5XSerialPortConfig = new SerialPortConfig
                                                                                   {
                                                                                       Baudrate = 19200,
                                                                                       Parity = Parity.None,
                                                                                       DataBits = 8,
                                                                                       StopBits = StopBits.One,
                                                                                       NewLine = "\r\n",
                                                                                       Handshake = Handshake.XOnXOff
                                                                                   };

        /// <summary>
        /// Model-specific driver built once in the constructor. It stays null for any model that
        /// the constructor's switch does not list, such as Generic. Print, code-page and capability
        /// calls all go through it. Because the field is volatile, other threads read the latest
        /// reference.
        /// </summary>
        private volatile IStripPrinter _printer;

        /// <summary>
        /// Backing field of Connection; it is null while no port is open. OnReconnect and
        /// OnDisconnect change it while holding lock(this).
        /// </summary>
        private volatile IPrinterPort _printerPort;

        /// <summary>
        /// Resolves the shared IPrintQueue from the service locator and gives it to the driver that
        /// matches Model. The driver is created only here, so setting Model later changes the
        /// entity but not _printer.
        /// </summary>
        internal Printer(PeripheralEntity entity)
            : base(entity)
        {
            var printQueue = ServiceLocator.Default.GetInstance<IPrintQueue>();

            switch (Model)
            {
                case PrinterModel.P52:
                    _printer = new StripPrinterGutenbergP52(printQueue);
                    break;
                case PrinterModel.P42:
                    _printer = new StripPrinterExcellenceP42(printQueue);
                    break;
                case PrinterModel.P56:
                    _printer = new StripPrinterGutenbergP56(printQueue);
                    break;
                case PrinterModel.P58:
                    _printer = new StripPrinterGutenbergP58(printQueue);
                    break;
                case PrinterModel.ClS631:
                    _printer = new StripPrinterCitizenClp631(printQueue);
                    break;
                default:
                    break;
            }

            // This call must come after the switch because it reads _printer; for a strip printer
            // that has no driver it returns early.
            UpdatePrinterProperties();
        }

        /// <summary>
        /// Gets or sets the <see cref="Printer"/> category.
        /// </summary>
        /// <value>
        /// The <see cref="Printer"/> category.
        /// </value>
        public PrinterCategory Category
        {
            get
            {
                // A null column yields (PrinterCategory)0, the enum's default value, instead of
                // throwing.
                return (PrinterCategory)(Entity.PrintCategory ?? default(int));
            }

            set
            {
                // The setters below all follow this pattern. They compare the new value with the
                // current effective value, fallbacks included. Only on a real difference do they
                // write the entity and call RegisterChange with the old and new values.
                PrinterCategory oldValue = Category;
                if (value != oldValue)
                {
                    Entity.PrintCategory = (int)value;
                    RegisterChange("Category", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Printer"/> model.
        /// </summary>
        /// <value>
        /// The <see cref="Printer"/> model.
        /// </value>
        /// <exception cref="InvalidOperationException">If printer is attached.</exception>
        public PrinterModel Model
        {
            get
            {
                return (PrinterModel)Entity.Model;
            }

            set
            {
                PrinterModel oldValue = Model;
                if (value != oldValue)
                {
                    // The driver and any open port were set up for the current model, so a change
                    // is refused while the printer is attached.
                    if (IsAttached)
                    {
                        throw new InvalidOperationException("Attached printer model cannot be changed!");
                    }

                    Entity.Model = (int)value;
                    RegisterChange("Model", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [allow category change].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow category change]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCategoryChange
        {
            get
            {
                // Only these two models may switch category, and both have label branches in
                // PrintTestPage and UpdatePrinterProperties.
                return Model == PrinterModel.P56 || Model == PrinterModel.P58;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                // A null column counts as enabled.
                return Entity.IsEnabled ?? true;
            }

            set
            {
                var oldValue = IsEnabled;
                if (value != oldValue)
                {
                    Entity.IsEnabled = value;
                    // Unlike the other setters, this one passes a fourth argument, true, to
                    // RegisterChange.
                    RegisterChange("IsEnabled", oldValue, value, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IPrinterPort" /> the <see cref="Printer" /> is connected on.
        /// </summary>
        /// <remarks>
        /// It's very important to dispose the old port in order to close the FileStream or SerialPort.
        /// </remarks>
        private IPrinterPort Connection
        {
            get
            {
                return _printerPort;
            }

            set
            {
                // The check is by reference, so assigning the current port again does nothing. A
                // different port is first wired into the driver and driver settings are refreshed;
                // only then is the previous port released.
                if (!ReferenceEquals(value, _printerPort))
                {
                    IPrinterPort oldPrinterPort = _printerPort;
                    _printerPort = value;
                    // The driver writes to whatever port is assigned here; assigning null leaves
                    // it without a port.
                    _printer.PrinterPort = value;
                    UpdatePrinterProperties();

                    // ReleaseResources first disposes the virtual serial port under a
                    // SerialPrinterPort, then disposes the port itself. It logs an IOException as
                    // a warning instead of rethrowing it.
                    ReleaseResources(oldPrinterPort);
                }
            }
        }

        /// <summary>
        /// Every access returns a new connector chosen by the entity's connection type, so
        /// OnDisconnect calls Disconnect on a fresh instance, not on the one that connected. Rs232
        /// and Ftdi entities share the USB connector, which opens them as virtual serial ports.
        /// </summary>
        private IPrinterConnector PrinterConnector
        {
            get
            {
                var connectionType = (ConnectionType)Entity.ConnectionType;
                switch (connectionType)
                {
                    case ConnectionType.Usb:
                    case ConnectionType.Rs232:
                    case ConnectionType.Ftdi:
                        return new UsbPrinterConnector();
                    case ConnectionType.Ethernet:
                        return new NetworkPrinterConnector();
                    case ConnectionType.Bluetooth:
                        // The remote device is rebuilt from NetName and UsbSerialNumber, the
                        // fields in which CreateBluetoothPrinter stores the device's name and
                        // serial number.
                        return new BluetoothPrinterConnector(DaVinciBluetoothRemoteDevice.Create(Entity.NetName, Entity.UsbSerialNumber));
                    default:
                        // An unhandled connection type throws here, so the error surfaces from
                        // both OnReconnect and OnDisconnect.
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No suitable printer connector has been found for connection type {0}", connectionType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Printer"/> character set.
        /// </summary>
        /// <value>
        /// The <see cref="Printer"/> character set.
        /// </value>
        public CharacterSet CharacterSet
        {
            get
            {
                // The fallback depends on the model: P52, P56 and P58 use Latin1, and every other
                // model uses CharacterSet.Default. A stored value always wins. Example: a P56 with
                // a null column reads Latin1, so UpdatePrinterProperties picks CWL100.
                var defaultCharacterSet = CharacterSet.Default;
                switch (Model)
                {
                    case PrinterModel.P52:
                    case PrinterModel.P56:
                    case PrinterModel.P58:
                        defaultCharacterSet = CharacterSet.Latin1;
                        break;
                    case PrinterModel.P42:
                    default:
                        break;
                }

                return (CharacterSet?)Entity.CharacterSet ?? defaultCharacterSet;
            }

            set
            {
                CharacterSet oldValue = CharacterSet;
                if (value != oldValue)
                {
                    Entity.CharacterSet = (int)value;
                    RegisterChange("CharacterSet", oldValue, value);
                    // Re-applies the code page to the driver at once, so the next job already uses
                    // the new character set.
                    UpdatePrinterProperties();
                }
            }
        }

        /// <summary>
        /// Gets the printer <see cref="StripPrinterCapabilities"/>.
        /// </summary>
        public StripPrinterCapabilities Capabilities
        {
            get
            {
                // Capabilities come directly from the driver chosen for the model in the
                // constructor.
                return _printer.Capabilities;
            }
        }

        /// <summary>
        /// Prints a test page.
        /// </summary>
        /// <returns>The <see cref="PrintJob" />.</returns>
        public IPrintJob<IPrinter> PrintTestPage()
        {
            // Default pattern: the four texts on CRLF-separated lines. Strip printers use it, and
            // so do label models that neither branch below handles.
            string testPagePattern = "{0}\r\n{1}\r\n{2}\r\n{3}";
            var texts = new List<string> { "-TESTPAGE START-", "SYNEREX ALNOLOR", "TEST PRINT", "-TESTPAGE END-" };
            // A P52 on a Bluetooth connection gets one extra CRLF before the first text line.
            if (Model == PrinterModel.P52 && ConnectionType == ConnectionType.Bluetooth)
            {
                testPagePattern = "\r\n" + testPagePattern;
            }

            // For label printers the branches below replace the whole pattern with a
            // model-specific command stream. Any prefix added above is dropped, and the same four
            // texts fill placeholders {0} to {3}.
            if (Category == PrinterCategory.LabelPrinter)
            {
                if (Model == PrinterModel.P56 || Model == PrinterModel.P58)
                {
                    // XPL format with barcode
                    testPagePattern = "I8,A\r\nq431\r\nOD\r\nJF\r\nfB0\r\nWN\r\nZT\r\nQ144,25\r\nN\r\nA1,6,0,2,1,1,N,\"{0}\"\r\nA1,31,0,2,1,1,N,\"{1}\"\r\nA1,57,0,2,1,1,N,\"{2}\"\r\nA1,82,0,2,1,1,N,\"{3}\"\r\nA1,108,0,2,1,1,N,\"\"\r\nb336,8,D,c44,r44,h2,\"\"\r\nP1\r\n";
                }
                else if (Model == PrinterModel.ClS631)
                {
                    // XPrinter XPML
                    testPagePattern = "<xpml><page quantity='0' pitch='15.1 mm'></xpml>\x02\x1BG0\r\n\x02n\r\n\x02M0500\r\n\x02O0214\r\n\x02V0\r\n\x02\x1Bt1\r\n\x02Kf0070\r\n<xpml></page></xpml><xpml><page quantity='1' pitch='15.1 mm'></xpml>\x02L\r\nD11\r\nA2\r\n1W1c33000000501862000044044\r\nySPM\r\n1911C0600430005{0}\r\n1911C0600320005{1}\r\n1911C0600220005{2}\r\n1911C0600120005{3}\r\n1911C0600020005\r\nQ0001\r\nE\r\n<xpml></page></xpml><xpml><end/></xpml>";
                }
            }

            // Each pattern fills placeholders {0} to {3} in order. Sending the result through
            // PrintText gives it the same validation, code-page refresh and category routing as
            // any other job.
            return PrintText(string.Format(CultureInfo.InvariantCulture, testPagePattern, texts[0], texts[1], texts[2], texts[3]));
        }

        /// <summary>
        /// Prints a text containing cut command.
        /// </summary>
        /// <returns>
        /// The <see cref="IPrintJob&lt;StripPrinter&gt;"/>.
        /// </returns>
        public IPrintJob<IPrinter> CutLabel()
        {
            // Only ClS631 accepts a cut command; every other model gets InvalidOperationException.
            if (Model == PrinterModel.ClS631)
            {
                // The generated stream goes through PrintText, so under the label category it
                // reaches the driver's PrintLabel.
                string cutCommand = GenerateCutLabelCommand();
                return PrintText(cutCommand);
            }

            throw new InvalidOperationException("Printer does not support label cutting: " + Model);
        }

        /// <summary>
        /// Builds a fixed command stream. CRLF is appended after each of the ten parts, so the
        /// result has ten CRLF-terminated lines. Its last line is STX + "V0\r\n", the marker that
        /// PrintTextAndCut searches for.
        /// </summary>
        private static string GenerateCutLabelCommand()
        {
            string[] commandParts =
            {
                        // End current label format including printing of the label (i.e. everything which has been specified up to this point)
                        STX + ESC + "G0",

                        // Orientation (print gap)
                        STX + @"n",

                        // Set length of the label to 500mm
                        STX + @"M0500",

                        // Set cutting ON for this label
                        STX + @"V1",

                        // Set feeding to 90mm after label has been cut
                        STX + @"Kf0090",

                        // Begin new label format
                        STX + @"L",
                        @"c00",

                         "X",

                        // Print to printer interface - Note: Without this command the printer does not move the paper forward
                        STX + @"o",

                        // Set cutting off again
                        STX + @"V0",
            };

            // Aggregate starts from string.Empty and appends part + "\r\n" from left to right, so
            // the array order is the order in which the printer receives the commands.
            string result = commandParts.Aggregate(
                string.Empty,
                (command, part) => command + part + "\r\n");

            return result;
        }

        /// <summary>
        /// Prints the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The <see cref="PrintJob" />.</returns>
        public IPrintJob<IPrinter> PrintText(string text)
        {
            // Null or empty text is rejected before the driver settings are touched, so nothing is
            // sent.
            ParameterHelper.ThrowIfNullOrEmpty(text, "text");
            // Re-applies the code page derived from the current category, model and character set
            // before every job.
            UpdatePrinterProperties();
            return CreatePrintJob(text);
        }

        /// <summary>
        /// Prints the text with cutting the label at the end.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>
        /// The <see cref="IPrintJob&lt;StripPrinter&gt;" />.
        /// </returns>
        public IPrintJob<IPrinter> PrintTextAndCut(string text)
        {
            // Only ClS631 supports this. The text must contain STX + "V0\r\n" at least once; the
            // last occurrence is rewritten so that cutting stays switched on for the final label.
            if (Model == PrinterModel.ClS631)
            {
                ParameterHelper.ThrowIfNullOrEmpty(text, "text");

                // The text needs to be modified to include the cut command after the label has been printed
                UpdatePrinterProperties();

                // Searches ordinally and case-sensitively for the last marker. If the marker is
                // missing, LastIndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException, so no job is created.
                int lastIndexOf = text.LastIndexOf(STX + "V0\r\n", StringComparison.Ordinal); // Case sensitive
                string part1 = text.Substring(0, lastIndexOf);
                // part2 begins at that last marker, so only that marker becomes STX + "V1\r\n" and
                // earlier ones stay. Example: "A" + STX + "V0\r\nB" + STX + "V0\r\nC" keeps its
                // first marker and ends with "B" + STX + "V1\r\nC".
                string part2 = text.Substring(lastIndexOf).Replace(STX + "V0\r\n", STX + "V1\r\n");
                string result = part1 + part2;
                return CreatePrintJob(result);
            }

            throw new InvalidOperationException("Printer does not support label cutting: " + Model);
        }

        /// <summary>
        /// Prints the text lines provided in the specified list.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns>The <see cref="IPrintJob{T}" />.</returns>
        /// <exception cref="System.InvalidOperationException">If current category is not supported.</exception>
        public IPrintJob<IPrinter> PrintTextLines(BlockingCollection<string> lines)
        {
            // Only null is rejected; an empty collection is passed to the driver unchanged.
            ParameterHelper.ThrowIfNull(lines, "lines");
            UpdatePrinterProperties();
            return CreatePrintJob(lines);
        }

        /// <summary>
        /// The category selects the driver call: strip printers use PrintText and label printers
        /// use PrintLabel. Office or any other category throws, so a Generic network printer never
        /// reaches this driver path.
        /// </summary>
        private PrintJob CreatePrintJob(string text)
        {
            if (Category == PrinterCategory.StripPrinter)
            {
                return new PrintJob(this, _printer.PrintText(text));
            }

            if (Category == PrinterCategory.LabelPrinter)
            {
                return new PrintJob(this, _printer.PrintLabel(text));
            }

            throw new InvalidOperationException("Unknown printer category: " + Category);
        }

        /// <summary>
        /// Line-based printing uses the same driver call for both the strip and the label category.
        /// </summary>
        private PrintJob CreatePrintJob(BlockingCollection<string> lines)
        {
            if (Category == PrinterCategory.StripPrinter || Category == PrinterCategory.LabelPrinter)
            {
                return new PrintJob(this, _printer.PrintTextLines(lines));
            }

            throw new InvalidOperationException("Invalid printer category: " + Category);
        }

        /// <summary>
        /// Gets or sets the size of the paper.
        /// </summary>
        /// <value>
        /// The size of the paper.
        /// </value>
        public PaperSize PaperSize
        {
            get
            {
                // A null column reads as default(PaperSize).
                return (PaperSize?)Entity.PrintPaperSize ?? default(PaperSize);
            }

            set
            {
                PaperSize oldValue = PaperSize;
                if (value != oldValue)
                {
                    Entity.PrintPaperSize = (int)value;
                    RegisterChange("PaperSize", oldValue, value);
                    UpdatePrinterProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the margin.
        /// </summary>
        /// <value>
        /// The width of the margin.
        /// </value>
        public int PageMargin
        {
            get
            {
                // A null column reads as a margin of 25.
                return Entity.PrintPaperMargin ?? 25;
            }

            set
            {
                int oldValue = PageMargin;
                if (value != oldValue)
                {
                    Entity.PrintPaperMargin = value;
                    RegisterChange("PageMargin", oldValue, value);
                    UpdatePrinterProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [print in color].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [print in color]; otherwise, <c>false</c>.
        /// </value>
        public bool PrintInColor
        {
            get
            {
                // A null column reads as false, and so does Landscape's column below.
                return Entity.PrintColor ?? false;
            }

            set
            {
                bool oldValue = PrintInColor;
                if (value != oldValue)
                {
                    Entity.PrintColor = value;
                    RegisterChange("PrintInColor", oldValue, value);
                    // UpdatePrinterProperties reads only Category, Model and CharacterSet, so here
                    // it re-applies the existing code page; the same holds for the Landscape and
                    // Language setters.
                    UpdatePrinterProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [print landscape].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [print landscape]; otherwise, <c>false</c>.
        /// </value>
        public bool Landscape
        {
            get
            {
                return Entity.PrintLandscape ?? false;
            }

            set
            {
                bool oldValue = Landscape;
                if (value != oldValue)
                {
                    Entity.PrintLandscape = value;
                    RegisterChange("Landscape", oldValue, value);
                    UpdatePrinterProperties();
                }
            }
        }

        /// <summary>
        /// Gets or sets the printing language.
        /// </summary>
        /// <value>The printing language.</value>
        public PrinterLanguage Language
        {
            get
            {
                // A null column reads as default(PrinterLanguage).
                return (PrinterLanguage?)Entity.PrintLanguage ?? default(PrinterLanguage);
            }

            set
            {
                var oldValue = Language;
                if (value != oldValue)
                {
                    Entity.PrintLanguage = (int)value;
                    RegisterChange("Language", oldValue, value);
                    UpdatePrinterProperties();
                }
            }
        }

        public override string ModelDesignation
        {
            get
            {
                // Gives the Model enum value as it is translated by ValueTranslator.DeclaredName.
                return Helpers.ValueTranslator.DeclaredName(Model).ToString();
            }
        }

        /// <summary>
        /// Called when the <see cref="Printer"/> is about to be (re)connected.
        /// </summary>
        /// <remarks>Disconnects the connected instance if any and connects an other interface.</remarks>
        /// <returns>A value indicating whether the connection succeeded.</returns>
        protected override bool OnReconnect()
        {
            // Locks on the instance, the same lock OnDisconnect takes, so a reconnect and a
            // disconnect cannot interleave.
            lock (this)
            {
                // Any existing port is torn down before a connector opens a new one.
                Disconnect();
                // A connector returns null when it cannot open a port. If Connection is already
                // null, the setter's reference check makes that assignment do nothing.
                Connection = PrinterConnector.Connect(this);
                // IsAttached records whether a port was opened, and the caller gets the same
                // answer as the return value.
                IsAttached = !ReferenceEquals(Connection, null);
                return IsAttached;
            }
        }

        /// <summary>
        /// Called when the <see cref="Printer"/> is being disconnected.
        /// </summary>
        protected override void OnDisconnect()
        {
            lock (this)
            {
                // With no open port there is nothing to close, so the connector's Disconnect is
                // skipped as well.
                if (Connection == null)
                {
                    return;
                }

                // The port is closed first and only then is the connector-level link released, for
                // example the Bluetooth connection.
                ClosePrinterConnection();
                PrinterConnector.Disconnect();
            }
        }

        private void ClosePrinterConnection()
        {
            try
            {
                // An IOException while closing is logged as a warning so that disconnecting
                // continues; any other exception type propagates.
                Connection.Dispose();
            }
            catch (IOException ex)
            {
                Logger.WarnFormat("Error closing printer: {0}", ex);
            }

            // Setting null also runs the Connection setter: the driver's port becomes null,
            // settings are refreshed, and ReleaseResources receives the port that was just
            // disposed.
            Connection = null;
        }

        // -----------------------------
        // RS232/Proprietary Channel Probing specific Properties
        // -----------------------------
        /// <summary>
        ///     USB Vendor Id
        /// </summary>
        public int VendorId
        {
            // A null column reads as int.MinValue, and ProductId below does the same.
            get { return Entity.UsbVendorId ?? int.MinValue; }
            private set
            {
                // These private setters raise only OnPropertyChanged and do not call
                // RegisterChange. They write whenever the column is null or the value differs.
                if (value != Entity.UsbVendorId || !Entity.UsbVendorId.HasValue)
                {
                    Entity.UsbVendorId = value;
                    OnPropertyChanged("VendorId");
                }
            }
        }

        /// <summary>
        ///     USB Product Id
        /// </summary>
        public int ProductId
        {
            get { return Entity.UsbProductId ?? int.MinValue; }
            private set
            {
                if (value != Entity.UsbProductId || !Entity.UsbProductId.HasValue)
                {
                    Entity.UsbProductId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }

        /// <summary>
        ///     Serial Number
        /// </summary>
        public string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
            private set
            {
                if (value != Entity.UsbSerialNumber)
                {
                    Entity.UsbSerialNumber = value;
                    OnPropertyChanged("SerialNumber");
                }
            }
        }

        public int Baudrate
        {
            get
            {
                // A null column falls back to DefaultSerialPortConfig, as do Bits, Parity,
                // StopBits and Handshake below.
                return Entity.Rs232BaudRate ?? DefaultSerialPortConfig.Baudrate;
            }

            set
            {
                var oldValue = Baudrate;
                if (value != oldValue)
                {
                    // Validation runs only when the value differs and before the entity is
                    // written, so a check that throws leaves the stored value unchanged; the other
                    // serial setters work the same way.
                    CheckBaudrate(value);
                    Entity.Rs232BaudRate = value;
                    RegisterChange("Baudrate", oldValue, value);
                }
            }
        }

        public int Bits
        {
            get
            {
                return Entity.Rs232Bits ?? DefaultSerialPortConfig.DataBits;
            }

            private set
            {
                var oldValue = Bits;
                if (value != oldValue)
                {
                    CheckDataBits(value);
                    Entity.Rs232Bits = value;
                    RegisterChange("Bits", oldValue, value);
                }
            }
        }

        public Parity Parity
        {
            get
            {
                return (Parity?)Entity.Rs232Parity ?? DefaultSerialPortConfig.Parity;
            }

            private set
            {
                var oldValue = Parity;
                if (value != oldValue)
                {
                    CheckParity(value);
                    Entity.Rs232Parity = (int)value;
                    RegisterChange("Parity", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Maps the Bits/Parity pair onto the four supported modes. Example: 7 bits with Even
        /// parity reads as Even7, and the defaults of 8 bits with None read as No8. Any other pair,
        /// such as 8 bits with Even parity, throws.
        /// </summary>
        public Rs232Mode Mode
        {
            get
            {
                if (Bits == 7 && Parity == Parity.Even)
                {
                    return Rs232Mode.Even7;
                }

                if (Bits == 7 && Parity == Parity.None)
                {
                    return Rs232Mode.No7;
                }

                if (Bits == 8 && Parity == Parity.None)
                {
                    return Rs232Mode.No8;
                }

                if (Bits == 7 && Parity == Parity.Odd)
                {
                    return Rs232Mode.Odd7;
                }

                throw new InvalidOperationException("Rs232 configuration contains invalid data!");
            }

            // Writes Bits first and then Parity through their private setters. Each setter
            // validates and registers its own change, so a mode change records two changes, or one
            // if only one half differs.
            set
            {
                switch (value)
                {
                    case Rs232Mode.Even7:
                        Bits = 7;
                        Parity = Parity.Even;
                        break;
                    case Rs232Mode.No7:
                        Bits = 7;
                        Parity = Parity.None;
                        break;
                    case Rs232Mode.No8:
                        Bits = 8;
                        Parity = Parity.None;
                        break;
                    case Rs232Mode.Odd7:
                        Bits = 7;
                        Parity = Parity.Odd;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Rs232Mode '{0}' is not supported.", value));
                }
            }
        }

        public StopBits StopBits
        {
            get
            {
                return (StopBits?)Entity.Rs232StopBits ?? DefaultSerialPortConfig.StopBits;
            }

            set
            {
                var oldValue = StopBits;
                if (value != oldValue)
                {
                    CheckStopBits(value);
                    Entity.Rs232StopBits = (int)value;
                    RegisterChange("StopBits", oldValue, value);
                }
            }
        }

        public Handshake Handshake
        {
            get
            {
                return (Handshake?)Entity.Rs232Handshake ?? DefaultSerialPortConfig.Handshake;
            }

            set
            {
                var oldValue = Handshake;
                if (value != oldValue)
                {
                    CheckHandshake(value);
                    Entity.Rs232Handshake = (int)value;
                    RegisterChange("Handshake", oldValue, value);
                }
            }
        }

        // ----------------------------
        // USB/Proprietary Channel Probing specific Properties
        // ----------------------------
        public EndOfLine EndOfLine
        {
            get
            {
                // A null column reads as default(EndOfLine); the setter refreshes the driver like
                // the other output settings.
                return (EndOfLine?)Entity.EndOfLine ?? default(EndOfLine);
            }

            set
            {
                EndOfLine oldValue = EndOfLine;
                if (value != oldValue)
                {
                    Entity.EndOfLine = (int)value;
                    RegisterChange("EndOfLine", oldValue, value);
                    UpdatePrinterProperties();
                }
            }
        }

        // -------------------------------
        // Network Printer specific Properties
        // -------------------------------
        public string HostName
        {
            get
            {
                return Entity.NetName;
            }

            set
            {
                string oldValue = HostName;
                if (value != oldValue)
                {
                    // The host name is validated before it is stored, and only when it differs
                    // from the current one.
                    CheckHostName(value);
                    Entity.NetName = value;
                    RegisterChange("HostName", oldValue, value);
                }
            }
        }

        public int Port
        {
            get
            {
                // A null column reads as int.MinValue; CheckPort validates a new value before it
                // is stored.
                return Entity.NetPort ?? int.MinValue;
            }

            set
            {
                var oldValue = Port;
                if (value != oldValue)
                {
                    CheckPort(value);
                    Entity.NetPort = value;
                    RegisterChange("Port", oldValue, value);
                }
            }
        }

        public bool IsHostReachable
        {
            get
            {
                // Evaluated on every read by the base-class helper; NetworkPrinterConnector checks
                // it before opening a stream.
                return Peripheral.IsHostReachable(this);
            }
        }

        /// <summary>
        /// Returns true only for the one vendor/product pair defined in the constants.
        /// </summary>
        internal static bool IsSupported(int vendorId, int productId)
        {
            if (vendorId == CitizenVendorId && productId == CitizenClp631ProductId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds an enabled USB printer entity for a detected device. Unsupported ids return null
        /// instead of throwing, so a caller can probe any device.
        /// </summary>
        internal static Peripheral CreateUsbDevice(int vendorId, int productId, string serialNumber)
        {
            if (!IsSupported(vendorId, productId))
            {
                return null;
            }

            var entity = new PeripheralEntity
            {
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PRIRONOR.DaVinci.Database.PeripheralType.Printer,
                ConnectionType = (int)PRIRONOR.DaVinci.Database.ConnectionType.Usb,
                IsEnabled = true
            };

            // The supported pair becomes a ClS631 label printer with the translated default name.
            if (vendorId == CitizenVendorId &&
                productId == CitizenClp631ProductId)
            {
                entity.Name = LocalizationHelper.Translate("{PrinterDefaultName}");
                entity.PrintCategory = (int)PRIRONOR.DaVinci.Database.PrinterCategory.LabelPrinter;
                entity.Model = (int)PRIRONOR.DaVinci.Database.PrinterModel.ClS631;
                return new Printer(entity);
            }

            throw new InvalidOperationException(
                string.Format(CultureInfo.InvariantCulture, "Unknown printer ({0}, {1})!", vendorId, productId));
        }

        /// <summary>
        /// Builds a printer for a paired Bluetooth device. The device's serial number goes into
        /// UsbSerialNumber and its name into NetName, and PrinterConnector later uses both to
        /// rebuild the device.
        /// </summary>
        public static Printer CreateBluetoothPrinter(DaVinciBluetoothRemoteDevice remoteDevice, StripPrinterModel model)
        {
            var entity = new PeripheralEntity
            {
                Name = LocalizationHelper.Translate("{PrinterDefaultName}"),
                UsbSerialNumber = remoteDevice.SerialNumber,
                NetName = remoteDevice.Name,
                PeripheralType = (int)PRIRONOR.DaVinci.Database.PeripheralType.Printer,
                IsEnabled = true
            };

            // The model is mapped to an FtdiDevice by name. The two "unknown" strings only appear
            // in the exception text when the mapped device type is not handled.
            ConfigureEntityBasedOnPrinterModel(entity, ConvertEnum(model), "unknown", "unknown");

            // Must come after ConfigureEntityBasedOnPrinterModel, because that method writes Rs232
            // or Ftdi into ConnectionType and would otherwise overwrite this value.
            entity.ConnectionType = (int)PRIRONOR.DaVinci.Database.ConnectionType.Bluetooth;
            return new Printer(entity);
        }

        /// <summary>
        /// The device type decides model, category and serial settings. The ids are formatted as
        /// invariant-culture strings only for the error message.
        /// </summary>
        internal static Peripheral CreateFtdiDevice(int vendorId, int productId, string serialNumber, FtdiDevice deviceType)
        {
            var entity = new PeripheralEntity
            {
                Name = LocalizationHelper.Translate("{PrinterDefaultName}"),
                UsbVendorId = vendorId,
                UsbProductId = productId,
                UsbSerialNumber = serialNumber,
                PeripheralType = (int)PRIRONOR.DaVinci.Database.PeripheralType.Printer,
                IsEnabled = true
            };

            ConfigureEntityBasedOnPrinterModel(entity, deviceType, vendorId.ToString(CultureInfo.InvariantCulture), productId.ToString(CultureInfo.InvariantCulture));

            return new Printer(entity);
        }
        
        /// <summary>
        /// Fills in model, connection type and serial settings for the four listed device types and
        /// throws InvalidOperationException for any other value.
        /// </summary>
        private static void ConfigureEntityBasedOnPrinterModel(PeripheralEntity entity, FtdiDevice deviceType, string vendorId, string productId)
        {
            switch (deviceType)
            {
                // Sets the Rs232 connection at 2400 baud, 7 data bits, even parity, one stop bit
                // and RTS handshake, so Mode reads Even7. PrintCategory is left null, so Category
                // reads the enum's default.
                case FtdiDevice.DavinciRePrinter:
                    entity.Model = (int)PrinterModel.P42;
                    entity.ConnectionType = (int)PRIRONOR.DaVinci.Database.ConnectionType.Rs232;

                    entity.Rs232BaudRate = 2400;
                    entity.Rs232Bits = 7;
                    entity.Rs232Parity = (int)Parity.Even;
                    entity.Rs232StopBits = (int)StopBits.One;
                    entity.Rs232Handshake = (int)Handshake.RequestToSend;
                    break;

                case FtdiDevice.DavinciRmPrinter:
                    entity.Model = (int)PrinterModel.P52;
                    // The remaining three device types differ only in model and share the
                    // strip-printer FTDI setup.
                    SetGutenbergP5XSerialPortConfiguration(entity);
                    break;

                case FtdiDevice.EpsonP56:
                    entity.Model = (int)PrinterModel.P56;
                    SetGutenbergP5XSerialPortConfiguration(entity);
                    break;

                case FtdiDevice.EpsonP58:
                    entity.Model = (int)PrinterModel.P58;
                    SetGutenbergP5XSerialPortConfiguration(entity);
                    break;

                default:
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Unknown printer ({0}, {1}, {2})!", vendorId, productId, deviceType));
            }
        }

        /// <summary>
        /// Matches the StripPrinterModel name case-insensitively against FtdiDevice; for example, a
        /// value named DavinciRmPrinter parses to FtdiDevice.DavinciRmPrinter. Enum.Parse throws
        /// ArgumentException when no name matches, and that case returns FtdiDevice.Default.
        /// </summary>
        private static FtdiDevice ConvertEnum(StripPrinterModel from)
        {
            try
            {
                return (FtdiDevice)Enum.Parse(typeof(FtdiDevice), from.ToString(), true);
            }
            catch (ArgumentException)
            {
                return FtdiDevice.Default;
            }
        }

        /// <summary>
        /// The model decides the category: Generic becomes OfficePrinter, P52, P56 and P58 become
        /// StripPrinter, and ClS631 becomes LabelPrinter. Any other model, P42 included, throws
        /// ArgumentOutOfRangeException before a Printer is built.
        /// </summary>
        public static Peripheral CreateNetworkDevice(string hostName, int port, PrinterModel model)
        {
            var entity = new PeripheralEntity
            {
                Name = LocalizationHelper.Translate("{PrinterDefaultName}"),
                Model = (int)model,
                PeripheralType = (int)PRIRONOR.DaVinci.Database.PeripheralType.Printer,
                ConnectionType = (int)PRIRONOR.DaVinci.Database.ConnectionType.Ethernet,
                IsEnabled = true
            };

            Printer printer;
            switch (model)
            {
                case PrinterModel.Generic:
                    entity.PrintCategory = (int)PRIRONOR.DaVinci.Database.PrinterCategory.OfficePrinter;
                    break;
                case PrinterModel.P52:
                case PrinterModel.P56:
                case PrinterModel.P58:
                    entity.PrintCategory = (int)PRIRONOR.DaVinci.Database.PrinterCategory.StripPrinter;
                    break;
                case PrinterModel.ClS631:
                    entity.PrintCategory = (int)PRIRONOR.DaVinci.Database.PrinterCategory.LabelPrinter;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("model");
            }

            printer = new Printer(entity);
            // Host and port go through their validating setters, which also record changes;
            // ResetChanged is called only after both.
            printer.HostName = hostName;
            printer.Port = port;
            printer.ResetChanged();
            return printer;
        }
        
        /// <summary>
        /// A null entity is ignored. Otherwise the method sets the strip category, the Ftdi
        /// connection, the shared serial values and Windows line ends.
        /// </summary>
        private static void SetGutenbergP5XSerialPortConfiguration(PeripheralEntity entity)
        {
            if (entity != null)
            {
                entity.PrintCategory = (int)PRIRONOR.DaVinci.Database.PrinterCategory.StripPrinter;
                entity.ConnectionType = (int)PRIRONOR.DaVinci.Database.ConnectionType.Ftdi;

                entity.Rs232BaudRate = GutenbergP5XSerialPortConfig.Baudrate;
                entity.Rs232Bits = GutenbergP5XSerialPortConfig.DataBits;
                entity.Rs232Parity = (int)GutenbergP5XSerialPortConfig.Parity;
                entity.Rs232StopBits = (int)GutenbergP5XSerialPortConfig.StopBits;
                entity.Rs232Handshake = (int)GutenbergP5XSerialPortConfig.Handshake;
                entity.EndOfLine = (int)PRIRONOR.DaVinci.Database.EndOfLine.Windows;
            }
        }

        private static void ReleaseResources(IPrinterPort printerPort)
        {
            var serialPrinterPort = printerPort as SerialPrinterPort;
            // Only a SerialPrinterPort exposes an underlying serial port; any other port type, or
            // null, skips straight to the second block.
            ISerialPort serialPort = serialPrinterPort != null ? serialPrinterPort.SerialPort : null;
            if (serialPort != null)
            {
                try
                {
                    var virtualSerialPort = (IVirtualSerialPort)serialPort;
                    virtualSerialPort.Dispose();
                }
                catch (IOException ex)
                {
                    Logger.WarnFormat("Error closing printer serial port: {0}", ex.Message);
                }
            }

            // The port itself is disposed even when closing its serial port logged an error, and a
            // null port is skipped.
            try
            {
                if (printerPort != null)
                {
                    printerPort.Dispose();
                }
            }
            catch (IOException ex)
            {
                Logger.WarnFormat("Error closing printer port: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Updates the printer properties.
        /// </summary>
        private void UpdatePrinterProperties()
        {
            // For strip printers the code page defaults to CWI100; Ascii selects CWA00 and Latin1
            // selects CWL100. The page is applied only if the driver supports it, otherwise the
            // driver keeps its current page. Example: a P52 with a null character set falls back
            // to Latin1 and gets CWL100.
            if (Category == PrinterCategory.StripPrinter)
            {
                // A strip printer without a driver (a model the constructor's switch does not
                // list) skips the code-page step.
                if (_printer == null)
                {
                    return;
                }

                var codePage = StripPrinterCodePage.CWI100;
                switch (CharacterSet)
                {
                    case CharacterSet.Ascii:
                        codePage = StripPrinterCodePage.CWA00; // Ascii
                        break;
                    case CharacterSet.Latin1:
                        codePage = StripPrinterCodePage.CWL100; // Latin-1
                        break;
                    default:
                        break;
                }

                if (_printer.IsCodePageSupported(codePage))
                {
                    _printer.CodePage = codePage;
                }
            }
            else if (Category == PrinterCategory.LabelPrinter)
            {
                // Label printers ignore CharacterSet and get a fixed code page per model; other
                // label models are left unchanged.
                if (Model == PrinterModel.P56 || Model == PrinterModel.P58)
                {
                    _printer.CodePage = StripPrinterCodePage.CWI100;
                }
                else if (Model == PrinterModel.ClS631)
                {
                    _printer.CodePage = StripPrinterCodePage.CWU100;
                }
            }
            else if (Category != PrinterCategory.Pp)
            {
                // Any category other than Tp, Lp or Pp throws here. Pp, which CreateNetworkDevice
                // assigns to Generic printers, needs no code page.
                throw new InvalidOperationException("Unknown printer category: " + Category);
            }
        }

        /// <summary>
        /// When disposing is true, disposes the driver and logs an IOException as a warning;
        /// base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_printer != null)
                {
                    try
                    {
                        _printer.Dispose();
                    }
                    catch (IOException ex)
                    {
                        Logger.WarnFormat("Error closing printer: {0}", ex.Message);
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Contract used by OnReconnect and OnDisconnect: Connect returns an open port or null, and
        /// Disconnect releases the connector-level link after the port has been closed.
        /// </summary>
        private interface IPrinterConnector
        {
            void Disconnect();

            IPrinterPort Connect(Printer printer);
        }

        private class BluetoothPrinterConnector : IPrinterConnector
        {
            private readonly DaVinciBluetoothRemoteDevice _remoteScanResultDevice;

            internal BluetoothPrinterConnector(DaVinciBluetoothRemoteDevice remoteScanResultDevice)
            {
                this._remoteScanResultDevice = remoteScanResultDevice;
            }

            public void Disconnect()
            {
                try
                {
                    // The adapter is resolved from the service locator on each call, and an
                    // IOException is only logged.
                    ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>().Disconnect(_remoteScanResultDevice);
                }
                catch (IOException ex)
                {
                    Logger.Warn("Error during disconnecting from Bluetooth printer.", ex);
                }
            }

            public IPrinterPort Connect(Printer printer)
            {
                IDaVinciBluetoothAdapter bluetoothAdapter = ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>();
                // If the adapter is unplugged or inactive, no connection is attempted; the null
                // return makes OnReconnect set IsAttached to false.
                if (bluetoothAdapter.IsPlugged == false || bluetoothAdapter.IsActive == false)
                {
                    Logger.Error("Bluetooth adapter is down. Ignoring connection request to remote devices.");
                    return null;
                }

                try
                {
                    IVirtualSerialPort serialPort = ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>().Connect(_remoteScanResultDevice);
                    // The virtual port's name becomes the printer's FriendlyName before the port
                    // is configured from the printer's serial settings.
                    printer.FriendlyName = serialPort.PortName;
                    printer.ConfigureVirtualSerialPort(printer, serialPort);
                    // A P52 gets the buffered port with the line-pace and queue constants; every
                    // other model gets a plain SerialPrinterPort.
                    IPrinterPort printerPort = printer.Model == PrinterModel.P52
                                                   ? (IPrinterPort)
                                                     new SerialPrinterBufferPort(
                                                         serialPort,
                                                         P52WriteLineSpeedInMs,
                                                         P52NumberOfQueuedLinesBeforePrintLineIsBlocking)
                                                   : new SerialPrinterPort(serialPort);
                    return printerPort;
                }
                catch (IOException ex)
                {
                    // An IOException is logged and ends in a null return; any other exception
                    // propagates to OnReconnect.
                    Logger.Error("Error during connecting to Bluetooth printer.", ex);
                }

                return null;
            }
        }

        private class NetworkPrinterConnector : IPrinterConnector
        {
            /// <summary>
            /// The network connector holds no link of its own, so disconnecting only relies on the
            /// port already being closed.
            /// </summary>
            public void Disconnect()
            {
            }

            public IPrinterPort Connect(Printer printer)
            {
                // Opens a stream only when the host is reachable and the model is one of the four
                // listed; P42, Generic and an unreachable host all yield null.
                if (printer.IsHostReachable)
                {
                    switch (printer.Model)
                    {
                        case PrinterModel.P52:
                        case PrinterModel.P56:
                        case PrinterModel.P58:
                        case PrinterModel.ClS631:
                            try
                            {
                                return CreateStreamPrinterPort(printer, CreateNetworkStream(printer));
                            }
                            catch (System.Net.Sockets.SocketException)
                            {
                                // A socket failure while opening the stream is treated as "not
                                // connected" rather than thrown.
                                return null;
                            }
                    }
                }

                return null;
            }
        }

        private class UsbPrinterConnector : IPrinterConnector
        {
            public void Disconnect()
            {
            }

            public IPrinterPort Connect(Printer printer)
            {
                // Requires both a plugged device and a non-empty FriendlyName; with either
                // missing, no port is opened.
                if (IsUsbPlugged(printer) && !string.IsNullOrEmpty(printer.FriendlyName))
                {
                    switch (printer.Model)
                    {
                        case PrinterModel.P42:
                        case PrinterModel.P52:
                        case PrinterModel.P56:
                        case PrinterModel.P58:
                            // Create arround Serial Port
                            // will use USB reseting IOCTL in case of unresponsive printer
                            try
                            {
                                // Opens the device as a virtual serial port configured from the
                                // printer's Rs232 settings; this path serves the Usb, Rs232 and
                                // Ftdi connection types.
                                IVirtualSerialPort serialPort = printer.CreateVirtualSerialPort(printer);
                                IPrinterPort printerPort = printer.Model == PrinterModel.P52
                                                               ? (IPrinterPort)
                                                                 new SerialPrinterBufferPort(
                                                                     serialPort,
                                                                     P52WriteLineSpeedInMs,
                                                                     P52NumberOfQueuedLinesBeforePrintLineIsBlocking)
                                                               : new SerialPrinterPort(serialPort);
                                return printerPort;
                            }
                            catch (IOException ex)
                            {
                                // An IOException is logged with the port name, the exception type
                                // and the message, and the method returns null.
                                Logger.ErrorFormat("Unable to create and open serial port on {0}: {1} - {2}", printer.FriendlyName, ex.GetType().Name, ex.Message);
                                return null;
                            }

                        case PrinterModel.ClS631:
                            // ClS631 is written to through a FileStream instead of a serial port.
                            // This path has no catch, so an error opening the stream propagates
                            // out of OnReconnect.
                            FileStream fileStream = CreateFileStream(printer);
                            return new StreamPrinterPort(fileStream, true);
                    }
                }

                return null;
            }
        }
    }
}
