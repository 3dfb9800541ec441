/*
 * Keeps the header's second line empty: the constructor and every OnUpdateProperties call from the
 * base class set Line2 to an empty string. No other header property is set here.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    
    internal class ErrorStateComputation : PropertyComputationBase
    {
        public ErrorStateComputation(
            PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, 
            IWorker worker) :
            base(propertyComputationBaseConfiguration, worker)
        {
            // Line2 is cleared here as well, so it is already empty before the first update
            // request arrives.
            this.UpdateFixedProperties();
        }

        protected override void OnUpdateProperties()
        {
            this.UpdateFixedProperties();
        }

        private void UpdateFixedProperties()
        {
            this.Line2 = string.Empty;
        }
    }
}
