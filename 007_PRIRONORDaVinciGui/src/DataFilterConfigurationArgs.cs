namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Base;

    /// <summary>
    /// Data Filter Configuration Args
    /// </summary>
    public class DataFilterConfigurationArgs
    {
        /// <summary>
        /// A reference to the user names collection
        /// </summary>
        private readonly IList<string> _userNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationArgs" /> class.
        /// </summary>
        /// <param name="availableUserNamesCollection">The available user names.</param>
        public DataFilterConfigurationArgs(IList<string> availableUserNamesCollection)
        {
            // The list is stored by reference, not copied, so later changes made by the caller
            // show up through UserNames.
            _userNames = availableUserNamesCollection;
        }

        /// <summary>
        /// Gets or sets the current data filter configuration.
        /// </summary>
        public DataFilterConfiguration CurrentDataFilterConfiguration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [date range filter enabled].
        /// </summary>
        public bool IsDateRangeFilterEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [user names filter enabled].
        /// </summary>
        public bool IsUserNamesFilterEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [material id range filter enabled].
        /// </summary>
        public bool IsIdRangeFilterEnabled { get; set; }

        /// <summary>
        /// Gets or sets the date range filter label.
        /// </summary>
        public string DateRangeFilterLabel { get; set; }

        /// <summary>
        /// Gets or sets the user filter label.
        /// </summary>
        public string UserFilterLabel { get; set; }

        /// <summary>
        /// Gets the user names.
        /// </summary>
        public IList<string> UserNames => _userNames;

        /// <summary>
        /// Gets or sets the material id filter label.
        /// </summary>
        public string IdRangeFilterLabel { get; set; }

        /// <summary>
        /// Gets or sets the material id range limit.
        /// </summary>
        public Range<uint> IdRangeLimit { get; set; }

        /// <summary>
        /// Gets or sets the material id range default.
        /// </summary>
        public Range<uint> IdRangeDefault { get; set; }
    }
}
