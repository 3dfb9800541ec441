/*
 * Flags that control how an adjustment report body is laid out.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    public class AdjustmentReportParameters
    {
        public bool IsSubReport { get; set; }
        public bool ShowGroupTitles { get; set; }
        public bool ShowCombinedWeightIds { get; set; }
    }
}
