namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Defines the properties and methods of the hard key LED test.
    /// </summary>
    public interface IHardKeyLedTest : IFunctionalTest
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the tare LED is switched on.
        /// </summary>
        bool IsTareLedSwitchedOn { get; }

        /// <summary>
        /// Gets a value indicating whether the zero LED is switched on.
        /// </summary>
        bool IsZeroLedSwitchedOn { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Switches the tare LED.
        /// </summary>
        /// <param name="switchOn">True to switch the LED on; otherwise false.</param>
        void SwitchTareLed(bool switchOn);

        /// <summary>
        /// Switches the zero LED.
        /// </summary>
        /// <param name="switchOn">True to switch the LED on; otherwise false.</param>
        void SwitchZeroLed(bool switchOn);

        #endregion
    }
}
