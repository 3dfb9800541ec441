namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Result codes of the wave audio functions (mmsystem.h).
    /// </summary>
    internal enum MMRESULT : uint
    {
        MMSYSERR_NOERROR = 0,
        MMSYSERR_ERROR = 1,
        MMSYSERR_BADDEVICEID = 2,
        MMSYSERR_NOTENABLED = 3,
        MMSYSERR_ALLOCATED = 4,
        MMSYSERR_INVALHANDLE = 5,
        MMSYSERR_NODRIVER = 6,
        MMSYSERR_NOMEM = 7,
        MMSYSERR_NOTSUPPORTED = 8,
        MMSYSERR_INVALPARAM = 11
    }
}
