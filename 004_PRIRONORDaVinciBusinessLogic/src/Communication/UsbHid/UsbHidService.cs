/*
 * Types automatically transferred weighing results through a USB HID keyboard function while the
 * service is activated. Activate subscribes to the facade's ResultAdded event once, Deactivate
 * unsubscribes, and Dispose calls Deactivate. Each result is filtered by its transfer flag, the
 * output mode, the transfer target and keyboard presence. It is then formatted with the current
 * method's result ID count and written as text, and failures are logged instead of propagated.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Interfaces;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.UsbHid
{
    public class UsbHidService : IActivatableService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(UsbHidService));

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly ICommunicationSettings _communicationSettings;
       private readonly IUsbFunctionService  _usbFunctionService;
        /// <summary>
        /// Built once from the communication settings given to the constructor and reused for every
        /// result.
        /// </summary>
        private readonly WeighingResultFormatter _weighingResultFormatter;
        private bool _activated;
        private readonly object _lock = new object();

        public UsbHidService(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ICommunicationSettings communicationSettings,
            IUsbFunctionService usbFunctionService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _communicationSettings = communicationSettings.ThrowIfNull("communicationSettings");
            _usbFunctionService = usbFunctionService.ThrowIfNull("usbFunctionService");
            _weighingResultFormatter = new WeighingResultFormatter(new HidWeighingResultFormatterSettings(communicationSettings));
        }

        public void Activate( )
        {
           lock (_lock)
           {
              if(_activated)
              {
                 return;
              }

              // The flag makes repeated Activate calls harmless. A second subscription would make
              // each result be typed twice.
              _activated = true;
              _weighingTaskApplicationFacade.ResultAdded += OnWeighingTaskApplicationFacadeResultAdded;
           }


        }

        public void Deactivate( )
        {
           lock (_lock)
           {
              // Clears the flag even if the service was never activated, so a later Activate
              // subscribes again.
              _activated = false;
              _weighingTaskApplicationFacade.ResultAdded -= OnWeighingTaskApplicationFacadeResultAdded;
           }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnWeighingTaskApplicationFacadeResultAdded( object sender, ResultAddedEventArgs e )
        {
            if (!e.AutomaticResultTransfer)
            {
                return;
            }

            // Continues only when the mode is Protocol and the target is Hid or Both. For example,
            // mode Protocol with target Both passes, while any other target returns here.
            if (_communicationSettings.AutomaticWeightValueOutputMode != AutomaticWeightValueOutputMode.Protocol
                || (_communicationSettings.ResultTransferTarget != ResultTransferTarget.Hid && _communicationSettings.ResultTransferTarget != ResultTransferTarget.Both))
            {
                return;
            }

            // Exceptions from the keyboard check, the current task lookup, formatting or writing
            // are caught here, so the event that raised them is not affected.
            try
            {
               if (!_usbFunctionService.IsKeyboardConnected)
               {
                  return;
               }

               // The result ID count of the current task's method is read at the time of each
               // result, not cached.
               var resultIds = _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdCount;
               _usbFunctionService.WriteText(_weighingResultFormatter.Format(e.WeighingResult, resultIds));
                
            }
            catch (Exception exception)
            {
                Log.Error("SendMethodResult failed.", exception);
            }


        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from the facade so that a disposed service no longer receives
                // results.
                Deactivate();
            }
        }
    }
}
