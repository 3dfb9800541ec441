/*
 * Variant of the weighing result formatter that puts a single space, not the configured field
 * delimiter, between the weight and the unit field. Everything else is inherited unchanged.
 */
using System.Text;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class CustomWeighingResultFormatter : WeighingResultFormatter
    {
        public CustomWeighingResultFormatter(IWeighingResultFormatterSettings weighingResultFormatterSettings)
            : base(weighingResultFormatterSettings)
        {
        }

        /// <summary>
        /// The base calls this with unit index 7 and delimiter index 8. The delimiter index goes
        /// unused here, so with a unit length of 3 the tail reads {6} {7,-3}{9}.
        /// </summary>
        protected override void AddUnit(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsUnitFieldEnabled)
            {
                AddSpace(builder);
                AddLeftAlignedPlaceholder(builder, parameterIndex, this.WeighingResultFormatterSettings.UnitFieldLength);
            }
        }

        private static void AddSpace(StringBuilder builder)
        {
            builder.Append(" ");
        }
    }
}
