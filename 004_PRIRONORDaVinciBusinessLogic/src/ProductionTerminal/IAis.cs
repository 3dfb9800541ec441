namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines properties and methods which are needed to provide AIS functionality.
    /// </summary>
    public interface IAis
    {
        #region Public Events

        /// <summary>
        /// Fired when a display line has changed.
        /// </summary>
        event EventHandler DisplayLineChanged;

        /// <summary>
        /// Fired when the display title has changed.
        /// </summary>
        event EventHandler DisplayTitleChanged;

        /// <summary>
        /// Fired when the key mode has changed.
        /// </summary>
        event EventHandler KeyModeChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the display lines of the AIS client.
        /// </summary>
        IEnumerable<string> DisplayLines { get; }

        /// <summary>
        /// Gets or sets the display title.
        /// </summary>
        string DisplayTitle { get; set; }

        /// <summary>
        /// Gets or sets the key mode of the AIS client.
        /// </summary>
        KeyMode KeyMode { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Executes the function of the 'Repeat' key.
        /// </summary>
        /// <returns>True if the key press was processed; otherwise false.</returns>
        bool AisRepeat();

        /// <summary>
        /// Executes the function of the 'Start' key.
        /// </summary>
        /// <returns>True if the key press was processed; otherwise false.</returns>
        bool AisStart();

        /// <summary>
        /// Executes the function of the 'Next' key.
        /// </summary>
        /// <returns>True if the key press was processed; otherwise false.</returns>
        bool AisNext();

        /// <summary>
        /// Executes the function of the 'Stop' key.
        /// </summary>
        /// <returns>True if the key press was processed; otherwise false.</returns>
        bool AisStop();

        /// <summary>
        /// Sets the display line at the given index to the given line string.
        /// </summary>
        /// <param name="index">The display line index.</param>
        /// <param name="line">The line string.</param>
        void SetDisplayLine(int index, string line);

        #endregion
    }
}
