namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Database;

    /// <summary>
    ///   Defines the properties and methods a switch must support.
    /// </summary>
    public interface ISwitch : IUsbPeripheral, INotifyPropertyChanged
    {
        #region Public Properties

        /// <summary>
        ///   Gets or sets the action the switch is used for.
        /// </summary>
        SwitchAction Action
        {
            // The interface extends INotifyPropertyChanged, so listeners expect a change
            // notification whenever this value is set.
            get;
            set;
        }

        #endregion
    }
}
