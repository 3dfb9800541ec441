using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	/// <summary>
	/// Accessory correction adjustments; the user flag governs all methods in User operating
	/// mode.
	/// </summary>
	public class XP0626Action : AdjustmentAction
	{
		private readonly bool _availableInOperatingModeUser;
		private readonly ILoadcellSettings _loadcellSettings;

		public override bool IsAdjustmentCurrentlyAvailable
		{
			// Unlike XP0624, the user flag applies to every method number, not only method 1.
			get { return _availableInOperatingModeUser || _loadcellSettings.OperatingMode != OperatingMode.User; }
		}

		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor XP0626Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0626");

		public XP0626Action(IServiceAdjustmentLauncher adjustmentLauncher, bool availableInOperatingModeUser, ILoadcellSettings loadcellSettings)
			: base(adjustmentLauncher)
		{
			_availableInOperatingModeUser = availableInOperatingModeUser;
			_loadcellSettings = loadcellSettings;
			var weightCount = InternalWeightCount;
			if (!weightCount.HasValue)
			{
				AvailableMethodNumbers = new Collection<int>();
				return; // No internal weight available so method XP0626 is also not available
			}
		    //no Method1 if only one internal weight exists which is located under the scale (hence no partial weight minimum possible)
		    AvailableMethodNumbers = weightCount.Value >= 2 ? new Collection<int> { 1, 2 } : new Collection<int> { 2 };
		}

	    public override SicsCommandDescriptor Descriptor => XP0626Descriptor;

	    protected override AdjustmentMethod GetAdjustmentMethod(int methodNumber)
		{
			if (!AvailableMethodNumbers.Contains(methodNumber))
			{
				return AdjustmentMethod.Undefined;
			}

			switch (methodNumber)
			{
				case 1:
					return AdjustmentMethod.AdjustPartialWeightsAccessoryCorrection;
				case 2:
					return AdjustmentMethod.AdjustAccessoryCorrection;
				default:
					return AdjustmentMethod.Undefined;
			}
		}
	}
}
