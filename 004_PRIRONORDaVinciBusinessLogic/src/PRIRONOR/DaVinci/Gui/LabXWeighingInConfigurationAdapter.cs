namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Extensions.Helpers;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.LabXContracts.Midl;

    /// <summary>
    /// Class which is implementing the interface <see cref="IWeighingInConfiguration"/> for managing the adaption 
    /// of the <see cref="LabXSmartTrac"/> configurations.
    /// </summary>
    public class LabXWeighingInConfigurationAdapter : IWeighingInConfiguration, INotifyPropertyChanged
    {
        /// <summary>
        /// The labx smart trac.
        /// </summary>
        private readonly LabXSmartTrac _params;

        /// <summary>
        /// The managed instance of custom unit.
        /// </summary>
        private readonly CustomUnitDefinition _customUnit;

        /// <summary>
        /// Event to notify clients that we are done with the configuration.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXWeighingInConfigurationAdapter"/> class.
        /// </summary>
        /// <param name="labXSmartTrac">The labx smart trac parameters.</param>
        /// <param name="customUnit">The custom unit corresponding to the current active custom unit settings field.</param>
        public LabXWeighingInConfigurationAdapter(LabXSmartTrac labXSmartTrac, CustomUnitDefinition customUnit)
        {
            // Only an enabled SmartTrac configuration is accepted, so a disabled one throws.
            if (!labXSmartTrac.IsEnabled)
            {
                throw new System.ArgumentException("parameter: labXSmartTrac");
            }

            _params = labXSmartTrac;
            _customUnit = customUnit;
        }

        /// <summary>
        /// Converts Pieces (<see cref="MassUnit"/>: 23 )to custom1 units.
        /// This is needed because Mass Pieces are not support by the given LabX peripheral contract and 
        /// there is no Custom1 reserved as we have another rpc contract.
        /// If the conversion would be by <see cref="MassUnitExtensions.ToWeightUnit"/> ArgumentOutOfRange exception would be thrown.
        /// </summary>
        /// <param name="labXSmartTrac">
        /// The instance for obtaining the parameters in LabX targetValue.
        /// </param>
        public static void ConvertPiecesToCustom1(LabXSmartTrac labXSmartTrac)
        {
            // Rewrites each Pieces unit to Custom1 in place on the passed object. Converting
            // Pieces directly to a weight unit would throw ArgumentOutOfRange. Call this before
            // reading the target or tolerances.
            const MassUnit MassUnitPieces = MassUnit.Pieces;
            const MassUnit Custom1 = MassUnit.Custom1;

            // Each of the three units is checked separately, because the target and the two
            // tolerances can carry different units.
            if (labXSmartTrac.TargetUnit == MassUnitPieces)
            {
                labXSmartTrac.TargetUnit = Custom1;
            }

            if (labXSmartTrac.LowerToleranceUnit == MassUnitPieces)
            {
                labXSmartTrac.LowerToleranceUnit = Custom1;
            }

            if (labXSmartTrac.UpperToleranceUnit == MassUnitPieces)
            {
                labXSmartTrac.UpperToleranceUnit = Custom1;
            }
        }

        /// <summary>
        /// Gets the target weight. Returns <see langword="null"/> if there is no value provided from LabX.
        /// </summary>
        public Weight TargetWeight
        {
            get
            {
                // A missing value from LabX gives null rather than a zero weight.
                if (_params.TargetValue == null)
                {
                    return null;
                }

                // The custom unit is passed so that Custom1, which stands for pieces, can be
                // resolved.
                return Weight.Create(_params.TargetValue.ToDecimal(), LabXValueConverter.ToWeightUnit(_params.TargetUnit), CustomUnit);
            }
        }

        /// <summary>
        /// Gets the upper target tolerance. Returns <see langword="null"/> if there is no value provided from LabX.
        /// </summary>
        public Weight UpperTargetTolerance
        {
            get
            {
                if (_params.UpperTolerance == null)
                {
                    return null;
                }

                return Weight.Create(_params.UpperTolerance.ToDecimal(), LabXValueConverter.ToWeightUnit(_params.UpperToleranceUnit), CustomUnit);
            }
        }

        /// <summary>
        /// Gets the lower target tolerance. Returns <see langword="null"/> if there is no value provided from LabX.
        /// </summary>
        public Weight LowerTargetTolerance
        {
            get
            {
                if (_params.LowerTolerance == null)
                {
                    return null;
                }

                return Weight.Create(_params.LowerTolerance.ToDecimal(), LabXValueConverter.ToWeightUnit(_params.LowerToleranceUnit), CustomUnit);
            }
        }

        /// <summary>
        /// Gets the custom unit definition.
        /// </summary>
        public CustomUnitDefinition CustomUnit
        {
            get { return _customUnit; }
        }

        /// <summary>
        /// Fires a property changed event.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void FirePropertyChanged(string name)
        {
            // Does nothing when there are no subscribers.
            PropertyChanged.WhenNotNull(x => x(this, new PropertyChangedEventArgs(name)));
        }
    }
}
