/*
 * Supplies the response tokens for one continuous-weight output variant: two-character stable and
 * unstable prefixes, plus its own overload, underload and error strings. The base formatter
 * chooses among these tokens and builds the weight line.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.Behaviours;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    public class ContinuousWeightAtMtFormatter : ContinuousWeightFormatter
    {
        protected override string Stable
        {
            get { return "S "; }
        }

        protected override string Unstable
        {
            get { return "SD"; }
        }

        protected override string OverloadResponse
        {
            get { return "SI+"; }
        }

        protected override string UnderloadResponse
        {
            get { return "SI-"; }
        }

        public override string ErrorResponse
        {
            get { return "SI"; }
        }
    }
}
