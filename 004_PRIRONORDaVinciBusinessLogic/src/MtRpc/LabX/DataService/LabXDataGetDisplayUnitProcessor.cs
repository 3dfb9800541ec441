/*
 * Answers a LabX request for the balance's display units. The loadcell and its settings come from
 * the instance provider, so Initialize must run before Execute. The display unit is converted to
 * the reply's mass unit. When it is the second custom unit, the reply reports External plus a
 * reference weight in kilograms. An info unit is added only when it differs from the display unit.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using Midl = PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
	public class LabXDataGetDisplayUnitProcessor : LabXOperationProcessor<object, Midl.GetDisplayUnitReply>
	{
		private readonly ILabXContextReader _contextReader;

		public LabXDataGetDisplayUnitProcessor(ILabXContextReader contextReader)
		{
			_contextReader = contextReader.ThrowIfNull("contextReader");
		}

		protected override bool CheckParameters()
		{
			return true;
		}

		protected override void ExecuteWithCheckedParameters()
		{
			var loadcell = InstanceProvider.GetInstance<ILoadcell>();
			var settings = InstanceProvider.GetInstance<ILoadcellSettings>();

			// set the external unit
			Output.BalanceDisplayUnit = LabXValueConverter.ToMassUnit(loadcell.DisplayUnit);

			// set the reference weight
			if (loadcell.DisplayUnit == Devices.MtRpc.Weighing.WeightUnit.Custom02)
			{
				var customUnit = settings.GetCustomUnit(Devices.Loadcell.Generated.CustomUnit.CustomUnit2);
				Output.BalanceDisplayUnit = Midl.MassUnit.External;

				// A stored value of zero selects the derived reference weight below; any other
				// stored value is sent unchanged.
				var balanceUnitReferenceWeightValueAsDecimal = _contextReader.BalanceUnitInputReferenceWeightValue;

				if (balanceUnitReferenceWeightValueAsDecimal.IsSame(0))
				{
					// The factor string is parsed to a decimal and inverted, so a factor of 4
					// gives 0.25, sent as kilograms; a factor of zero throws
					// DivideByZeroException.
					var referenceWeight = (decimal?)1 / NumberHelper.ParseDecimal(customUnit.Factor);
					var referenceWeightRounded = NumberHelper.RoundUpAndAddUnwantedTrailingZeros(referenceWeight.Value, 9);

					Output.ReferenceWeight = new Midl.MassValue
					{
						Value = referenceWeightRounded.ToRpcDecimal(),
						Unit = Midl.MassUnit.Kilogram
					};
				}
				else
				{
					Output.ReferenceWeight = new Midl.MassValue
					{
						Value = balanceUnitReferenceWeightValueAsDecimal.ToRpcDecimal(),
						Unit = Midl.MassUnit.Kilogram
					};
				}
			}

			// set the info unit
			if (loadcell.InfoUnit != loadcell.DisplayUnit)
			{
				Output.InfoDisplayUnit = LabXValueConverter.ToMassUnit(loadcell.InfoUnit);
			}
		}
	}
}
