/*
 * Fills the header with fixed, localized login text and keeps both fly-ins collapsed. The same
 * values are reapplied on every base-class update request.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    internal class LoginStateComputation : PropertyComputationBase
    {
        public LoginStateComputation(
            PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, 
            IWorker worker) :
            base(propertyComputationBaseConfiguration, worker)
        {
            this.UpdateFixedProperties();
            // Both flags are set after the first fixed-property pass. UpdateFixedProperties
            // already forces both fly-ins collapsed on each update.
            this.IsRightFlyInCollapsedEventBasedUpdateDisabled = true;
            this.IsTopFlyInCollapsedEventBasedUpdateDisabled = true;
        }
        
        private void UpdateFixedProperties()
        {
            this.Line1 = LocalizationHelper.Translate("{LoginHeaderLine1}");
            this.Line2 = LocalizationHelper.Translate("{LoginHeaderLine2}");
            // Two-line layout needs both an XSR terminal and a non-empty translated second line.
            // For example, an empty translation gives a single line on any terminal.
            this.IsTwoLineLayout = TypeDataSettings.IsXsrTerminal && !string.IsNullOrEmpty(this.Line2);
            this.IsRightFlyInCollapsed = true;
            this.IsTopFlyInCollapsed = true;
        }

        protected override void OnUpdateProperties()
        {
            this.UpdateFixedProperties();
        }
    }
}
