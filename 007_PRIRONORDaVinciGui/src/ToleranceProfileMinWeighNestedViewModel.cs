/*
 * Turns a min-weigh configuration into display text for a nested settings view. It covers the
 * certificate, the type, the tolerance, the factors and up to three tare/net weight pairs, shown
 * as string and flag properties. The static constructor maps each property in a type descriptor
 * that the base class receives. The constructor captures the application's dispatcher and loads
 * once, and the base's Reload override runs the same loader. Loading always runs on the
 * dispatcher's thread and ends with one change notification for every property. Disposal drops the
 * configuration and sets a flag so that queued reloads are skipped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    public class ToleranceProfileMinWeighNestedViewModel : NestedSettingsViewModelBase
    {
        /// <summary>
        /// One descriptor is shared by every instance and is filled once in the static constructor.
        /// It maps each property name to its getter and is passed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<ToleranceProfileMinWeighNestedViewModel> TypeDescriptor;
        /// <summary>
        /// Captured at construction from Application.Current, so an instance must be created while
        /// an application object exists. ReloadAll uses it both to check the calling thread and to
        /// queue work.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Volatile because it is written by Dispose and read inside the queued reload, which runs
        /// on the dispatcher thread.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Set to null by ReleaseResources, after which a direct ReloadAll throws
        /// InvalidOperationException.
        /// </summary>
        private IMinWeighConfiguration _minWeighConfiguration;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ToleranceProfileMinWeighNestedViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ToleranceProfileMinWeighNestedViewModel>();

            // Each name string matches the property it maps, and all thirteen public properties
            // are registered here.
            TypeDescriptor.MapProperty("CertificateNumber", (ToleranceProfileMinWeighNestedViewModel model) => model.CertificateNumber);
            TypeDescriptor.MapProperty("MinWeighType", (ToleranceProfileMinWeighNestedViewModel model) => model.MinWeighType);
            TypeDescriptor.MapProperty("WeighingTolerance", (ToleranceProfileMinWeighNestedViewModel model) => model.WeighingTolerance);
            TypeDescriptor.MapProperty("SafetyFactor", (ToleranceProfileMinWeighNestedViewModel model) => model.SafetyFactor);
            TypeDescriptor.MapProperty("ExpansionFactor", (ToleranceProfileMinWeighNestedViewModel model) => model.ExpansionFactor);
            TypeDescriptor.MapProperty("TareWeight1", (ToleranceProfileMinWeighNestedViewModel model) => model.TareWeight1);
            TypeDescriptor.MapProperty("SmallestNetWeight1", (ToleranceProfileMinWeighNestedViewModel model) => model.SmallestNetWeight1);
            TypeDescriptor.MapProperty("TareWeight2", (ToleranceProfileMinWeighNestedViewModel model) => model.TareWeight2);
            TypeDescriptor.MapProperty("SmallestNetWeight2", (ToleranceProfileMinWeighNestedViewModel model) => model.SmallestNetWeight2);
            TypeDescriptor.MapProperty("TareWeight3", (ToleranceProfileMinWeighNestedViewModel model) => model.TareWeight3);
            TypeDescriptor.MapProperty("SmallestNetWeight3", (ToleranceProfileMinWeighNestedViewModel model) => model.SmallestNetWeight3);
            TypeDescriptor.MapProperty("HasSecondSmallestNetWeight", (ToleranceProfileMinWeighNestedViewModel model) => model.HasSecondSmallestNetWeight);
            TypeDescriptor.MapProperty("HasThirdSmallestNetWeight", (ToleranceProfileMinWeighNestedViewModel model) => model.HasThirdSmallestNetWeight);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ToleranceProfileMinWeighNestedViewModel(IMinWeighConfiguration minWeightConfiguration, INavigationRoot navigationRoot) : base(TypeDescriptor, navigationRoot)
        {
            // Rejecting null here means the first ReloadAll cannot hit its own null check.
            ParameterHelper.ThrowIfNull(minWeightConfiguration, "minWeightConfiguration");

            _dispatcher = Application.Current.Dispatcher;
            _minWeighConfiguration = minWeightConfiguration;

            // When the object is built off the dispatcher thread, this load is only queued, so the
            // properties stay null until it runs.
            ReloadAll();
        }

        #region Public Interface

        public string CertificateNumber { get; set; }
        public string MinWeighType { get; set; }
        public string WeighingTolerance { get; set; }
        public string SafetyFactor { get; set; }
        public string ExpansionFactor { get; set; }
        public string TareWeight1 { get; set; }
        public string SmallestNetWeight1 { get; set; }
        public bool HasSecondSmallestNetWeight { get; set; }
        public string TareWeight2 { get; set; }
        public string SmallestNetWeight2 { get; set; }
        public bool HasThirdSmallestNetWeight { get; set; }
        public string TareWeight3 { get; set; }
        public string SmallestNetWeight3 { get; set; }

        #endregion

        #region Protected Interface

        /// <summary>
        /// The properties are only read from the configuration, and no change is written back to
        /// it.
        /// </summary>
        protected override void ApplyChanges()
        {
        }

        /// <summary>
        /// Called by the base class and takes the same thread-checked path as the constructor.
        /// </summary>
        protected override void Reload()
        {
            ReloadAll();
        }

        #endregion

        #region Data Population

        private void ReloadAll()
        {
            // CheckAccess is true only on the thread that owns the captured dispatcher.
            if (_dispatcher.CheckAccess())
            {
                // The reference becomes null only after disposal.
                if (_minWeighConfiguration == null)
                {
                    throw new InvalidOperationException("MinWeigh configuration must be set first");
                }

                CertificateNumber = _minWeighConfiguration.CertificateId;

                MinWeighType minWeighType = _minWeighConfiguration.MinWeighType;

                // Each of the four known types maps to its own localized text key. Any other value
                // throws after CertificateNumber has already been assigned, and no change
                // notification is raised.
                switch (minWeighType)
                {
                    case Devices.QualityManagement.MinWeighType.User:
                        MinWeighType = LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeUser}");
                        break;
                    case Devices.QualityManagement.MinWeighType.StaticMT:
                        MinWeighType = LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticMT}");
                        break;
                    case Devices.QualityManagement.MinWeighType.StaticThirdParty:
                        MinWeighType = LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticThirdParty}");
                        break;
                    case Devices.QualityManagement.MinWeighType.Dynamic:
                        MinWeighType = LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeDynamic}");
                        break;
                    default:
                        throw new InvalidOperationException("Unknown MinWeigh type");
                }

                // A null tolerance or safety factor gives an empty string instead of an exception.
                // The tolerance gets a trailing " %", so a formatted value of "0.1" shows as "0.1
                // %".
                WeighingTolerance = _minWeighConfiguration.WeighingTolerance != null ? StringHelper.Format("{0} %", _minWeighConfiguration.WeighingTolerance.GetFormattedValue()) : String.Empty;
                SafetyFactor = _minWeighConfiguration.SafetyFactor != null ? StringHelper.Format("{0}", _minWeighConfiguration.SafetyFactor.GetFormattedValue()) : String.Empty;
                // Unlike the two lines above, there is no null check here, and the "{0:0}" format
                // asks for no decimal places.
                ExpansionFactor = StringHelper.Format("{0:0}", _minWeighConfiguration.ExpansionFactor);

                // The weights are read through the IMinWeighLimits view of the same object. The
                // first pair is always shown, and a null weight becomes an empty string.
                TareWeight1 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).TareWeight1);
                SmallestNetWeight1 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).SmallestNetWeight1);

                // The second and third pairs are shown only when IsMinWeighComplete accepts them.
                // Their flags and text are cleared first, so a later reload does not keep the
                // values from an earlier complete pair.
                HasSecondSmallestNetWeight = false;
                TareWeight2 = String.Empty;
                SmallestNetWeight2 = String.Empty;
                HasThirdSmallestNetWeight = false;
                TareWeight3 = String.Empty;
                SmallestNetWeight3 = String.Empty;

                // Both weights of the pair are passed to MinWeighLimits.IsMinWeighComplete, and
                // only a true result fills the pair and sets its flag. The third pair is checked
                // on its own and does not depend on the second.
                if (MinWeighLimits.IsMinWeighComplete(((IMinWeighLimits) _minWeighConfiguration).TareWeight2, ((IMinWeighLimits) _minWeighConfiguration).SmallestNetWeight2))
                {
                    HasSecondSmallestNetWeight = true;
                    TareWeight2 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).TareWeight2);
                    SmallestNetWeight2 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).SmallestNetWeight2);
                }

                if (MinWeighLimits.IsMinWeighComplete(((IMinWeighLimits) _minWeighConfiguration).TareWeight3, ((IMinWeighLimits) _minWeighConfiguration).SmallestNetWeight3))
                {
                    HasThirdSmallestNetWeight = true;
                    TareWeight3 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).TareWeight3);
                    SmallestNetWeight3 = GetFormattedWeight(((IMinWeighLimits) _minWeighConfiguration).SmallestNetWeight3);
                }

                // The properties are plain auto-properties that raise nothing when set, so this
                // single call with null is what tells bindings that all values have changed.
                OnPropertyChanged(null);
            }
            else
            {
                // Called off the UI thread, the reload is queued on the captured dispatcher and
                // runs later, so the caller returns before the properties change. If the view
                // model is disposed before the queued call runs, the queued reload is skipped.
                _dispatcher.BeginInvoke((Action) (() =>
                {
                    // The flag is checked when the queued call runs, not when it is queued.
                    if (!_disposed)
                    {
                        ReloadAll();
                    }
                }));
            }
        }

        /// <summary>
        /// Gives an empty string for a null weight, so unset weights show as blank fields.
        /// </summary>
        private static string GetFormattedWeight(Weight weight)
        {
            if (weight != null)
            {
                return weight.GetFormattedWeight();
            }

            return String.Empty;
        }

        #endregion

        #region Disposal

        private void ReleaseResources()
        {
            // Releasing the reference also makes any later direct reload fail fast.
            _minWeighConfiguration = null;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose a no-op here. It is set after the release, and the
            // base class is called in every case.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
