/*
 * Maps XP0624 method numbers to scale temperature offset (1) and span (2) adjustments, limited by
 * the internal weight count read at construction. Availability combines a flag given to the
 * constructor with the load cell operating mode. It also depends on which method number was last
 * passed to GetAdjustmentMethod, so that call has to come before the availability check.
 */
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
	public class XP0624Action : AdjustmentAction
	{
		private readonly bool _availableInOperatingModeUser;
		private readonly ILoadcellSettings _loadcellSettings;
		/// <summary>
		/// Set on each GetAdjustmentMethod call and read by IsAdjustmentCurrentlyAvailable; false
		/// until the first call.
		/// </summary>
		private bool _adjustmentMethodAvailableInUserMode;

		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor XP0624Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0624");

		public XP0624Action(IServiceAdjustmentLauncher adjustmentLauncher, bool availableInOperatingModeUser, ILoadcellSettings loadcellSettings)
			: base(adjustmentLauncher)
		{
			_availableInOperatingModeUser = availableInOperatingModeUser;
			_loadcellSettings = loadcellSettings;
			var weightCount = InternalWeightCount;
			// A null count leaves no methods, so every number maps to Undefined; a count of 0
			// leaves only method 2, and 1 or more offers methods 1 and 2.
			if (!weightCount.HasValue)
			{
				AvailableMethodNumbers = new Collection<int>();
				return; // No internal weight available so method XP0624 is also not available
			}
            //no Method1 if no internal weight exists at all
		    AvailableMethodNumbers = weightCount.Value > 0 ? new Collection<int> { 1, 2 } : new Collection<int> { 2 };
		}
	    public override SicsCommandDescriptor Descriptor => XP0624Descriptor;

	    protected override AdjustmentMethod GetAdjustmentMethod(int methodNumber)
		{
			// Recorded before the availability test, so method 1 marks the request as user-mode
			// capable even when it is not in AvailableMethodNumbers.
			_adjustmentMethodAvailableInUserMode = (methodNumber == 1);

			if (!AvailableMethodNumbers.Contains(methodNumber))
				return AdjustmentMethod.Undefined;

			switch (methodNumber)
			{
				case 1:
					return AdjustmentMethod.AdjustScaleTempOffset;
				case 2:
					return AdjustmentMethod.AdjustScaleTempSpan;
				default:
					return AdjustmentMethod.Undefined;
			}
		}

		public override bool IsAdjustmentCurrentlyAvailable
		{
			get { 
				// Example: in user mode with the user flag set, method 1 is allowed and method 2
				// is not.
				return (_adjustmentMethodAvailableInUserMode && _availableInOperatingModeUser) || _loadcellSettings.OperatingMode != OperatingMode.User ;
			}
		}
	}
}
