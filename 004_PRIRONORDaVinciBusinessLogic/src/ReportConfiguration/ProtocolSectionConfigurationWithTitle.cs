namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    using System.Collections.ObjectModel;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework;

    public class ProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart> :
        ProtocolSectionConfiguration<TProtocolSection, TProtocolPart>,
        IProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart>
    {
        private readonly ILocalization _localization;

        private readonly string _defaultProtocolTitleKey;

        private string _protocolTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolSectionConfigurationWithTitle{TProtocolSection,TProtocolPart}"/> class.
        /// </summary>
        /// <param name="localization">The localization.</param>
        /// <param name="section">The protocol section.</param>
        /// <param name="availableParts">The available protocol parts.</param>
        /// <param name="protocolTitle">The protocol title.</param>
        /// <param name="defaultProtocolTitleKey">The default protocol title key.</param>
        /// <exception cref="System.ArgumentNullException">localization</exception>
        public ProtocolSectionConfigurationWithTitle(
            ILocalization localization,
            TProtocolSection section,
            ReadOnlyCollection<TProtocolPart> availableParts,
            string protocolTitle,
            string defaultProtocolTitleKey)
            : base(section, availableParts)
        {
            // The title may be null or empty, and then the default key is translated on each read.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _protocolTitle = protocolTitle;
            _defaultProtocolTitleKey = defaultProtocolTitleKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolSectionConfigurationWithTitle{TProtocolSection,TProtocolPart}"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        private ProtocolSectionConfigurationWithTitle(ProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart> original)
            : base(original)
        {
            _localization = original._localization;
            _protocolTitle = original._protocolTitle;
            _defaultProtocolTitleKey = original._defaultProtocolTitleKey;
        }

        /// <summary>
        /// Gets a value indicating whether this is the default protocol title.
        /// </summary>
        public bool IsDefaultProtocolTitle
        {
            // Setting the title to null or an empty string returns to the default title.
            get { return string.IsNullOrEmpty(_protocolTitle); }
        }

        /// <summary>
        /// Gets the protocol title.
        /// </summary>
        public string ProtocolTitle
        {
            get
            {
                if (IsDefaultProtocolTitle)
                {
                    // The translation is done at read time, so the title follows the current
                    // language.
                    return _localization.Translate(_defaultProtocolTitleKey);
                }

                return _protocolTitle;
            }

            set
            {
                CheckIsNotFrozen();
                _protocolTitle = value;
            }
        }

        /// <summary>
        /// Gets the default protocol title key.
        /// </summary>
        public string DefaultProtocolTitleKey
        {
            get { return _defaultProtocolTitleKey; }
        }

        /// <summary>
        /// Returns a shallow copy of the current instance of <see cref="PRIRONOR.DaVinci.Base.Threading.IFreezable"/>.
        /// </summary>
        /// <returns>
        /// A shallow copy of the current instance of <see cref="PRIRONOR.DaVinci.Base.Threading.IFreezable"/>.
        /// </returns>
        public override IFreezable ShallowCopy()
        {
            // A copy that starts unfrozen and shares the localization instance.
            return new ProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart>(this);
        }
    }
}
