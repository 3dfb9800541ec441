namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    /// <summary>
    /// Extends the IMtSicsServerBase for methods applicable to WTB and BA scale types.
    /// </summary>
    public interface IMtSicsServer : IMtSicsServerBase
    {
        /// <summary>
        /// The caller supplies the default mode rather than the server fixing it.
        /// </summary>
        void SetDefaultOperatingMode(MtSicsServerOperatingMode defaultMode);
    }
}
