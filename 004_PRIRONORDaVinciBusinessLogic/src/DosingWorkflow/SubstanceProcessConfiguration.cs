/*
 * Holds the fixed settings for processing one substance: a start position, whether the ionizer is
 * on, and a dosing position configuration, all set only through the constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
	public class SubstanceProcessConfiguration
	{
		public SubstanceProcessConfiguration(int startPosition,
											 bool isIonizerEnabled,
											 DosingPositionConfiguration dosingPositionConfiguration)
		{
			StartPosition = startPosition;
			IsIonizerEnabled = isIonizerEnabled;
			DosingPositionConfiguration = dosingPositionConfiguration;
		}
		public int StartPosition { get; private set; }
		public bool IsIonizerEnabled { get; private set; }
		public DosingPositionConfiguration DosingPositionConfiguration { get; private set; }
	}
}
