/*
 * Tears down the method settings view model and holds the validation delegates for its input
 * fields. Dispose(true) runs ReleaseResources once: it hides any keyboard, then through the GUI
 * worker disposes and clears each child view model, cancels a pending method edit, and unregisters
 * this object as a custom unit provider before clearing Method. Dropping the item template
 * editor's snapshot points the editor back to Method and cancels the edit on the method it held
 * before. The validators pass text and an intermediate flag to GuiValidationHelper, either with
 * fixed limits or with the unit or method taken from the current child view models.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        private void DropSnapshotAndHideItemTemplateEditor(bool recreateListEntries)
        {
            // Only when an edit was started is there a separate method to cancel; in either case
            // the editor is hidden at the end.
            if (_startEditMethodRequired)
            {
                // The editor's method is captured before UpdateMethodReference swaps it for
                // Method, so CancelEdit reaches the previous method and not the current one.
                var oldMethod = ItemTemplateEditorViewModel.Method;
                ItemTemplateEditorViewModel.UpdateMethodReference(Method, recreateListEntries);
                ((IInstanceProvider)ServiceLocator.Default).GetInstance<IWeighingMethodService>().CancelEdit(oldMethod);
            }

            HideItemTemplateEditor();
        }

        private void OnItemTemplateEditorListEntrySelected(object sender, EventArgs e)
        {
            // Any list entry selected in the item template editor brings the editor into view.
            ShowItemTemplateEditor();
        }

        private void BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(string propertyName)
        {
            // The notification is queued on the application dispatcher rather than raised now; the
            // view model may be disposed before the queued action runs, so IsDisposed is checked
            // at run time and a late notification is skipped.
            Application.Current.Dispatcher.BeginInvoke((Action)((() =>
            {
                if (!IsDisposed)
                    OnPropertyChanged(propertyName);
            })));
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed guard makes a repeated Dispose(true) release nothing a second time;
            // Dispose(false) skips the release, and base.Dispose is called in every case.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                // The flag is set only after ReleaseResources has returned.
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            _keyboardService.HideAnyKeyboard(false);
            // The whole cleanup goes through _guiWorker.DoTask. Each child is disposed before its
            // property is cleared, and the null checks skip any child that was never created or is
            // already gone.
            _guiWorker.DoTask(() =>
            {
                // These two are only cleared here, not disposed.
                SpecificConfigurationViewModel = null;
                ItemTemplateEditorViewModel = null;
                if (ProtocolAndExportViewModel != null)
                {
                    ProtocolAndExportViewModel.Dispose();
                    ProtocolAndExportViewModel = null;
                }
                if (LabelViewModel != null)
                {
                    LabelViewModel.Dispose();
                    LabelViewModel = null;
                }
                if (AntistaticViewModel != null)
                {
                    AntistaticViewModel.Dispose();
                    AntistaticViewModel = null;
                }
                if (AutomaticTaskCompletionViewModel != null)
                {
                    AutomaticTaskCompletionViewModel.Dispose();
                    AutomaticTaskCompletionViewModel = null;
                }
                if (SampleSeriesViewModel != null)
                {
                    SampleSeriesViewModel.Dispose();
                    SampleSeriesViewModel = null;
                }
                if (AvailableThresholdUnits != null)
                {
                    // The unit list is emptied before it is disposed and cleared.
                    AvailableThresholdUnits.Clear(true);
                    AvailableThresholdUnits.Dispose();
                    AvailableThresholdUnits = null;
                }
                // The pending edit is cancelled only when _cancelEditMethodRequired is set and
                // Method is still present. It must run before Method is cleared at the end of this
                // block.
                if (_cancelEditMethodRequired && Method != null)
                    Lock.DoSafe(() => ((IInstanceProvider)ServiceLocator.Default).GetInstance<IWeighingMethodService>().CancelEdit(Method));

                if (_captureWeightGuiService != null)
                {
                    // This undoes the registration of this object as a custom unit provider with
                    // the capture weight service.
                    _captureWeightGuiService.RemoveCustomUnitProvider(this);
                    _captureWeightGuiService = null;
                }

                if (PreTareWeightViewModel != null)
                {
                    PreTareWeightViewModel.Dispose();
                    PreTareWeightViewModel = null;
                }
                if (AutomaticTareThresholdViewModel != null)
                {
                    AutomaticTareThresholdViewModel.Dispose();
                    AutomaticTareThresholdViewModel = null;
                }
                if (AutomaticZeroThresholdViewModel != null)
                {
                    AutomaticZeroThresholdViewModel.Dispose();
                    AutomaticZeroThresholdViewModel = null;
                }
                if (AutomaticResultThresholdViewModel != null)
                {
                    AutomaticResultThresholdViewModel.Dispose();
                    AutomaticResultThresholdViewModel = null;
                }
                if (MethodAutomaticFeederConfigurationViewModel != null)
                {
                    MethodAutomaticFeederConfigurationViewModel.Dispose();
                    MethodAutomaticFeederConfigurationViewModel = null;
                }
                if (MethodIdentificationTaskIdsViewModel != null)
                {
                    MethodIdentificationTaskIdsViewModel.Dispose();
                    MethodIdentificationTaskIdsViewModel = null;
                }
                if (StatisticsViewModel != null)
                {
                    StatisticsViewModel.Dispose();
                    StatisticsViewModel = null;
                }
                // Method is cleared last, because the edit cancellation above still uses it.
                Method = null;
            });
        }

        #region Validate delegates

        private bool ValidateMethodName(string text, bool intermediate)
        {
            // The name held in _oldMethodName is passed along with the entered text.
            return GuiValidationHelper.ValidateMethodName(text, _oldMethodName, intermediate);
        }

        private static bool ValidateMethodDescription(string text, bool intermediate)
        {
            // Descriptions are checked against a length limit of 128.
            return GuiValidationHelper.ValidateTextLength(text, 128, intermediate);
        }
        
        private bool ValidateCustomUnitFactor(string text, bool intermediate)
        {
            // The factor is checked against the formula of the current custom unit definition.
            return GuiValidationHelper.ValidateCustomUnitFactor(CurrentCustomUnitDefinition.Formula, text, intermediate);
        }

        private bool ValidateCustomUnitReadability(string text, bool intermediate)
        {
            // The readability check uses the formula and the factor already entered, parsed with
            // NumberHelper.ParseDecimalNormalized. The factor field therefore has to hold a number
            // before readability is validated.
            return GuiValidationHelper.ValidateCustomUnitReadability(CurrentCustomUnitDefinition.Formula, NumberHelper.ParseDecimalNormalized(CurrentCustomUnitDefinition.Factor).Value, text, intermediate);
        }

        private static bool ValidateResultModeSettingsExtractTimeout(string text, bool intermediate)
        {
            // The extract timeout is a mandatory integer checked with the bounds 0 and 60.
            return GuiValidationHelper.ValidateMandatoryIntegerValue(text, 0, 60, intermediate);
        }

        private static bool ValidateResultModeSettingsAveragingDuration(string text, bool intermediate)
        {
            // The averaging duration is a mandatory integer checked with the bounds 3 and 120.
            return GuiValidationHelper.ValidateMandatoryIntegerValue(text, 3, 120, intermediate);
        }

        private bool ValidateZeroThreshold(string text, bool intermediate)
        {
            // Each threshold is validated in the weight unit of its own threshold view model.
            // These validators need that child to be set, and ReleaseResources clears it.
            return GuiValidationHelper.ValidateThreshold(text, AutomaticZeroThresholdViewModel.WeightUnit, intermediate);
        }

        private bool ValidateTareThreshold(string text, bool intermediate)
        {
            return GuiValidationHelper.ValidateThreshold(text, AutomaticTareThresholdViewModel.WeightUnit, intermediate);
        }

        private bool ValidateResultThreshold(string text, bool intermediate)
        {
            return GuiValidationHelper.ValidateThreshold(text, AutomaticResultThresholdViewModel.WeightUnit, intermediate);
        }

        private bool ValidatePreTareWeight(string text, bool intermediate)
        {
            // The pre-tare weight is checked in the unit of PreTareWeightViewModel.
            return GuiValidationHelper.ValidatePreTareWeight(text, PreTareWeightViewModel.WeightUnit, intermediate);
        }

        private bool ValidateFlaskVolume(string flaskVolume, bool intermediate)
        {
            // Method is cast to ISimpleFormulationMethod, so this validator is meant only for
            // simple formulation methods.
            return GuiValidationHelper.ValidateFlaskVolume((ISimpleFormulationMethod)Method, flaskVolume, intermediate);
        }

        /// <summary>
        /// Both the method and SpecificConfigurationViewModel are cast to their simple formulation
        /// types; the unit comes from the reference weight child of that configuration view model.
        /// </summary>
        private bool ValidateReferenceWeight(string referenceWeight, bool intermediate)
        {
            // ReSharper disable PossibleNullReferenceException
            return GuiValidationHelper.ValidateReferenceWeight((ISimpleFormulationMethod)Method, referenceWeight,
                ((MethodSettingsSimpleFormulationViewModel)SpecificConfigurationViewModel).ReferenceWeightViewModel.WeightUnit,
                intermediate);
            // ReSharper restore PossibleNullReferenceException
        }

        private static bool ValidateExpiryDays(string expiryDays, bool intermediate)
        {
            // Expiry days are a mandatory integer with the bounds 1 and 9999.
            return GuiValidationHelper.ValidateMandatoryIntegerValue(expiryDays, 1, 9999, intermediate);
        }

        #endregion

        #region Validation delegates for ISolutionStirringTimeManagerContext

        private static bool ValidateConcentrationUnit(string unit, bool intermediate)
        {
            // The concentration unit is checked by the helper alone, with no state from this view
            // model.
            return GuiValidationHelper.ValidateStockSolutionConcentrationUnit(unit, intermediate);
        }

        private static bool ValidateConcentrationValue(string concentration, bool intermediate)
        {
            return GuiValidationHelper.ValidateStockSolutionConcentration(concentration, intermediate);
        }

        private static bool ValidateExpiryDaysMandatory(string expiryDays, bool intermediate)
        {
            // This applies the same 1 to 9999 rule as ValidateExpiryDays, for the stirring time
            // context.
            return GuiValidationHelper.ValidateMandatoryIntegerValue(expiryDays, 1, 9999, intermediate);
        }

        #endregion

        #region Validation delegates for IStockSolutionsPropertyContext

        private static bool ValidateBatchName(string batchName, bool intermediate)
        {
            // Batch names are limited to a length of 22.
            return GuiValidationHelper.ValidateTextLength(batchName, 22, intermediate);
        }

        private static bool ValidateStockSolutionComponentBatchName(string batchName, bool intermediate)
        {
            // Component batch names use the same limit of 22 as ValidateBatchName.
            return GuiValidationHelper.ValidateTextLength(batchName, 22, intermediate);
        }

        #endregion
    }
}
