/*
 * Supplies the three-character tokens of another continuous-weight output variant: "S", a space,
 * and a one-character marker for stable, unstable, overload, underload or error. The base
 * formatter's default layout builds the line.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.Behaviours;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    public class ContinuousWeightMtSicsFormatter : ContinuousWeightFormatter
    {
        protected override string Stable
        {
            get { return "S S"; }
        }

        protected override string Unstable
        {
            get { return "S D"; }
        }

        protected override string OverloadResponse
        {
            get { return "S +"; }
        }

        protected override string UnderloadResponse
        {
            get { return "S -"; }
        }

        public override string ErrorResponse
        {
            get { return "S I"; }
        }
    }
}
