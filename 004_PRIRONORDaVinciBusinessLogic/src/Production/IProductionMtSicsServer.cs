namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;

    /// <summary>
    /// Provides access to the production PRIRONOR-SICS server. This server processes all PRIRONOR-SICS interface commands.
    /// </summary>
    public interface IProductionMtSicsServer : IMtSicsServerBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the operating mode of the production PRIRONOR-SICS server.
        /// </summary>
        ProductionMtSicsServerOperatingMode OperatingMode { get; set; }

        #endregion
    }
}
