namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using PRIRONOR.DaVinci.Base.Ioc;

    /// <summary>
    /// Calculates the maximum writing width based on the selected design.
    /// </summary>
    public class CalculateMaxTextWidthGuiService : ICalculateMaxTextWidthGuiService
    {
        /// <inheritdoc />
        public int CalculateMaxTextWidth(string[] items)
        {
            var maxWidth = 0.0f;

            // The measurement itself is resolved from the service locator on every call, so the
            // result depends on whichever ICalculateMaxTextWidth is registered there.
            var simulationDataService = ServiceLocator.Default.GetInstance<ICalculateMaxTextWidth>();
            maxWidth = simulationDataService.CalculateMaxTextWidth(items);

            // Rounds up so the width is never narrower than the measured text, e.g. 120.2 becomes
            // 121. Inside checked, a value outside the int range throws OverflowException instead
            // of wrapping.
            var widthAsInteger = checked((int)Math.Ceiling(maxWidth));
            return widthAsInteger;
        }
    }
}
