/*
 * Keeps the inherited tokens but drops the layout's first space, so the prefix runs straight into
 * the ten-character padded value.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
    public class ContinuousWeightPmFormatter : ContinuousWeightAtMtFormatter
    {
        protected override string Format
        {
            get  { return "{0}{1,10} {2}"; }
        }
    }
}
