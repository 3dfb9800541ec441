namespace PRIRONOR.DaVinci.BusinessLogic.LabXIntegration
{
    using PRIRONOR.DaVinci.Base.Audit;
    using PRIRONOR.DaVinci.Base.DataObjectBase;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Usb.Generated;
    using PRIRONOR.DaVinci.LabXContracts;

    /// <summary>
    /// Represents the displayed and minor displayed values together with the according custom unit definition.
    /// </summary>
    public class DisplayAndInfoUnit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAndInfoUnit"/> class.
        /// </summary>
        /// <param name="displayUnit">The display unit must be set.</param>
        /// <param name="infoUnit">The info unit is optional and is only available if pieces are displayed.</param>
        /// <param name="customUnitDefinition">The custom unit definition is optional and only needed in combination with the display unit: Pieces(Custom1).</param>
        public DisplayAndInfoUnit(WeightUnit displayUnit, WeightUnit? infoUnit, CustomUnitDefinition customUnitDefinition)
        {
            // No validation happens here. The service checks the combination when the units are
            // set.
            this.DisplayUnit = displayUnit;
            this.InfoUnit = infoUnit;
            this.CustomUnitDefinition = customUnitDefinition;
        }

        /// <summary>
        /// Gets the displayed value.
        /// </summary>
        public WeightUnit DisplayUnit { get; private set; }

        /// <summary>
        /// Gets the info unit which is shown on the minor display.
        /// </summary>
        /// <remarks>This member is only available for new SmarTrac/PX terminals.</remarks>
        public WeightUnit? InfoUnit { get; private set; }

        /// <summary>
        /// Gets the custom unit definition.
        /// </summary>
        public CustomUnitDefinition CustomUnitDefinition { get; private set; }
    }
}
