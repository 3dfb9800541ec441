/*
 * Offers a single scale temperature compensation adjustment under command XP0623 and maps method
 * number 1 to it. The adjustment is allowed whenever the load cell settings are not in Production
 * operating mode.
 */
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
	public class XP0623Action : AdjustmentAction
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor XP0623Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0623");

		public XP0623Action(IServiceAdjustmentLauncher adjustmentLauncher)
			: base(adjustmentLauncher)
		{
			// Method 1 is offered regardless of how many internal weights exist.
			AvailableMethodNumbers = new Collection<int> { 1 };
		}

		public override SicsCommandDescriptor Descriptor => XP0623Descriptor;

        protected override AdjustmentMethod GetAdjustmentMethod(int methodNumber)
		{
			// Any number other than 1 maps to Undefined.
			if (methodNumber == 1)
				return AdjustmentMethod.AdjustScaleTempComp;
			return AdjustmentMethod.Undefined;
		}

		public override bool IsAdjustmentCurrentlyAvailable
		{
			get
			{
				// The settings are resolved from the service locator on every read, so a mode
				// change takes effect on the next check.
				return ServiceLocator.Default.GetInstance<ILoadcellSettings>().OperatingMode != OperatingMode.Production;
			}
		}
	}
}
