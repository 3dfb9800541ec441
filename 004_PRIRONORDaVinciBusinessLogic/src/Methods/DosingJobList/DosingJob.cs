/*
 * Holds one dosing order as given at construction: the vial that receives the substance, the
 * substance, the target weight and the lower and upper tolerances around it.
 */
using PRIRONOR.DaVinci.Devices.RequestReply;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
	/// <summary>
	/// Setters are private and used only by the constructor, so a job stays fixed after creation.
	/// </summary>
	internal class DosingJob : IDosingJob
	{
		public DosingJob(string vialName, string substanceName, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance)
		{
			VialName = vialName;
			SubstanceName = substanceName;

			TargetWeight = targetWeight;
			LowerTolerance = lowerTolerance;
			UpperTolerance = upperTolerance;
		}

		public string VialName { get; private set; }

		public string SubstanceName { get; private set; }

		public Weight TargetWeight { get; private set; }

		public Weight LowerTolerance { get; private set; }

		public Weight UpperTolerance { get; private set; }
	}
}
