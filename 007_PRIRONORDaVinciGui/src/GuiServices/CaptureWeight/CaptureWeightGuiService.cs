/*
 * Adds a capture key to the on-screen keyboard which asks the weighing service for a stable main
 * result and types the net weight into the keyboard text. A capture runs in order: suspend the
 * keyboard, switch the display unit, start the asynchronous weighing, then handle the outcome on
 * the GUI worker, restore the saved unit settings and resume the keyboard. For a custom unit, the
 * last registered provider's definition is placed in the loadcell's first custom-unit slot for the
 * capture. The _capturing flag links Cancel to the callback: once it is cleared, a late success
 * restores settings but types nothing. In LabX operation state the unit settings are never
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight
{
    public class CaptureWeightGuiService : ICaptureWeightGuiService
    {
        /// <summary>
        /// Id compared in the button command, so presses reported with any other id are ignored.
        /// </summary>
        private const int CustomKeyboardButtonId = 1;
        /// <summary>
        /// The one loadcell custom-unit slot used for a requested custom unit and restored after
        /// the capture.
        /// </summary>
        private const CustomUnit CustomUnit1 = CustomUnit.CustomUnit1;
        
        private readonly IKeyboardService _keyboardService;
        private readonly IEnvironmentAwareWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IWorker _guiWorker;
        /// <summary>
        /// Kept so Dispose can remove this exact button instance from the keyboard's collection;
        /// null after disposal.
        /// </summary>
        private CustomKeyboardButton _captureWeightKeyboardButton;
        /// <summary>
        /// Providers in registration order; only the last entry is read when a custom unit is
        /// requested.
        /// </summary>
        private readonly IList<ICurrentCustomUnitProvider> _customUnitProviders = new List<ICurrentCustomUnitProvider>();
        /// <summary>
        /// Slot contents saved before they are overwritten; null means reset has nothing to
        /// restore.
        /// </summary>
        private Devices.Helpers.CustomUnitDefinition _previousCustomUnitDefinition;
        /// <summary>
        /// Display unit saved before a capture changes it and written back on reset.
        /// </summary>
        private WeightUnit _previousDisplayUnit;
        /// <summary>
        /// True while a weighing started here is pending; volatile so Cancel and the outcome
        /// handling see each other's writes across threads.
        /// </summary>
        private volatile bool _capturing;
        private bool _disposed;
        private readonly ICapturedWeightErrorMessageHandler _capturedWeightErrorMessageHandler;

        public CaptureWeightGuiService(IKeyboardService keyboardService, IEnvironmentAwareWeighingService weighingService, ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication, IWorker guiWorker,
                                       ICapturedWeightErrorMessageHandler capturedWeightErrorMessageHandler)
        {
            _keyboardService = keyboardService.ThrowIfNull("keyboardService");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _guiWorker = guiWorker.ThrowIfNull("worker");
            _capturedWeightErrorMessageHandler = capturedWeightErrorMessageHandler.ThrowIfNull("capturedWeightErrorMessageHandler");
            // The capture key exists from construction until Dispose removes it.
            AddKeyboardButtonCommand();
        }

        private void AddKeyboardButtonCommand()
        {
            // The command gets the pressed button id and the keyboard's value, which is passed on
            // as the requested unit name.
            _captureWeightKeyboardButton = new CustomKeyboardButton
            {
                Id = CustomKeyboardButtonId,
                Command = (id, value) => CaptureWeightButtonCommand(id, value),
                RegularIconPath = PathProvider.GetIconPath("capture_inputkey_re", IconState.Regular),
                PressedIconPath = PathProvider.GetIconPath("capture_inputkey_pr", IconState.Pressed),
                DisabledIconPath = PathProvider.GetIconPath("capture_inputkey_di", IconState.Disabled)
            };

            _keyboardService.CustomButtons.Add(_captureWeightKeyboardButton);
        }

        private bool IsLabXOperationState { get { return _daVinciApplication.OperationState == OperationState.LabX; } }

        /// <summary>
        /// Appends instead of replacing, so the provider added most recently is the one
        /// PrepareLoadcellForCustomUnit uses.
        /// </summary>
        public void SetCurrentCustomUnitProvider(ICurrentCustomUnitProvider currentCustomUnitProvider)
        {
            _customUnitProviders.Add(currentCustomUnitProvider);
        }
        
        public void RemoveCustomUnitProvider(ICurrentCustomUnitProvider currentCustomUnitProvider)
        {
            _customUnitProviders.Remove(currentCustomUnitProvider);
        }

        /// <summary>
        /// Does nothing when no capture is pending. Clearing the flag first means a success that
        /// still arrives restores the unit settings but writes no text.
        /// </summary>
        public void Cancel()
        {
            if(!_capturing)
                return;
            
            _capturing = false;
            _weighingService.Clear();
        }

        /// <summary>
        /// Also reached from the capture key with null decimal places, which leaves the weight text
        /// unrounded. The keyboard stays suspended until MainResultCallback resumes it.
        /// </summary>
        public void CaptureWeightForKeyboardInput(string requestedUnit, int? allowedDecimalPlaces)
        {
            _keyboardService.SuspendKeyboard();
            PrepareLoadcellAndSettingsIfNecessary(requestedUnit);
            CaptureWeight(allowedDecimalPlaces);
        }
        
        private void CaptureWeightButtonCommand(int id, string requestedUnit)
        {
            if(id != CustomKeyboardButtonId)
                return;
            
            CaptureWeightForKeyboardInput(requestedUnit, null);
        }

        /// <summary>
        /// Undone by ResetLoadcellAndSettingsIfNecessary. A null or empty unit, e.g. "", selects
        /// WeightUnit.Default; any name the mapper reports as Custom is displayed through
        /// CustomUnit_1.
        /// </summary>
        private void PrepareLoadcellAndSettingsIfNecessary(string requestedUnit)
        {
            if (IsLabXOperationState)
                return;
            
            // Saved even when the unit ends up unchanged, so reset can always write it back.
            _previousDisplayUnit = _weighingService.DisplayUnit;
            WeightUnit weightUnit;
                
            bool unitIsEmptyString = string.IsNullOrEmpty(requestedUnit);
            if (unitIsEmptyString)
                weightUnit = WeightUnit.Default;
            else
            {
                weightUnit = WeightUnitStringMapper.GetWeightUnit(requestedUnit);
                if (weightUnit == WeightUnit.Custom)
                {
                    // Throws before DisplayUnit is assigned and before any weighing starts when
                    // the name does not match the provider's definition.
                    PrepareLoadcellForCustomUnit(requestedUnit);
                    weightUnit = WeightUnit.CustomUnit_1;
                }
            }

            _weighingService.DisplayUnit = weightUnit;
        }

        private void PrepareLoadcellForCustomUnit(string requestedUnit)
        {
            // Enumerable.Last throws InvalidOperationException when no provider is registered.
            ICurrentCustomUnitProvider customUnitProvider = _customUnitProviders.Last();
            Devices.Helpers.CustomUnitDefinition customUnitDefinition = customUnitProvider.CurrentCustomUnitDefinition;
            AssertMatchingCustomUnit(requestedUnit, customUnitDefinition);
            
            // Saved before SetCustomUnit overwrites the slot, so reset can put the old definition
            // back.
            _previousCustomUnitDefinition = _loadcellSettings.GetCustomUnit(CustomUnit1);
            _loadcellSettings.SetCustomUnit(CustomUnit1, customUnitDefinition);
        }

        /// <summary>
        /// Example: requesting "abc" while the provider defines "xyz" throws with both names in the
        /// message; a missing definition is reported as null.
        /// </summary>
        private static void AssertMatchingCustomUnit(string requestedUnitName, Devices.Helpers.CustomUnitDefinition currentCustomUnitDefinition)
        {
            if (currentCustomUnitDefinition == null || currentCustomUnitDefinition.Name != requestedUnitName)
            {
                string providedUnitText = (currentCustomUnitDefinition != null) ? "'" + currentCustomUnitDefinition.Name + "'" : "null";
                string errorText = string.Format(CultureInfo.InvariantCulture, "Requested custom unit ('{0}') has not been provided ('{1}' has been provided instead).", requestedUnitName, providedUnitText);
                throw new InvalidOperationException(errorText);
            }
        }

        /// <summary>
        /// The callback closure carries allowedDecimalPlaces, so the rounding rule stays with this
        /// capture until its outcome arrives.
        /// </summary>
        private void CaptureWeight(int? allowedDecimalPlaces)
        {
            WeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress = new WeighingProcessProgress<EnvironmentAwareMainResult>(new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareMainResult, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) => MainResultCallback((IWeighingProcessProgress<EnvironmentAwareMainResult>)progress, outcome, allowedDecimalPlaces)));
            _weighingService.CreateStableMainResultAutoDoorAware(Initiator.Manual, createMainResultProcessProgress);
            _capturing = true;
        }

        /// <summary>
        /// May be called off the GUI thread; it then re-posts itself to _guiWorker and returns, so
        /// all handling below runs on the GUI worker. Abort and Cancel only restore settings; an
        /// unknown outcome throws NotSupportedException.
        /// </summary>
        private void MainResultCallback(IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress, ProcessOutcome outcome, int? allowedDecimalPlaces)
        {
            if(!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => MainResultCallback(createMainResultProcessProgress, outcome, allowedDecimalPlaces));
                return;
            }
            
            switch (outcome)
            {
                case ProcessOutcome.Success:
                    HandleSuccessOutcome(createMainResultProcessProgress.ProcessResult.MainResult, allowedDecimalPlaces);
                    break;
                case ProcessOutcome.Abort:
                case ProcessOutcome.Cancel:
                    ResetLoadcellAndSettingsIfNecessary();
                    break;
                case ProcessOutcome.Exception:
                    HandleExceptions(createMainResultProcessProgress.Exception);
                    break;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The ProcessOutcome {0} is not supported.", outcome));
            }

            // Resumes the keyboard suspended in CaptureWeightForKeyboardInput and ends the capture
            // once the outcome above has been handled.
            _keyboardService.ResumeKeyboard();
            _capturing = false;
        }
        
        /// <summary>
        /// Settings are restored before checking _capturing, so a cancelled capture still gets its
        /// unit back.
        /// </summary>
        private void HandleSuccessOutcome(MainResult mainResult, int? allowedDecimalPlaces)
        {
            ResetLoadcellAndSettingsIfNecessary();
            
            if (_capturing)
            {
                // Only a Weight state has a net value to type; every other state goes to the error
                // handler with the legal-for-trade flag, then the keyboard is hidden.
                switch (mainResult.Properties.State)
                {
                    case ResultState.Weight:
                        var netWeight = mainResult.DisplayWeight.NetValue.Value;
                        var netWeightRounded = RoundToAllowedDecimalPlaces(netWeight, allowedDecimalPlaces);
                        _keyboardService.SetText(netWeightRounded, !IsLabXOperationState);
                        break;
                    default:
                        var isLegalForTrade = _loadcellSettings.IsLegalForTrade;
                        _capturedWeightErrorMessageHandler.ValidateCapturedWeightAndShowErrorMessage(mainResult, isLegalForTrade);
                        ResumeAndHideKeyboard();
                        break;
                }
            }
        }

        private void ResumeAndHideKeyboard()
        {
            _keyboardService.ResumeKeyboard();
            _keyboardService.HideAnyKeyboard(false);
        }

        /// <summary>
        /// Null decimal places, or text that GetWeightValueNormalized cannot turn into a number,
        /// return the text unchanged; otherwise the value is rounded to that many places by
        /// NumberHelper and formatted back to text.
        /// </summary>
        private static string RoundToAllowedDecimalPlaces(string netWeight, int? allowedDecimalPlaces)
        {
            if (!allowedDecimalPlaces.HasValue)
                return netWeight;
            
            var normalizedValue = netWeight.GetWeightValueNormalized();
            if(!normalizedValue.HasValue)
                return netWeight;
            
            var normalizedRounded = Base.Helpers.NumberHelper.RoundAndAddUnwantedTrailingZeros(normalizedValue.Value, allowedDecimalPlaces.Value);
            var roundedText = Base.Helpers.NumberHelper.ToString(normalizedRounded);
            return roundedText;
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of the two refusal exceptions are rethrown
        /// rather than shown as a capture error.
        /// </summary>
        private void HandleExceptions(Exception expectionWhileCreateMainResult)
        {
            Type exceptionType = expectionWhileCreateMainResult.GetType();
            if (exceptionType == typeof(OperationRefusedAlibiException) || exceptionType == typeof(OperationRefusedException))
            {
                ResetLoadcellAndSettingsIfNecessary();
                _capturedWeightErrorMessageHandler.ShowCapturedWeightErrorMessage();
                ResumeAndHideKeyboard();
            }
            else
                throw expectionWhileCreateMainResult;
        }
        
        /// <summary>
        /// Skipped in LabX state, matching PrepareLoadcellAndSettingsIfNecessary. The custom slot
        /// is written back only if one was saved, and nulling it means a later reset without a new
        /// custom preparation leaves the slot alone.
        /// </summary>
        private void ResetLoadcellAndSettingsIfNecessary()
        {
            if (IsLabXOperationState)
                return;
            
            _weighingService.DisplayUnit = _previousDisplayUnit;
            if (_previousCustomUnitDefinition != null)
                _loadcellSettings.SetCustomUnit(CustomUnit1, _previousCustomUnitDefinition);
            _previousCustomUnitDefinition = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed makes repeat calls do nothing; removing the button detaches its command from
        /// the keyboard.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                RemoveKeyboardButtonCommand();
                _customUnitProviders.Clear();
            }
        }

        private void RemoveKeyboardButtonCommand()
        {
            _keyboardService.CustomButtons.Remove(_captureWeightKeyboardButton);
            _captureWeightKeyboardButton = null;
        }
    }
}
