using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Label settings page of the method settings: edits the task label or the item label of the
    /// method being edited. BeginEdit copies the label into the editor, EndEdit writes it back
    /// or drops it.
    /// </summary>
    public class MethodSettingsLabelViewModel : PrintLabelViewModel<LabelFieldId>
    {
        private IWeighingMethod _method;
        private bool _isItemLabel;

        public MethodSettingsLabelViewModel(Action showFieldSettingsAction, Action showBarcodeSettingsAction)
            : base(ServiceLocator.Default.GetInstance<ISelectionService>(), showFieldSettingsAction, showBarcodeSettingsAction)
        {
        }

        /// <summary>
        /// Starts editing the item label (isItemLabel) or the task label of the method.
        /// </summary>
        public void BeginEdit(IWeighingMethod method, bool isItemLabel)
        {
            _method = method;
            _isItemLabel = isItemLabel;

            var label = isItemLabel ? ((IItemLabelProvider)method).ItemLabel : ((ITaskLabelProvider)method).TaskLabel;
            Initialize(label.Clone(), ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTrade);
            BeginEditSettings();
        }

        /// <summary>
        /// Ends the edit; with applyChanges the edited label is stored in the method.
        /// </summary>
        public void EndEdit(bool applyChanges)
        {
            EndEditSettings();
            if (applyChanges && _method != null && HasChanged)
            {
                if (_isItemLabel)
                {
                    ((IItemLabelProvider)_method).ItemLabel = LabelConfiguration;
                }
                else
                {
                    ((ITaskLabelProvider)_method).TaskLabel = LabelConfiguration;
                }
            }

            _method = null;
        }
    }
}
