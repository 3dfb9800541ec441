namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    
    
    /// <summary>
    /// Move dosing head position.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveDosingHeadPosition : ushort {
        
        /// <summary>
        /// Safe position (up).
        /// </summary>
        SafePos = 1,
        
        /// <summary>
        /// Home position (down).
        /// </summary>
        Home = 0,
    }
    
    /// <summary>
    /// Move dosing head result state
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveDosingHeadResultState : ushort {
        
        /// <summary>
        /// No vial detected.
        /// </summary>
        NoVialDetected = 4,
        
        /// <summary>
        /// Lift canceled by user interaction.
        /// </summary>
        LiftCanceled = 3,
        
        /// <summary>
        /// Lift blocked (e.g. vial inserted)
        /// </summary>
        LiftBlocked = 2,
        
        /// <summary>
        /// Lift unsupported
        /// </summary>
        LiftUnsupported = 1,
        
        /// <summary>
        /// Lift successful
        /// </summary>
        Success = 0,
        DeviceError = 5,
        DeviceNotReady = 6,
        NoMovementNeeded = 7,
    }
    
    /// <summary>
    /// Move rack result state
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveRackResultState : ushort {
        
        /// <summary>
        /// Sample changer not available.
        /// </summary>
        NoSampleChangerAvailable = 3,
        
        /// <summary>
        /// Movement blocked, because position detection was enabled but no rack was on the expeted position.
        /// </summary>
        NoSample = 2,
        
        /// <summary>
        /// Movement blocked, because position detection was enabled and another rack was on the expected position.
        /// </summary>
        RackBlocked = 1,
        
        /// <summary>
        /// Movement executed.
        /// </summary>
        Success = 0,
        DeviceNotReady = NoSampleChangerAvailable,
        Error = 4,
        DeviceError = 5,
        Cancelled = 6,
        InstrumentNotSupported = 7,
    }
    
    /// <summary>
    /// Desired target relative to Home position.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveTarget : ushort {
        
        /// <summary>
        /// This value is not used in <see cref="M:PRIRONOR.DaVinci.LabXContracts.ISampleChanger.MoveRackToTargetAsync(PRIRONOR.DaVinci.LabXContracts.MoveTarget,System.Int32,PRIRONOR.DaVinci.LabXContracts.RackMovement,PRIRONOR.DaVinci.LabXContracts.PositionDetection,System.Int64)" />
        /// </summary>
        DetectSample = 3,
        
        /// <summary>
        /// Optionally moves first to Home position and then to the given absolute position
        /// </summary>
        Relative = 2,
        
        /// <summary>
        /// Moves to the given absolute position.
        /// </summary>
        Absolute = 1,
        
        /// <summary>
        /// Moves only to the Home position
        /// </summary>
        Home = 0,
        NextSample = 4,
    }
    
    /// <summary>
    /// Numeric keyboard type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum NumericKeyboardType : ushort {
        
        /// <summary>
        /// Unsigned decimal; no thousands separator; use "." as decimal separator
        /// </summary>
        UnsignedDecimal = 3,
        
        /// <summary>
        /// Decimal including sign; no thousands separator; use "." as decimal separator
        /// </summary>
        Decimal = 2,
        
        /// <summary>
        /// Unsigned number; no decimal digits; no thousands separator.
        /// </summary>
        UnsignedInt = 1,
        
        /// <summary>
        /// Number including sign; no decimal digits; no thousands separator.
        /// </summary>
        Int = 0,
        DecimalSigned = 4,
        IntegerSigned = Int,
        Integer = UnsignedInt,
    }
    
    /// <summary>
    /// Level state of balance.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum OutOfLevelState : ushort {
        
        /// <summary>
        /// Inside level.
        /// </summary>
        InSideLevel = 2,
        
        /// <summary>
        /// Out of level + balance.
        /// </summary>
        OutOfLevel = 1,
        
        /// <summary>
        /// Level state not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Peripheral device type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PeripheralDeviceType : ushort {
        
        /// <summary>
        /// Pump device.
        /// </summary>
        Pump = 6,
        
        /// <summary>
        /// EasyScan device.
        /// </summary>
        EasyScan = 5,
        
        /// <summary>
        /// Ionizer device.
        /// </summary>
        Ionizer = 4,
        
        /// <summary>
        /// LV12 device.
        /// </summary>
        LV12 = 3,
        
        /// <summary>
        /// Label printer device.
        /// </summary>
        LabelPrinter = 2,
        
        /// <summary>
        /// Strip printer device.
        /// </summary>
        StripPrinter = 1,
        
        /// <summary>
        /// Device of undefined type.
        /// </summary>
        Undefined = 0,
        MonitorPrinter = 7,
        Balance = 8,
        Feeder = 9,
        Microscope = 10,
        RfidReader = 11,
        Unknown = Undefined,
    }
    
    /// <summary>
    /// Permission value.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Permission : ushort {
        
        /// <summary>
        /// Permission to access and edit the settings structure.
        /// </summary>
        SettingsEdit = 1,
        
        /// <summary>
        /// Permission to use resources (keys)
        /// </summary>
        ResourcesEdit = 0,
        Visible = 2,
        UpdateSettings = SettingsEdit,
    }
    
    /// <summary>
    /// PnP device wizard state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PnPDeviceWizardState : ushort {
        
        /// <summary>
        /// Canceled by an error (communication or firmware download error).
        /// </summary>
        CanceledByError = 4,
        
        /// <summary>
        /// Canceled by a detach event for an expected device (hardware configuration has not been saved)
        /// </summary>
        CanceledByDetach = 3,
        
        /// <summary>
        /// Canceled by user interaction (hardware configuration has not been saved)
        /// </summary>
        Canceled = 2,
        
        /// <summary>
        /// Completed, hardware configuration has been saved.
        /// </summary>
        Completed = 1,
        
        /// <summary>
        /// Wizard state not known
        /// </summary>
        Undefined = 0,
        Error = CanceledByError,
    }
    
    /// <summary>
    /// Print status.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PrintStatus : ushort {
        
        /// <summary>
        /// Print error occurred.
        /// </summary>
        Error = 1,
        
        /// <summary>
        /// Printing completed.
        /// </summary>
        Completed = 0,
        PrintedSuccessfully = Completed,
        PrintingFailed = Error,
    }
    
    /// <summary>
    /// Range type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RangeType : ushort {
        
        /// <summary>
        /// Delta value range.
        /// </summary>
        Delta = 3,
        
        /// <summary>
        /// Dual value range.
        /// </summary>
        Dual = 2,
        
        /// <summary>
        /// Single value range.
        /// </summary>
        Single = 1,
        
        /// <summary>
        /// Value range type not known.
        /// </summary>
        Undefined = 0,
        MultiRange = 4,
        MultiPointRange = 5,
    }
    
    /// <summary>
    /// Readability setting
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ReadabilitySetting : ushort {
        
        /// <summary>
        /// Readability: 500 d
        /// </summary>
        Readability500d = 10,
        
        /// <summary>
        /// Readability: 200 d
        /// </summary>
        Readability200d = 9,
        
        /// <summary>
        /// Readability: 50 d
        /// </summary>
        Readability50d = 8,
        
        /// <summary>
        /// Readability: 20 d
        /// </summary>
        Readability20d = 7,
        
        /// <summary>
        /// Readability: 5 d
        /// </summary>
        Readability5d = 6,
        
        /// <summary>
        /// Readability: 2 d
        /// </summary>
        Readability2d = 5,
        
        /// <summary>
        /// Readability: 1000 d
        /// </summary>
        Readability1000d = 4,
        
        /// <summary>
        /// Readability: 100 d
        /// </summary>
        Readability100d = 3,
        
        /// <summary>
        /// Readability: 10 d
        /// </summary>
        Readability10d = 2,
        
        /// <summary>
        /// Readability: 1 d
        /// </summary>
        Readability1d = 1,
        
        /// <summary>
        /// No or unknown readability
        /// </summary>
        Undefined = 0,
        MINUS_1_MICROGRAMS = 11,
        ZERO_MICROGRAMS = 12,
        PLUS_1_MICROGRAMS = 13,
        PLUS_2_MICROGRAMS = 14,
        PLUS_3_MICROGRAMS = 15,
        PLUS_4_MICROGRAMS = 16,
        Max1us = 17,
        Max10us = 18,
        Max100us = 19,
        Max1mgus = 20,
    }
    
    /// <summary>
    /// Result message mode.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ResultMessageMode : ushort {
        
        /// <summary>
        /// CertificateView automatically determines when to close dialog.
        /// </summary>
        AutoFinish = 2,
        
        /// <summary>
        /// No result message will be displayed.
        /// </summary>
        NoMessage = 1,
        
        /// <summary>
        /// Show result message and wait for OK button click.
        /// </summary>
        ShowMessage = 0,
        Off = NoMessage,
        OneMessageForwholeRun = 3,
    }
    
    /// <summary>
    /// Carrier frequency of RFID tag.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidCarrierFrequency : ushort {
        
        /// <summary>
        /// Carrier frequency 13.56 MHz
        /// </summary>
        Rf_13_56MHz = 1,
        
        /// <summary>
        /// Carrier frequency 125 kHz
        /// </summary>
        Rf_125kHz = 0,
        RfidCarrierFrequency1356MHz = Rf_13_56MHz,
        RfidCarrierFrequencyUnknown = 2,
    }
    
    /// <summary>
    /// RFID command state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidCommandState : ushort {
        
        /// <summary>
        /// Tag write error (e.g. write protection).
        /// </summary>
        TagWriteError = 9,
        
        /// <summary>
        /// Tag read error.
        /// </summary>
        TagReadError = 8,
        
        /// <summary>
        /// Tag parameter read/write error.
        /// </summary>
        TagParamError = 7,
        
        /// <summary>
        /// Tag not found.
        /// </summary>
        TagNotFound = 6,
        
        /// <summary>
        /// Corresponding protocol not loaded.
        /// </summary>
        ProtocolNotLoaded = 5,
        
        /// <summary>
        /// Communication error.
        /// </summary>
        CommunicationError = 4,
        
        /// <summary>
        /// Carrier not active.
        /// </summary>
        CarrierNotActive = 3,
        
        /// <summary>
        /// Antenna error.
        /// </summary>
        AntennaError = 2,
        
        /// <summary>
        /// No errors occurred.
        /// </summary>
        Ok = 1,
        
        /// <summary>
        /// RFID command state not known.
        /// </summary>
        Undefined = 0,
        Error = 10,
        Rejected_busy = 11,
        Busy = 12,
        Idle = 13,
        ReaderNotAvailable = 14,
        ReaderNotReady = 15,
        TagIsProtected = 16,
        TagLost = 17,
        Timeout = 18,
    }
    
    /// <summary>
    /// RFID protocol.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidProtocol : ushort {
        
        /// <summary>
        /// ISO 15693 protocol.
        /// </summary>
        ISO_15693 = 3,
        
        /// <summary>
        /// ISO 14443B protocol.
        /// </summary>
        ISO_14443B = 2,
        
        /// <summary>
        /// ISO 14443A protocol.
        /// </summary>
        ISO_14443A = 1,
        
        /// <summary>
        /// ISO 14223 protocol.
        /// </summary>
        ISO_14223 = 0,
        ProtocolUnknown = 4,
    }
    
    /// <summary>
    /// Type of RFID reader device.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidReaderType : ushort {
        
        /// <summary>
        /// Dosing unit of Hybrid Dosing module.
        /// </summary>
        DosingModule = 2,
        
        /// <summary>
        /// Smart Sample or Liquid Dosing unit.
        /// </summary>
        SmartSample = 1,
        
        /// <summary>
        /// External RFID reader device.
        /// </summary>
        External = 0,
        Bluetooth = 3,
    }
    
    /// <summary>
    /// RFID scanning mode settings.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidScanningMode : ushort {
        
        /// <summary>
        /// Polling mode.
        /// </summary>
        Polling = 3,
        
        /// <summary>
        /// Running mode.
        /// </summary>
        Running = 2,
        
        /// <summary>
        /// Not active.
        /// </summary>
        NotActive = 1,
        
        /// <summary>
        /// RFID scanning mode not known.
        /// </summary>
        Undefined = 0,
        ActiveInventory = 4,
        SingleScan = 5,
        Stopped = NotActive,
    }
    
    /// <summary>
    /// On/off state of RFID tag connectors.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidTagConnState : ushort {
        
        /// <summary>
        /// Connected.
        /// </summary>
        Connected = 2,
        
        /// <summary>
        /// Disconnected.
        /// </summary>
        Disconnected = 1,
        
        /// <summary>
        /// Connection state not known.
        /// </summary>
        Undefined = 0,
        NoTag = Disconnected,
        TagPresent = Connected,
    }
    
    /// <summary>
    /// Date time kind
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RpcDateTimeKind : ushort {
        
        /// <summary>
        /// Local
        /// </summary>
        Local = 3,
        
        /// <summary>
        /// Utc
        /// </summary>
        Utc = 2,
        
        /// <summary>
        /// Unspecified
        /// </summary>
        Unspecified = 1,
        
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Screen color values.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ScreenColor : ushort {
        
        /// <summary>
        /// Orange
        /// </summary>
        Orange = 8,
        
        /// <summary>
        /// Yellow
        /// </summary>
        Yellow = 7,
        
        /// <summary>
        /// Red
        /// </summary>
        Red = 6,
        
        /// <summary>
        /// Green
        /// </summary>
        Green = 5,
        
        /// <summary>
        /// Blue
        /// </summary>
        Blue = 4,
        
        /// <summary>
        /// Gray
        /// </summary>
        Gray = 3,
        
        /// <summary>
        /// White
        /// </summary>
        White = 2,
        
        /// <summary>
        /// Black
        /// </summary>
        Black = 1,
        
        /// <summary>
        /// Default
        /// </summary>
        Default = 0,
        ConvertToForegroundColor = 9,
        ConvertToBackgroundColor = 10,
    }
    
    /// <summary>
    /// Shortcut type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ShortcutType : ushort {
        
        /// <summary>
        /// Immediate execution.
        /// </summary>
        ImmediateStart = 2,
        
        /// <summary>
        /// Registered shortcut.
        /// </summary>
        Shortcut = 1,
        
        /// <summary>
        /// Shortcut not known.
        /// </summary>
        Undefined = 0,
        Immediate = ImmediateStart,
    }
    
    /// <summary>
    /// SmartSens of device.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Smartsens : ushort {
        
        /// <summary>
        /// Right SmartSens sensor (n° 2).
        /// </summary>
        SmartsensRight = 2,
        
        /// <summary>
        /// Left SmartSens sensor (n° 1).
        /// </summary>
        SmartsensLeft = 1,
        
        /// <summary>
        /// SmartSens not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// SmartSens function.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SmartsensFunction : ushort {
        
        /// <summary>
        /// Left door sensor activated.
        /// </summary>
        DoorLeft = 3,
        
        /// <summary>
        /// Right door sensor activated.
        /// </summary>
        DoorRight = 2,
        
        /// <summary>
        /// SmartSens disabled.
        /// </summary>
        Off = 1,
        
        /// <summary>
        /// Function not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Static detection status values.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StaticDetectStatus : ushort {
        
        /// <summary>
        /// Threshold exceeded (test passed).
        /// </summary>
        ThresholdExceeded = 6,
        
        /// <summary>
        /// Below threshold (continue detection).
        /// </summary>
        BelowThreshold = 5,
        
        /// <summary>
        /// Short circuit error.
        /// </summary>
        ShortCircuit = 4,
        
        /// <summary>
        /// Stopped.
        /// </summary>
        Stopped = 3,
        
        /// <summary>
        /// Failed - other errors.
        /// </summary>
        Failed = 2,
        
        /// <summary>
        /// Unstable.
        /// </summary>
        Unstable = 1,
        
        /// <summary>
        /// Unknown result. Always check if updated before evaluating.
        /// </summary>
        Undefined = 0,
        Error = Failed,
        DetectionError = 7,
        ContactsOpen = 8,
        Unknown = Undefined,
        Disabled = 9,
    }
    
    /// <summary>
    /// StatusBar display mode.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StatusBarDisplayMode : ushort {
        
        /// <summary>
        /// Error.
        /// </summary>
        Error = 5,
        
        /// <summary>
        /// Warning.
        /// </summary>
        Warning = 4,
        
        /// <summary>
        /// Info.
        /// </summary>
        Info = 3,
        
        /// <summary>
        /// Busy.
        /// </summary>
        Busy = 2,
        
        /// <summary>
        /// Invisible.
        /// </summary>
        Invisible = 1,
        
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        Progress = Busy,
        Information = Info,
    }
    
    /// <summary>
    /// Status light color.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StatusLightColor : ushort {
        
        /// <summary>
        /// Orange
        /// </summary>
        Orange = 4,
        
        /// <summary>
        /// Red
        /// </summary>
        Red = 3,
        
        /// <summary>
        /// Green
        /// </summary>
        Green = 2,
        
        /// <summary>
        /// Blue
        /// </summary>
        Blue = 1,
        
        /// <summary>
        /// All lights off.
        /// </summary>
        Off = 0,
    }
    
    /// <summary>
    /// StringToDevice status.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum StringToDeviceStatus : ushort {
        
        /// <summary>
        /// Error occurred during execution.
        /// </summary>
        Error = 5,
        
        /// <summary>
        /// Device not connected.
        /// </summary>
        DeviceNotConnected = 4,
        
        /// <summary>
        /// No device selected.
        /// </summary>
        DeviceNotSelected = 3,
        
        /// <summary>
        /// String too long.
        /// </summary>
        StringTooLong = 2,
        
        /// <summary>
        /// Execution OK.
        /// </summary>
        Ok = 1,
        
        /// <summary>
        /// Undefined status.
        /// </summary>
        Undefined = 0,
        SuccessfullySent = Ok,
        SendingOfStringFailed = Error,
    }
    
    /// <summary>
    /// Substance type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SubstanceType : ushort {
        
        /// <summary>
        /// Liquid substance.
        /// </summary>
        Liquid = 1,
        
        /// <summary>
        /// Powder.
        /// </summary>
        Powder = 0,
    }
    
    /// <summary>
    /// System state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SystemState : ushort {
        
        /// <summary>
        /// Dosing lift is blocked.
        /// </summary>
        DosingLiftBlocked = 36,
        
        /// <summary>
        /// Sample changer is missing.
        /// </summary>
        SampleChangerMissingError = 35,
        
        /// <summary>
        /// Too strong resistance at drive of sample changer.
        /// </summary>
        SampleChangerTooStrongResistanceError = 34,
        
        /// <summary>
        /// Initialization error at sample changer.
        /// </summary>
        SampleChangerInitializeError = 33,
        
        /// <summary>
        /// Pump over pressure.
        /// </summary>
        PumpOverPressure = 32,
        
        /// <summary>
        /// No pressure increase detected during pumping cycle.
        /// </summary>
        PumpNoPressureIncrease = 31,
        
        /// <summary>
        /// No pressure decrease detected during pump venting cycle.
        /// </summary>
        PumpNoPressureDecrease = 30,
        
        /// <summary>
        /// Leakage detected in pump.
        /// </summary>
        PumpLeakage = 29,
        
        /// <summary>
        /// Sensor shows exceeding values above allowed initial zero range.
        /// </summary>
        InitialZeroAbove = 28,
        
        /// <summary>
        /// Sensor shows exceeding values below allowed initial zero range.
        /// </summary>
        InitialZeroBelow = 27,
        
        /// <summary>
        /// Sensor shows values outside of allowed initial zero range.
        /// </summary>
        InitialZero = 26,
        
        /// <summary>
        /// SD card is full.
        /// </summary>
        SdCardFull = 25,
        
        /// <summary>
        /// SD card is almost full.
        /// </summary>
        SdCardAlmostFull = 24,
        
        /// <summary>
        /// Error in writing to Alibi memory.
        /// </summary>
        AlibiMemoryNotWorking = 23,
        
        /// <summary>
        /// Alibi memory is full.
        /// </summary>
        AlibiMemoryFull = 22,
        
        /// <summary>
        /// Record length approaches Alibi memory totals.
        /// </summary>
        AlibiMemoryAlmostFull = 21,
        
        /// <summary>
        /// System memory SRAM was 98 % or more full.
        /// </summary>
        CriticalMemoryUsage = 20,
        
        /// <summary>
        /// System memory SRAM was 80 % or more full.
        /// </summary>
        HighMemoryUsage = 19,
        
        /// <summary>
        /// Last service more than limit months ago.
        /// </summary>
        ServiceReminder = 18,
        
        /// <summary>
        /// Door open & smart sens receives no result for more than 5 seconds
        /// </summary>
        SmartSensNotWorking = 17,
        
        /// <summary>
        /// If no valid information can be retrieved from the display, this result is sent
        /// </summary>
        WeighingDisplayNotWorking = 16,
        
        /// <summary>
        /// Automation in progress.
        /// </summary>
        AutomationInProgress = 15,
        
        /// <summary>
        /// Adjustment or linearization is recommended because the weighing position was moved or location moves, or due to balance repair
        /// </summary>
        CalibrationInvalidated = 14,
        
        /// <summary>
        /// Weighing is technically not possible
        /// </summary>
        CommunicationWithWeighingBridgeNotPossible = 13,
        
        /// <summary>
        /// Other technical defects that still allow correct weighing.
        /// </summary>
        OtherTechnDefectsThatStillAllowCorrectWeighing = 12,
        
        /// <summary>
        /// Other technical defects that hinder correct weighing.
        /// </summary>
        OtherTechnDefectsThatHinderCorrectWeighing = 11,
        
        /// <summary>
        /// Automatic door is not working.
        /// </summary>
        AutomaticDoorNotWorking = 10,
        
        /// <summary>
        /// ESD detection does not work.
        /// </summary>
        ElectrostaticDetectionHardwareError = 9,
        
        /// <summary>
        /// Leveling sensor is not responding
        /// </summary>
        CommunicationWithLevelingSensorNotPossible = 8,
        
        /// <summary>
        /// Date has not been set by client or was lost.
        /// </summary>
        DateNotSetOrLost = 7,
        
        /// <summary>
        /// Adjustment or test is running.
        /// </summary>
        AdjustmentOrTestRunning = 6,
        
        /// <summary>
        /// ESD charge detected.
        /// </summary>
        ElectrostaticChargeDetected = 5,
        
        /// <summary>
        /// System error.
        /// </summary>
        SystemError = 4,
        
        /// <summary>
        /// Outside of level.
        /// </summary>
        InclinometerOutOfLevel = 3,
        
        /// <summary>
        /// Weight is below weighing range (MinWeigh).
        /// </summary>
        WeightBelowMinWeigh = 2,
        
        /// <summary>
        /// System state not OK to use.
        /// </summary>
        WeightNotOk = 1,
        
        /// <summary>
        /// Undefined system state
        /// </summary>
        Undefined = 0,
        Air = 37,
        WeighingChamber = 38,
        Display = 39,
        LeftInputsOutputs = 40,
        NaturalWeighment = 41,
        SystemdiscspacewarningWarning = 42,
        SystemdiscspacewarningError = 43,
    }
    
    /// <summary>
    /// Severity level of system state
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SystemStateSeverity : ushort {
        
        /// <summary>
        /// Error.
        /// </summary>
        Error = 3,
        
        /// <summary>
        /// Warning.
        /// </summary>
        Warning = 2,
        
        /// <summary>
        /// Information.
        /// </summary>
        Info = 1,
        
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        None = Undefined,
    }
    
    /// <summary>
    /// Tare type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TareType : ushort {
        
        /// <summary>
        /// No tare type.
        /// </summary>
        None = 3,
        
        /// <summary>
        /// Pretare type.
        /// </summary>
        Pretare = 2,
        
        /// <summary>
        /// Tare type.
        /// </summary>
        Tare = 1,
        
        /// <summary>
        /// Unknown tare type.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// TaringResult
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TaringResult : ushort {
        
        /// <summary>
        /// Taring successful.
        /// </summary>
        Done = 7,
        
        /// <summary>
        /// Taring successful, but measurement failed.
        /// </summary>
        DoneMeasurementFailed = 6,
        
        /// <summary>
        /// Taring process has been canceled.
        /// </summary>
        Canceled = 5,
        
        /// <summary>
        /// It took more than the allowed time to start movements.
        /// </summary>
        Timeout = 4,
        
        /// <summary>
        /// Gross weight becomes negative.
        /// </summary>
        NegativeGrossWeight = 3,
        
        /// <summary>
        /// It exceeds the maximum load.
        /// </summary>
        Overload = 2,
        
        /// <summary>
        /// It drops below the minimum weighable load.
        /// </summary>
        Underload = 1,
        
        /// <summary>
        /// Unknown result.
        /// </summary>
        Undefined = 0,
        InOverloadRange = Overload,
        NotExecuted = 8,
        TaringSucceededAndWeightStable = 9,
        TaringSucceededAndWeightChanging = 10,
        AboveMaximumRange = 11,
        BelowMinimumRange = 12,
        OutOfRange = 13,
    }
    
    /// <summary>
    /// Test result state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestResultState : ushort {
        
        /// <summary>
        /// Test failed.
        /// </summary>
        Failed = 4,
        
        /// <summary>
        /// Test passed with warning.
        /// </summary>
        PassedWithWarning = 3,
        
        /// <summary>
        /// Test passed.
        /// </summary>
        Passed = 2,
        
        /// <summary>
        /// Test canceled.
        /// </summary>
        Canceled = 1,
        
        /// <summary>
        /// Test state not known.
        /// </summary>
        Undefined = 0,
        CancelledByUser = Canceled,
        CancelledByNewWeighing = 5,
        ScaleCodeChanged = 6,
    }
    
    /// <summary>
    /// Test schedule type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestScheduleType : ushort {
        
        /// <summary>
        /// Annual test.
        /// </summary>
        Annually = 6,
        
        /// <summary>
        /// Quarterly test.
        /// </summary>
        Quarterly = 5,
        
        /// <summary>
        /// Monthly test.
        /// </summary>
        Monthly = 4,
        
        /// <summary>
        /// Weekly test.
        /// </summary>
        Weekly = 3,
        
        /// <summary>
        /// Daily test.
        /// </summary>
        Daily = 2,
        
        /// <summary>
        /// Manual test.
        /// </summary>
        Manually = 1,
        
        /// <summary>
        /// Test schedule not known.
        /// </summary>
        Undefined = 0,
        Once = 7,
        Custom = 8,
    }
    
    /// <summary>
    /// Test step result state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestStepResultState : ushort {
        
        /// <summary>
        /// Test result state unknown.
        /// </summary>
        Unkown = 4,
        
        /// <summary>
        /// Test error level.
        /// </summary>
        Error = 3,
        
        /// <summary>
        /// Test warning level.
        /// </summary>
        Warning = 2,
        
        /// <summary>
        /// Test OK.
        /// </summary>
        Ok = 1,
        
        /// <summary>
        /// Test result state not known.
        /// </summary>
        Undefined = 0,
        Pass = Ok,
        Fail = Error,
        CancelledByUser = 5,
        CancelledByNewWeighing = 6,
    }
    
    /// <summary>
    /// Test step type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestStepType : ushort {
        
        /// <summary>
        /// Tare test step.
        /// </summary>
        Tare = 3,
        
        /// <summary>
        /// Zero test step.
        /// </summary>
        Zero = 2,
        
        /// <summary>
        /// Weight test step.
        /// </summary>
        Weight = 1,
        
        /// <summary>
        /// Test step type unknown.
        /// </summary>
        Undefined = 0,
        Preload = 4,
        Measurepoint = 5,
        Postload = 6,
        Positional = 7,
    }
    
    /// <summary>
    /// Test trigger.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestTrigger : ushort {
        
        /// <summary>
        /// Automatic test trigger.
        /// </summary>
        Automatic = 2,
        
        /// <summary>
        /// Manual test trigger.
        /// </summary>
        Manual = 1,
        
        /// <summary>
        /// Test trigger state not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Test type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TestType : ushort {
        
        /// <summary>
        /// Changed repeatability verification test type
        /// </summary>
        ARPT1 = 8,
        
        /// <summary>
        /// Eccentricity test type.
        /// </summary>
        EC = 7,
        
        /// <summary>
        /// Repeatability verification test type.
        /// </summary>
        RPT1 = 6,
        
        /// <summary>
        /// Repeatability test type.
        /// </summary>
        RP1 = 5,
        
        /// <summary>
        /// Second accuracy test type.
        /// </summary>
        SET2 = 4,
        
        /// <summary>
        /// Second accuracy verification test type.
        /// </summary>
        SE2 = 3,
        
        /// <summary>
        /// Accuracy test type.
        /// </summary>
        SET1 = 2,
        
        /// <summary>
        /// Accuracy verification test type.
        /// </summary>
        SE1 = 1,
        
        /// <summary>
        /// Test type not known or not defined.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Time display format
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TimeDisplayFormat : ushort {
        
        /// <summary>
        /// 12-hour clock, with colon separator
        /// </summary>
        HH12ColonMM = 4,
        
        /// <summary>
        /// 24-hour clock, with colon separator
        /// </summary>
        HH24ColonMM = 3,
        
        /// <summary>
        /// 12-hour clock, with dot separator
        /// </summary>
        HH12DotMM = 2,
        
        /// <summary>
        /// 24-hour clock, with dot separator
        /// </summary>
        HH24DotMM = 1,
        
        /// <summary>
        /// Default system format
        /// </summary>
        Default = 0,
        Unspecified = Default,
        HHdotMMdotssAP = HH12DotMM,
        HHdotMM = HH24DotMM,
        hhcolonMMcolonssAP = HH12ColonMM,
        HHcolonMM = HH24ColonMM,
    }
    
    /// <summary>
    /// Indicator color of tolerance profile.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ToleranceProfileIndicatorColor : ushort {
        
        /// <summary>
        /// Black
        /// </summary>
        Black = 8,
        
        /// <summary>
        /// Green
        /// </summary>
        Green = 7,
        
        /// <summary>
        /// Blue
        /// </summary>
        Blue = 6,
        
        /// <summary>
        /// Red
        /// </summary>
        Red = 5,
        
        /// <summary>
        /// Yellow
        /// </summary>
        Yellow = 4,
        
        /// <summary>
        /// White
        /// </summary>
        White = 3,
        
        /// <summary>
        /// Neutral
        /// </summary>
        Neutral = 2,
        
        /// <summary>
        /// No specific color
        /// </summary>
        None = 1,
        
        /// <summary>
        /// Unknown color
        /// </summary>
        Undefined = 0,
        UnchangedSinceLastPrint = 9,
    }
    
    /// <summary>
    /// Weighing value release.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ValueRelease : ushort {
        
        /// <summary>
        /// Very reliable.
        /// </summary>
        VeryReliable = 5,
        
        /// <summary>
        /// Reliable.
        /// </summary>
        Reliable = 4,
        
        /// <summary>
        /// Reliable and fast.
        /// </summary>
        ReliableFast = 3,
        
        /// <summary>
        /// Fast.
        /// </summary>
        Fast = 2,
        
        /// <summary>
        /// Very fast.
        /// </summary>
        VeryFast = 1,
        
        /// <summary>
        /// Value release not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Violation action.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ViolationAction : ushort {
        
        /// <summary>
        /// Prompt the user for action.
        /// </summary>
        PromptForAction = 2,
        
        /// <summary>
        /// Do no accept a negative weight.
        /// </summary>
        DoNotAccept = 1,
        
        /// <summary>
        /// Accept without restrictions.
        /// </summary>
        Accept = 0,
        Ignore = Accept,
        Cancel = DoNotAccept,
    }
    
    /// <summary>
    /// Visual state mode
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum VisualStateMode : ushort {
        
        /// <summary>
        /// Scroll position visual state, use change to
        /// </summary>
        ScrollPositionVisualState = 2,
        
        /// <summary>
        /// New scroll position is the currently selected item number
        /// </summary>
        ScrollPositionCurrent = 1,
        
        /// <summary>
        /// New scroll position is the item number at the top of view port
        /// </summary>
        ScrollPositionTop = 0,
        Default = ScrollPositionCurrent,
        Override = ScrollPositionVisualState,
        Initialized = ScrollPositionVisualState,
        ScrollToTop = ScrollPositionTop,
    }
    
    /// <summary>
    /// WeighingEnvironment.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeighingEnvironment : ushort {
        
        /// <summary>
        /// Automatic detection.
        /// </summary>
        Automatic = 6,
        
        /// <summary>
        /// Very unstable.
        /// </summary>
        VeryUnstable = 5,
        
        /// <summary>
        /// Unstable.
        /// </summary>
        Unstable = 4,
        
        /// <summary>
        /// Standard.
        /// </summary>
        Standard = 3,
        
        /// <summary>
        /// Stable.
        /// </summary>
        Stable = 2,
        
        /// <summary>
        /// Very stable.
        /// </summary>
        VeryStable = 1,
        
        /// <summary>
        /// Weighing environment not known.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// WeighingMode.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeighingMode : ushort {
        
        /// <summary>
        /// Dynamic weighing.
        /// </summary>
        DynamicWeighing = 5,
        
        /// <summary>
        /// Check weighing.
        /// </summary>
        CheckWeighing = 4,
        
        /// <summary>
        /// Sensor.
        /// </summary>
        SensorMode = 3,
        
        /// <summary>
        /// Dosing.
        /// </summary>
        Dosing = 2,
        
        /// <summary>
        /// Universal.
        /// </summary>
        Universal = 1,
        
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// WeighingResult
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeighingResult : ushort {
        
        /// <summary>
        /// Record failed AlibiMemoryFull: Weighing result lost.
        /// </summary>
        FailedAlibiFull = 6,
        
        /// <summary>
        /// Record failed: Alibi memory corrupt.
        /// </summary>
        FailedAlibi = 5,
        
        /// <summary>
        /// Cannot perform weighing for an undefined reason.
        /// </summary>
        Failed = 4,
        
        /// <summary>
        /// Weighing time out, weight can not be measured within a given time.
        /// </summary>
        Timeout = 3,
        
        /// <summary>
        /// Weighing canceled.
        /// </summary>
        Cancel = 2,
        
        /// <summary>
        /// Weighing completed.
        /// </summary>
        Ok = 1,
        
        /// <summary>
        /// Unknown.
        /// </summary>
        Undefined = 0,
        NotStable = 7,
        Unstable = NotStable,
        WeightNotStable = NotStable,
        Stable = Ok,
        StableWeight = Ok,
        Overrange = 8,
        NotYetWeighed = 9,
    }
    
    /// <summary>
    /// Weight class determines the permitted maximum errors of a balance.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightClass : ushort {
        
        /// <summary>
        /// Non-legal for trade.
        /// </summary>
        Own = 18,
        
        /// <summary>
        /// Weight class ASTM 7.
        /// </summary>
        ASTM7 = 17,
        
        /// <summary>
        /// Weight class ASTM 6.
        /// </summary>
        ASTM6 = 16,
        
        /// <summary>
        /// Weight class ASTM 5.
        /// </summary>
        ASTM5 = 15,
        
        /// <summary>
        /// Weight class ASTM 4.
        /// </summary>
        ASTM4 = 14,
        
        /// <summary>
        /// Weight class ASTM 3.
        /// </summary>
        ASTM3 = 13,
        
        /// <summary>
        /// Weight class ASTM 2.
        /// </summary>
        ASTM2 = 12,
        
        /// <summary>
        /// Weight class ASTM 1.
        /// </summary>
        ASTM1 = 11,
        
        /// <summary>
        /// Weight class ASTM 0.
        /// </summary>
        ASTM0 = 10,
        
        /// <summary>
        /// Weight class ASTM 00.
        /// </summary>
        ASTM00 = 9,
        
        /// <summary>
        /// Weight class ASTM 000.
        /// </summary>
        ASTM000 = 8,
        
        /// <summary>
        /// Weight class M3: average accuracy, EAS MPEL ±0.5
        /// </summary>
        M3 = 7,
        
        /// <summary>
        /// Weight class M2: good accuracy, EAS MPEL ±1.5.
        /// </summary>
        M2 = 6,
        
        /// <summary>
        /// Weight class M1: high accuracy, EAS MPEL  ±0.5.
        /// </summary>
        M1 = 5,
        
        /// <summary>
        /// Weight class F2: average accuracy, EAS MPEL  1.5 e.
        /// </summary>
        F2 = 4,
        
        /// <summary>
        /// Weight class F1: good accuracy, EAS MPEL  0.5 e.
        /// </summary>
        F1 = 3,
        
        /// <summary>
        /// Weight class E2: average accuracy, EAS MPEL 1.5 e.
        /// </summary>
        E2 = 2,
        
        /// <summary>
        /// Weight class E1: good accuracy, EAS MPEL  0.5 e.
        /// </summary>
        E1 = 1,
        
        /// <summary>
        /// None / undefined.
        /// </summary>
        Undefined = 0,
        WeightClass1 = 19,
        WeightClass2 = 20,
        WeightClass3 = 21,
        WeightClass4 = 22,
        WeightClassM1_1 = 23,
        WeightClassM1_2 = 24,
        WeightClassM1_3 = 25,
        WeightClassM2_1 = 26,
        WeightClassM2_2 = 27,
        WeightClassM2_3 = 28,
        WeightClassM3_1 = 29,
        WeightClassM3_2 = 30,
        WeightClassM3_3 = 31,
        WeightClassOther = 32,
    }
    
    /// <summary>
    /// WeightDetectionMode.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightDetectionMode : ushort {
        
        /// <summary>
        /// Weight change in any direction.
        /// </summary>
        AnyDelta = 8,
        
        /// <summary>
        /// Negative weight change.
        /// </summary>
        NegativeDelta = 7,
        
        /// <summary>
        /// Positive weight change.
        /// </summary>
        PositiveDelta = 6,
        
        /// <summary>
        /// Negative or positive transition.
        /// </summary>
        AnyTransition = 5,
        
        /// <summary>
        /// Negative transition.
        /// </summary>
        NegativeTransition = 4,
        
        /// <summary>
        /// Positive transition.
        /// </summary>
        PositiveTransition = 3,
        
        /// <summary>
        /// Below or equal to threshold.
        /// </summary>
        BelowOrEqual = 2,
        
        /// <summary>
        /// Above or equal to threshold.
        /// </summary>
        AboveOrEqual = 1,
        
        /// <summary>
        /// Detection mode undefined.
        /// </summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Weight state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightState : ushort {
        
        /// <summary>
        /// Startup phase.
        /// </summary>
        Startup = 5,
        
        /// <summary>
        /// Weight below min weigh.
        /// </summary>
        BelowMinWeigh = 4,
        
        /// <summary>
        /// Value available.
        /// </summary>
        Available = 3,
        
        /// <summary>
        /// Load exceeds the maximum weighing range.
        /// </summary>
        Overload = 2,
        
        /// <summary>
        /// Load drops below the minimum weighing range (has not been placed on weighing pan?).
        /// </summary>
        Underload = 1,
        
        /// <summary>
        /// Weight state not known.
        /// </summary>
        Undefined = 0,
        Gross = Available,
        Invalid = 6,
        ZeroRange = 7,
        InclusiveTaringRange = 8,
        ExceededZeroSettingCapacity = 9,
        ExceededTaringCapacity = 10,
    }
    
    /// <summary>
    /// Zeroing result.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ZeroingResult : ushort {
        
        /// <summary>
        /// Zeroing successful.
        /// </summary>
        Done = 7,
        
        /// <summary>
        /// Zeroing successful, but measurement failed..
        /// </summary>
        DoneMeasurementFailed = 6,
        
        /// <summary>
        /// Zeroing process has been canceled.
        /// </summary>
        Canceled = 5,
        
        /// <summary>
        /// It takes more than the allowed time to start movements.
        /// </summary>
        Timeout = 4,
        
        /// <summary>
        /// Weight value for zeroing not in valid range.
        /// </summary>
        OutOfZeroRange = 3,
        
        /// <summary>
        /// It exceeds the maximum load.
        /// </summary>
        Overload = 2,
        
        /// <summary>
        /// It drops below the minimum weighable load.
        /// </summary>
        Underload = 1,
        
        /// <summary>
        /// Unknown result.
        /// </summary>
        Undefined = 0,
        OutOfLimit = OutOfZeroRange,
        NotExecuted = 8,
        Imbalanced = 9,
        AboveMaximumRange = 10,
        BelowMinimumRange = 11,
    }
}
