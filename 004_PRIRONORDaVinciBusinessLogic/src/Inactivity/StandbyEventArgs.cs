namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
    using System;

    /// <summary>
    /// Provides data for a standby event.
    /// </summary>
    public class StandbyEventArgs : EventArgs
    {
        #region Public Properties

        #region IsStandbyActive

        /// <summary>
        /// Gets or sets a value indicating whether standby is active.
        /// </summary>
        /// <value>A value indicating whether standby is active.</value>
        public bool IsStandbyActive { get; set; }

        #endregion
        #region Constructors and Destructors

        #region StandbyEventArgs

        /// <summary>
        /// Initializes a new instance of the <see cref="StandbyEventArgs"/> class.
        /// </summary>
        public StandbyEventArgs()
        {
        }

        #endregion
        #endregion
        #endregion
    }
}
