using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents a weight sample from the loadcell stream, which is periodically sent by the loadcell.
    /// </summary>
    public class WeightStreamSample
    {
        /// <summary>
        /// Returns the weight which should be entered in a result.
        /// </summary>
        public FullWeightSample DisplayWeight { get; private set; }

        /// <summary>
        /// Returns the net weight which is used to visualize the difference between gross and net weight.
        /// </summary>
        public NetWeightSample InfoWeight { get; private set; }

        /// <summary>
        /// The operating state of the loadcell.
        /// </summary>
        public OperatingState OperatingState { get; private set; }

        /// <summary>
        /// Additional information regarding the reason why the weighing process has not been (or is just being) completed.
        /// </summary>
        public ResultCreationState MainResultCreationState { get; private set; }

        /// <summary>
        /// Describes the stream itself rather than the weight values, and is set once per sample
        /// like every other property here.
        /// </summary>
        public StreamState StreamState { get; private set; }

        /// <summary>
        /// Returns information about a custom unit which has been selected.
        /// This custom unit is applicable to both the DisplayWeight and the InfoWeight, but not both sent in this package.
        /// If defined, DisplayWeight.Unit will be set to UnitDefinition.Custom and the precise definition of the unit will
        /// be contained in CustomUnit.
        /// </summary>
        public CustomUnitDefinition CustomUnit { get; private set; }

        /// <summary>
        /// Every value is stored as given with no null checks, so a consumer must handle a missing
        /// CustomUnit or InfoWeight itself.
        /// </summary>
        public WeightStreamSample(FullWeightSample displayWeight, NetWeightSample infoWeight, StreamState streamState, ResultCreationState mainResultCreationState, OperatingState state, CustomUnitDefinition customUnit)
        {
            // All properties have private setters, so a sample cannot change after construction; a
            // new reading means a new instance.
            DisplayWeight = displayWeight;
            InfoWeight = infoWeight;
            StreamState = streamState;
            MainResultCreationState = mainResultCreationState;
            OperatingState = state;
            // Only meaningful when DisplayWeight.Unit is UnitDefinition.Custom; otherwise the unit
            // is fully described by the weight sample.
            CustomUnit = customUnit;
        }
    }
}
