namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Status : UInt16
    {
        OpeningEntirely = 0x0007,
        OpeningToApert = 0x0006,
        Closing = 0x0005,
        Error = 0x0004,
        Open = 0x0003,
        OpenLeft = 0x0002,
        OpenRight = 0x0001,
        Closed = 0x0000,
        // values read by 004 BusinessLogic
        RepairStatus = 8,
        PartlyOpen = 9,
        PartiallyOpenClosing = 10,
        PartiallyOpen = 11,
        Opening = 12,
        OpenTimer2 = 13,
        OpenTimer1 = 14,
        Moving = 15,
        Deadlocked = 16,
        ClosingTriggered = 17,
        AutoOpen = 18,
        UNKNOWN = 19,
        Ready = 20,
        PartiallyOpened = 21,
        OpeningTriggered = 22,
        OpeningCompletedButNotChecked = 23,
        OpenedVirtually = 24,
        OpenWithPassive = 25,
        OpenWithActive = 26,
        OpenOut = 27,
        OpenIn = 28,
        NotClosed = 29,
        Locked = 30,
        HalfOpen = 31,
        Disabled = 32,
        ClosedWithFault = 33,
        Buffering = 34,
        FullOpen = Open,
        Opened = Open,
        CompletelyOpen = Open,
        FailedPositionInfoNotReceived = 35,
    }
}
