/*
 * Exposes the localization service through the ILocalizationManager interface by forwarding text
 * lookups, keys and culture to an ILocalization. That instance is resolved from the service
 * locator on first use and then kept. The wrapper re-raises the instance's CultureChanged event
 * with itself as the sender.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class LocalizationWrapper : ILocalizationManager
    {
        /// <summary>
        /// Stays null until the Localization property first runs; after that it holds the single
        /// resolved instance.
        /// </summary>
        private ILocalization _localization;
        private EventHandler _cultureChanged;

        /// <summary>
        /// The null check means the service locator is queried, and the CultureChanged handler
        /// attached, only once. Handlers added to the wrapper's CultureChanged before any member
        /// reads Localization will not fire until something triggers that first resolution.
        /// </summary>
        private ILocalization Localization
        {
            get
            {
                if (_localization == null)
                {
                    _localization = ServiceLocator.Default.GetInstance<ILocalization>();
                    _localization.CultureChanged += OnCultureChanged;
                }
                
                return _localization;
            }
        }

        public bool GetLocalizedText(string textId, out string value)
        {
            return Localization.GetLocalizedText(textId, out value);
        }

        public bool GetLocalizedText(string textId, out string value, params object[] parameters)
        {
            return Localization.GetLocalizedText(textId, out value, parameters);
        }

        public IEnumerable<string> Keys
        {
            get { return this.Localization.Keys; }
        }

        public CultureInfo Culture
        {
            get { return this.Localization.Culture; }
            set { this.Localization.Culture = value; }
        }

        public event EventHandler CultureChanged
        {
            add { _cultureChanged = (EventHandler)Delegate.Combine(_cultureChanged, value); }
            remove { _cultureChanged = (EventHandler)Delegate.Remove(_cultureChanged, value); }
        }

        /// <summary>
        /// Copies the delegate to a local so that a handler removed between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        private void OnCultureChanged(object sender, EventArgs args)
        {
            EventHandler cultureChanged = this._cultureChanged;
            if (cultureChanged != null)
            {
                cultureChanged(this, args);
            }
        }
    }
}
