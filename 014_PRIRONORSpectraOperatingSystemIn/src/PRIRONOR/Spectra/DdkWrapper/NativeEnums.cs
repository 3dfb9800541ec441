using System;

namespace PRIRONOR.Spectra.DdkWrapper
{
    /// <summary>
    /// Flag values of CreateFile (winbase.h).
    /// </summary>
    internal static class NativeEnums
    {
        [Flags]
        public enum FileAccess : uint
        {
            None = 0,
            Write = 0x40000000,
            Read = 0x80000000,
            All = Read | Write
        }

        [Flags]
        public enum ShareMode : uint
        {
            None = 0,
            Read = 0x00000001,
            Write = 0x00000002
        }

        public enum CreateDisposition : uint
        {
            CreateNew = 1,
            CreateAlways = 2,
            OpenExisting = 3,
            OpenAlways = 4,
            TruncateExisting = 5
        }

        [Flags]
        public enum FlagsAndAttribute : uint
        {
            AttributeNormal = 0x00000080,
            FlagOverlapped = 0x40000000
        }
    }
}
