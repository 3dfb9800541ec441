namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LftMode : ushort {
        
        Approved100000d = 17,
        
        Approved10000d = 14,
        
        Approved1000d = 11,
        
        Approved100d = 8,
        
        Approved10d = 5,
        
        Approved1d = 2,
        
        NotApproved = 1,
        
        None = 0,
        // values read by 004 BusinessLogic
        NonLftWithLftDisplay = 18,
        LftDisabled3 = 19,
        LftDisabled2 = 20,
        LftDisabled1 = 21,
        Lft200100 = 22,
        Lft200020 = 23,
        Lft200002 = 24,
        Lft100010 = 25,
        Lft100001 = 26,
        Lft0x100000 = 27,
        Lft0x10000 = 28,
        Lft0x1000 = 29,
        Lft0x100 = 30,
        Lft0x10 = 31,
        Lft0x1 = 32
    }
}
