/*
 * Mirrors a status light's colour as a colour string for binding. Assigning StatusLight moves the
 * ColorChanged subscription from the old light to the new one. Each change is then handled on the
 * application dispatcher, which reads the light's current colour and maps it to a named or ARGB
 * hex colour string. StatusLightColor is raised only when that string differs.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using LightColor = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates.StatusLightColor;

namespace PRIRONOR.DaVinci.Gui
{
    public class HostingPageDesktopViewModel : NotifyPropertyChangedBase
    {
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<HostingPageDesktopViewModel> TypeDescriptor;
        private StatusLight _statusLight;
        /// <summary>
        /// Starts as the Inactive colour, so the view shows dark gray until the first ColorChanged
        /// event; replacing the light does not recompute it.
        /// </summary>
        private string _statusLightColor = "DarkGray";

        public HostingPageDesktopViewModel()
            : base(TypeDescriptor)
        {
        }

        static HostingPageDesktopViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<HostingPageDesktopViewModel>();
            TypeDescriptor.MapProperty("StatusLightColor", vm => vm.StatusLightColor);
            TypeDescriptor.MapProperty("StatusLight", vm => vm.StatusLight);
        }

        public string StatusLightColor
        {
            get
            {
                return _statusLightColor;
            }
            private set
            {
                if (value != _statusLightColor)
                {
                    _statusLightColor = value;
                    OnPropertyChanged("StatusLightColor");
                }
            }
        }

        public StatusLight StatusLight
        {
            get
            {
                return _statusLight;
            }

            set
            {
                // Assigning the same instance is ignored, so a light is never subscribed twice;
                // null detaches the old light and leaves no subscription.
                if (_statusLight != value)
                {
                    if (_statusLight != null)
                    {
                        _statusLight.ColorChanged -= OnStatusLightColorChanged;
                    }

                    _statusLight = value;

                    if (_statusLight != null)
                    {
                        _statusLight.ColorChanged += OnStatusLightColorChanged;
                    }
                }
            }
        }

        private void OnStatusLightColorChanged(object sender, EventArgs eventArgs)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Reads the field when the queued action runs, not when the event fired, so it
                    // uses whichever light is current then; null means the light was removed in
                    // between.
                    var statusLight = _statusLight;
                    if (statusLight == null)
                    {
                        return;
                    }

                    // Read once so every comparison below sees the same value even if the light
                    // changes colour meanwhile.
                    var statusLightColor = statusLight.StatusLightColor; // cache for thread safe enum value
                    if (statusLightColor == LightColor.Inactive)
                    {
                        StatusLightColor = "DarkGray";
                    }
                    else if (statusLightColor == LightColor.Pass)
                    {
                        StatusLightColor = "#FF54E039"; //"Lime"
                    }
                    else if (statusLightColor == LightColor.Warning)
                    {
                        StatusLightColor = "#FFF29400"; //"Orange"
                    }
                    else if (statusLightColor == LightColor.Information)
                    {
                        StatusLightColor = "#FF0000FF"; //Blue
                    }
                    else
                    {
                        // Every enum value not matched above falls through to this string.
                        StatusLightColor = "#FFE6223A";
                    }
                }));
        }
    }
}
