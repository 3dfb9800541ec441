/*
 * Shows, in the header's second line, the translated method of the adjustment that the adjustment
 * service reports as running, and clears that line when nothing runs. The constructor subscribes
 * to the service's PropertyChanged event and computes Line2 once. After that, both the event
 * handler and the base class's OnUpdateProperties hook recompute it. Dispose removes the
 * subscription before base disposal.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
    using System.ComponentModel;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    internal class ExternalAdjustmentStateComputation : PropertyComputationBase
    {
        private readonly IAdjustmentService _adjustmentService;

        public ExternalAdjustmentStateComputation(
            PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, 
            IAdjustmentService adjustmentService, 
            IWorker worker) :
            base(propertyComputationBaseConfiguration, worker)
        {
            // The null check comes before the event subscription below, so a missing service fails
            // here with a named parameter instead of at the first dereference.
            this._adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");

            this.RegisterAdjustmentServiceEvents();
            this.UpdateLine2();
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the service's event from holding this object and from updating
            // Line2 after disposal.
            this.UnregisterAdjustmentServiceEvents();

            base.Dispose(disposing);
        }

        protected override void OnUpdateProperties()
        {
            this.UpdateLine2();
        }

        private void RegisterAdjustmentServiceEvents()
        {
            this._adjustmentService.PropertyChanged += this.OnAdjustmentServicePropertyChanged;
        }

        private void UnregisterAdjustmentServiceEvents()
        {
            this._adjustmentService.PropertyChanged -= this.OnAdjustmentServicePropertyChanged;
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            string propertyName = propertyChangedEventArgs.PropertyName;
            // A null or empty property name is the PropertyChanged convention for "all properties
            // changed", so it also triggers a refresh.
            if (propertyName == "AdjustmentInExecution" ||
                string.IsNullOrEmpty(propertyName))
            {
                this.UpdateLine2();
            }
        }

        //------------------------------------------------------------
        // Update methods
        //------------------------------------------------------------
        private void UpdateLine2()
        {
            BaseAdjustment adjustmentInExecution = this._adjustmentService.AdjustmentInExecution;
            // For example, when AdjustmentInExecution is null, Line2 becomes empty. Otherwise it
            // shows ValueTranslator's text for the adjustment's Method value.
            this.Line2 = adjustmentInExecution != null ? ValueTranslator.TranslateEnum(adjustmentInExecution.Method) : string.Empty;
        }
    }
}
