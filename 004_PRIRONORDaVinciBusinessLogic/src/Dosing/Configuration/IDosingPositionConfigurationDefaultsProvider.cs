/*
 * Default values for a dosing position configuration: vial detection, its fine adjustment, safe
 * position use, and an optional dosing position and vial detect offset.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration
{
	public interface IDosingPositionConfigurationDefaultsProvider 
	{
		bool DefaultIsVialDetectEnabled { get; }
        bool DefaultIsVialDetectFineAdjustmentEnabled { get; }
        bool DefaultIsSafePositionEnabled { get; }
        decimal? DefaultDosingPosition { get; }
        decimal? DefaultVialDetectPositionOffset { get; }
	}
}
