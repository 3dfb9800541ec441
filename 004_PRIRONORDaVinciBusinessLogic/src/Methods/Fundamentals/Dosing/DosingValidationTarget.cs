/*
 * Immutable description of one substance to dose, used for validation: its name, its target
 * weight, how many dosages are requested, and whether molar mass and density are required. Each
 * constructor defaults what it does not take to one dosage and neither value mandatory. So no
 * constructor sets a dosage count other than one together with a mandatory flag.
 */
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
	public class DosingValidationTarget
	{
		public DosingValidationTarget(string substanceName, Weight targetWeight)
		{
			SubstanceName = substanceName;
			TargetWeight = targetWeight;
			NumberOfRequestedDosages = 1;
			IsMolarMassMandatory = false;
			IsDensityMandatory = false;
		}

		public DosingValidationTarget(string substanceName, Weight targetWeight, uint numberOfRequestedDosages)
		{
			SubstanceName = substanceName;
			TargetWeight = targetWeight;
			NumberOfRequestedDosages = numberOfRequestedDosages;
			IsMolarMassMandatory = false;
			IsDensityMandatory = false;
		}

		public DosingValidationTarget(string substanceName, Weight targetWeight, bool isMolarMassMandatory, bool isDensityMandatory)
		{
			SubstanceName = substanceName;
			TargetWeight = targetWeight;
			NumberOfRequestedDosages = 1;
			IsMolarMassMandatory = isMolarMassMandatory;
			IsDensityMandatory = isDensityMandatory;
		}
		public string SubstanceName { get; private set; }
		public Weight TargetWeight { get; private set; }
		public uint NumberOfRequestedDosages { get; private set; }
		public bool IsMolarMassMandatory { get; private set; }
		public bool IsDensityMandatory { get; private set; }
	}
}
