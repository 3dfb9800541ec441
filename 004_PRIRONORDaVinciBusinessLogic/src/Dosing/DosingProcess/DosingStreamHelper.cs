/*
 * Starts and stops a dosing stream on the reserved dosing module, and does so only when extended
 * dosing stream duration is enabled. A flag remembers whether a start was issued, so repeated
 * start calls send a single StartDosingStream and a stop is sent only after a start. The flag
 * changes before the device call, and a SpectraException from either call is logged and not
 * rethrown.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    #region Using

    using System;

    using log4net;

    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    #endregion

    public class DosingStreamHelper : IDosingStreamHelper
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingStreamHelper));

        private readonly IDosingModuleService _dosingModuleService;

        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;

        private readonly bool _isExtendedDosingStreamDurationEnabled;

        private readonly AlgorithmType _algorithmType;

        private bool _isDosingStreamStarted;

        #endregion

        public DosingStreamHelper(IDosingModuleService dosingModuleService, IReservationProvider<Guid> dosingModuleReservationProvider, bool isExtendedDosingStreamDurationEnabled, AlgorithmType algorithmType)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
            _isExtendedDosingStreamDurationEnabled = isExtendedDosingStreamDurationEnabled;
            _algorithmType = algorithmType;
        }

        public void StartDosingStreamIfNecessary()
        {
            // When the extended duration is disabled, both methods return at once and never touch
            // the flag or the module.
            if (!_isExtendedDosingStreamDurationEnabled)
            {
                return;
            }

            if (_isDosingStreamStarted)
            {
                return;
            }

            // Set before the call, so a start that fails is still counted as started and a later
            // stop request will still send StopDosingStream.
            _isDosingStreamStarted = true;

            try
            {
                _dosingModuleService.StartDosingStream(_dosingModuleReservationProvider.Reservation, _algorithmType);
            }
            catch (SpectraException spectraException)
            {
                Logger.Error("StartDosingStream failed", spectraException);
            }
        }

        public void StopDosingStreamIfNecessary()
        {
            if (!_isExtendedDosingStreamDurationEnabled)
            {
                return;
            }

            if (!_isDosingStreamStarted)
            {
                return;
            }

            // Cleared before the call, so a stop that fails is not retried by a later stop
            // request.
            _isDosingStreamStarted = false;

            try
            {
                _dosingModuleService.StopDosingStream(_dosingModuleReservationProvider.Reservation);
            }
            catch (SpectraException spectraException)
            {
                Logger.Error("StopDosingStream failed", spectraException);
            }
        }
    }
}
