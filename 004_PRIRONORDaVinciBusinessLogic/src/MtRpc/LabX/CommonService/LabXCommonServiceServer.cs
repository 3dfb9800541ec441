/*
 * Handles the LabX common-service requests: ping, client public key registration, localization and
 * display formats, instrument identification, setting the clock, cancel-all, disconnect and
 * standby. Each handler wraps its work in the base class's InvokeWithLog with a name and an
 * optional, lazily built parameter string, validates the request, and throws instrument exceptions
 * for bad input. The encryption key manager is passed in, and every other dependency is resolved
 * once from the instance provider in the constructor. The handlers keep no state between requests;
 * what persists lives in the services and settings they update.
 */
using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Settings;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtRpc;
using BridgeType = PRIRONOR.DaVinci.Devices.Bridge.BridgeType;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Base.Extensions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    public class LabXCommonServiceServer : BaseLabXServiceServer, ILabXCommonServiceServer
    {
        /* Please do not add dependencies unless absolutely necessary. */
        private readonly ILabXEncryptionKeyManager _encryptionKeyManager;
        private readonly ILabXCancelController _cancelController;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILocalization _localization;
        private readonly IDateTimeService _dateTimeService;
        private readonly IKeyboardService _keyboardService;
		private readonly ILabXServerConnection _labXConnection;
        private readonly IStandbyService _standbyService;
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly IBridgeInfo _bridgeInfo;
        private readonly IDateTimeMonitor _dateTimeMonitor;

        public LabXCommonServiceServer(IInstanceProvider instanceProvider,
                                       ILabXEncryptionKeyManager encryptionKeyManager)
        {
            _encryptionKeyManager = encryptionKeyManager;
            _cancelController = instanceProvider.GetInstance<ILabXCancelController>();
            _loadcellSettings = instanceProvider.GetInstance<ILoadcellSettings>();
            _localization = instanceProvider.GetInstance<ILocalization>();
            _dateTimeService = instanceProvider.GetInstance<IDateTimeService>();
            _keyboardService = instanceProvider.GetInstance<IKeyboardService>();
			_labXConnection = instanceProvider.GetInstance<ILabXServerConnection>();
            _standbyService = instanceProvider.GetInstance<IStandbyService>();
            _productSoftwareInfo = instanceProvider.GetInstance<IProductSoftwareInfo>();
            _bridgeInfo = instanceProvider.GetInstance<IBridgeInfo>();
            _dateTimeMonitor = instanceProvider.GetInstance<IDateTimeMonitor>();
        }

        /// <summary>
        /// Ping does nothing beyond the logged invocation, so a normal reply only shows that the
        /// request reached the handler.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void Ping()
        {
            InvokeWithLog("Ping", null, () => { });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters)
        {
            InvokeWithLog("RegisterClientPublicKey", () => "ClientType=" + parameters.ClientType, () =>
            {
                // A null or empty modulus withdraws the client's key: DeleteKey runs whatever the
                // client type is.
                if (null != parameters.ClientPublicKeyModulus && 0 < parameters.ClientPublicKeyModulus.Length)
                {
                    // Only a pair whose modulus and exponent both consist entirely of zero bytes
                    // is rejected; a zero modulus with any nonzero exponent byte goes on to the
                    // client-type check.
                    if (parameters.ClientPublicKeyModulus.All(b => 0 == b))
                    {
                        if (parameters.ClientPublicKeyExponent.All(b => 0 == b))
                        {
                            Log.Error("Modulus and exponent cannot contain only zero values!");
                            throw new InstrumentArgumentException();
                        }
                    }

                    // Only the "LabXWs" client type may register a key, and AddKey takes the
                    // exponent first, then the modulus.
                    if (parameters.ClientType == "LabXWs")
                    {
                        _encryptionKeyManager.AddKey(parameters.ClientPublicKeyExponent, parameters.ClientPublicKeyModulus);
                    }
                    else
                    {
                        Log.ErrorFormat("Invalid client type {0} received.", parameters.ClientType);
                        throw new InstrumentNotSupportedException();
                    }
                }
                else
                {
                    _encryptionKeyManager.DeleteKey();
                }
            });
        }

        /// <summary>
        /// Unlike every other handler in this class, which names "BusinessWorker", this one names
        /// "GuiWorker"; it changes the culture, keyboard language and date and time display
        /// formats.
        /// </summary>
        [RpcRequestHandler("GuiWorker")]
        public void SetLocalization(SetLocalizationRequest parameters)
        {
            InvokeWithLog("SetLocalization", () => string.Format(CultureInfo.InvariantCulture,
                            "Locale={0}; "
                            + "KeyboardLocale={1}; "
                            + "DateDisplayFormat={2}; "
                            + "TimeDisplayFormat={3}",
                            parameters.Locale,
                            parameters.KeyboardLocale,
                            parameters.DateDisplayFormat,
                            parameters.TimeDisplayFormat),
                  () =>
                  {
                      // Each setting is applied only when the request carries it, so a request
                      // with just Locale set changes the culture and leaves the keyboard and
                      // formats as they were.
                      if (!string.IsNullOrEmpty(parameters.Locale))
                      {
                          var culture = LabXValueConverter.ToCultureInfo(parameters.Locale);
                          _localization.Culture = culture;
                      }

                      if (!string.IsNullOrEmpty(parameters.KeyboardLocale))
                      {
                          _keyboardService.SetActiveKeyboardLanguage(parameters.KeyboardLocale);
                      }
                      // Unspecified is filtered out here because the converters throw
                      // ArgumentOutOfRangeException for it. Settings applied earlier in this block
                      // stay applied if a later step throws.
                      if (parameters.DateDisplayFormat != DateDisplayFormat.Unspecified)
                      {
                          SystemSettings.Balance.DateFormat = LabXCommonValueConverter.ToDateFormatString(parameters.DateDisplayFormat);
                      }

                      if (parameters.TimeDisplayFormat != TimeDisplayFormat.Unspecified)
                      {
                          SystemSettings.Balance.TimeFormat = LabXCommonValueConverter.ToTimeFormatString(parameters.TimeDisplayFormat);
                      }
                  });
        }

        [RpcRequestHandler("BusinessWorker")]
        public InstrumentInfoReply GetInstrumentInfo()
        {
            // Bridge types without a module type mapping throw NotSupportedException, which fails
            // the whole request. The bridges go by the device's names: the analytical bridge
            // (Modulus) is the 650 g module, the precision bridge (Precious) the 2100 g module and
            // the micro bridge (Magnus) the ML module.
            Func<BridgeType, int> convertBridgeTypeEnumToInt = ((BridgeType type) =>
            {
                switch (type)
                {
                    case BridgeType.Modulus:
                        return (int)ModuleType.Met650;
                    case BridgeType.Precious:
                        return (int)ModuleType.Met2100;
                    case BridgeType.Magnus:
                        return (int)ModuleType.MetMl;
                }
                throw new NotSupportedException();
            });

            // The mapping lambda is called inside the logged invocation, so an unsupported bridge
            // type is thrown from within it. The reply always lists two modules, terminal first,
            // then bridge, and a null serial number or model designation becomes an empty string.
            return InvokeWithLog("GetInstrumentInfo", null, new DaVinciFunc<InstrumentInfoReply>(() =>
            {
                string terminalVersion = LabXInterfaceInformation.GetTerminalModuleVersion(_productSoftwareInfo);
                string terminalSerial = TypeDataSettings.TerminalSerialNumber ?? string.Empty;
                int bridgeModuleType = convertBridgeTypeEnumToInt(_bridgeInfo.BridgeType);
                string bridgeVersion = LabXInterfaceInformation.GetBridgeModuleVersion(_bridgeInfo);
                string bridgeSerial = _loadcellSettings.BridgeSerialNumber ?? string.Empty;

                return new InstrumentInfoReply
                {
                    InstrumentFamily = "XPR/XSR",
                    InstrumentType = _loadcellSettings.BalanceModelDesignation ?? string.Empty,
                    InterfaceVersion = "3.0.0.0",
                    ModuleInfo = new[]
                               {
                                   new ModuleInfo
                                   {
                                       ModuleType = (int) ModuleType.Terminal,
                                       ModuleVersion = terminalVersion,
                                       SerialNumber = terminalSerial
                                   },
                                   new ModuleInfo
                                   {
                                       ModuleType = bridgeModuleType,
                                       ModuleVersion = bridgeVersion,
                                       SerialNumber = bridgeSerial
                                   }
                               }
                };
            }));
        }

        [RpcRequestHandler("BusinessWorker")]
        public void SetDateTime(SetDateTimeRequest parameters)
        {
            InvokeWithLog("SetDateTime", () =>
            {
                return "DateTime: " + parameters.DateTime;
            }, () =>
            {
                // A missing date is rejected before conversion, so ToDateTime is never called on
                // null.
                if (parameters.DateTime == null)
                {
                    Log.Error("DateTime is null.");
                    throw new InstrumentArgumentException();
                }

                DateTime dt = parameters.DateTime.ToDateTime();
                // The date must be strictly later than the monitor's error limit; a date equal to
                // the limit is also rejected.
                var minDate = _dateTimeMonitor.DateTimeErrorLimit;
                if (minDate >= dt)
                {
                    Log.ErrorFormat("Received date ({0} is not greater than minimum date {1}", dt, minDate);
                    throw new InstrumentArgumentException();
                }

                // The clock is set before sync starts. A SpectraException from either step becomes
                // an InstrumentInvalidOperationException, and other exceptions are not caught
                // here.
                try
                {
                    _dateTimeService.SetLocalTime(dt);
                    _dateTimeService.StartSync();
                }
                catch (SpectraException ex)
                {
                    Log.Error("Unable to set date time.", ex);
                    throw new InstrumentInvalidOperationException();
                }
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void CancelAll()
        {
            InvokeWithLog("CancelAll", null, () =>
            {
                // No completion callback is passed. With the non-clear variant, the controller
                // sends the cancel-all notification to the client once every provider is done. If
                // a cancel is already running, this request just joins it.
                _cancelController.CancelAll(null);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void Disconnect(DisconnectRequest parameters)
        {
            InvokeWithLog("Disconnect", () => parameters.Mode.ToString(), () =>
            {
                // Only PowerOff and Restart map to an action; any other mode throws
                // ArgumentOutOfRangeException before the connection is touched.
                DisconnectAction action = parameters.Mode.ToDisconnectAction();
                _labXConnection.Disconnect(action);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void Standby()
        {
            // The parameter lambda returns null, so no parameter text is built. Standby passes
            // true to TriggerStandby, and WakeUp passes false.
            InvokeWithLog("Standby", () => { return null; }, () =>
            {
                _standbyService.TriggerStandby(true);
            });
        }

        [RpcRequestHandler("BusinessWorker")]
        public void WakeUp()
        {
            InvokeWithLog("WakeUp", () => { return null; }, () =>
            {
                _standbyService.TriggerStandby(false);
            });
        }
    }
}
