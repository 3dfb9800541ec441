namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Platform invokes shared by the OS services wrappers: module loading (coredll.dll) and the
    /// logging and cryptography functions of the OEM's OS services library (Oss.dll).
    /// </summary>
    internal static class SharedNativeMethods
    {
        /// <summary>ERROR_INSUFFICIENT_BUFFER of winerror.h.</summary>
        public const int ErrorInsufficientBuffer = 122;

        /// <summary>INVALID_HANDLE_VALUE, the handle the OSS functions return on failure.</summary>
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        [DllImport("coredll.dll", EntryPoint = "LoadLibraryW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibrary(string lpLibFileName);

        [DllImport("coredll.dll", EntryPoint = "GetProcAddressW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void OssLogWriteMultiLine(string text);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssLogFlush(int timeout);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern IntPtr OssCryptOpenSession();

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptCloseSession(IntPtr session);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptAnalyzeSecurityStatus(out int status);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssCryptVerifyKeyContainer(string keyFilePath, int keyType, out int status);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptAssignDefaultPublicKey(IntPtr session);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptAssignPublicKey(IntPtr session, IntPtr key);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptGenerateKeyPair(IntPtr session, out IntPtr privateKey, out IntPtr publicKey);

        [DllImport("Oss.dll", SetLastError = true)]
        public static extern bool OssCryptDestroyKey(IntPtr key);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OssCryptImportKey(IntPtr session, string path);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssCryptExportKey(IntPtr key, string path);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssCryptWriteSignature(IntPtr session, IntPtr key, string dataFilePath, string signatureFilePath);

        [DllImport("Oss.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool OssCryptVerifySignature(IntPtr session, string filePath, out int result);
    }
}
