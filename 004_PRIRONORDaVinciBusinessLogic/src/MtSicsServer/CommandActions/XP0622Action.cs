using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	/// <summary>
	/// Partial weight and service tare adjustments, blocked in production mode.
	/// </summary>
	public class XP0622Action : AdjustmentAction
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor XP0622Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0622");

		public XP0622Action(IServiceAdjustmentLauncher adjustmentLauncher)
			: base(adjustmentLauncher)
		{
			// A null count means the cell has no internal weight, so no method can be offered.
			var weightCount = InternalWeightCount;
			if (!weightCount.HasValue)
			{
				AvailableMethodNumbers = new Collection<int>();
				return; // No internal weight available so method XP0622 is also not available
			}
            //no Method1 if only one internal weight exists which is located under the scale 
            AvailableMethodNumbers = weightCount.Value >= 2 ? new Collection<int> { 1, 2, 4 } : new Collection<int> { 2, 4 };
		}

        /// <summary>
        /// Allows to use another subset of the available methods.
        /// Methods always need to be in ascending order.
        /// </summary>
        /// <param name="availableMethodNumbers"></param>
        /// <param name="adjustmentLauncher"></param>
	    public XP0622Action(IServiceAdjustmentLauncher adjustmentLauncher, params int[] availableMethodNumbers)
            : base(adjustmentLauncher)
	    {
	        // The caller's order is kept as given, so callers must pass the numbers ascending.
	        AvailableMethodNumbers = new Collection<int>(availableMethodNumbers);
	    }

	    public override SicsCommandDescriptor Descriptor => XP0622Descriptor;

        protected override AdjustmentMethod GetAdjustmentMethod(int methodNumber)
		{
			// Numbers valid in the switch are still rejected unless the constructor offered them.
			if (!AvailableMethodNumbers.Contains(methodNumber))
			{
				return AdjustmentMethod.Undefined;
			}

			switch (methodNumber)
			{
                case 1:
                    return AdjustmentMethod.AdjustServiceTare;
                case 2:
					return AdjustmentMethod.AdjustPartialWeightsMax;
				case 4:
					return AdjustmentMethod.AdjustPartialWeightsMin;
				// Method 3 has no mapping and yields None.
				default:
					return AdjustmentMethod.Undefined;
			}
		}

		public override bool IsAdjustmentCurrentlyAvailable
		{
			get
			{
				return ServiceLocator.Default.GetInstance<ILoadcellSettings>().OperatingMode != OperatingMode.Production;
			}
		}
	}
}
