/*
 * Presents one calibration record as two display strings: a description built from its certificate
 * id, its date range and, when invalid, a translated validity note; and a list of the tolerance
 * profiles that reference the same calibration. The static constructor registers both strings with
 * the type descriptor. The instance constructor subscribes to the calibration and builds the
 * strings once. Later changes to the certificate id or either date rebuild them on the dispatcher
 * thread. Dispose unsubscribes and drops the calibration, after which rebuilds and change
 * notifications are suppressed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class CalibrationItemViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Taken from Application.Current at construction. Calibration events raised on other
        /// threads are re-posted to this dispatcher.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private String _linkedToleranceProfiles;
        /// <summary>
        /// Set once by Dispose. Afterwards it blocks both rebuilds and change notifications.
        /// </summary>
        private Boolean _disposed;
        private static readonly ITypeDescriptor<CalibrationItemViewModel> TypeDescriptor;
        private String _description;

        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
        static CalibrationItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<CalibrationItemViewModel>();

            // Only these two properties are registered with the descriptor; Calibration itself is
            // not mapped.
            TypeDescriptor.MapProperty( "Description", ( CalibrationItemViewModel vm ) => vm.Description );
            TypeDescriptor.MapProperty( "LinkedToleranceProfiles", ( CalibrationItemViewModel vm ) => vm.LinkedToleranceProfiles );
        }

        public CalibrationItemViewModel( ICalibrationInformation calibration )
            : base( TypeDescriptor )
        {
            _dispatcher = Application.Current.Dispatcher;

            Calibration = calibration;
            // Subscribed before the first build so that later changes are caught. Dispose removes
            // this handler.
            Calibration.PropertyChanged += OnCalibrationPropertyChanged;
            UpdateProperties();
        }

        /// <summary>
        /// Rebuilds both strings, then raises a single change with a null name so that every bound
        /// property is refreshed. It throws InvalidOperationException if the certificate id is null
        /// or empty or either date is missing. This also applies to the call from the constructor,
        /// so such a calibration cannot be wrapped at all.
        /// </summary>
        public void UpdateProperties()
        {
            //Validate
            if ( String.IsNullOrEmpty( Calibration.CertificateId ) || !Calibration.CalibrationDate.HasValue || !Calibration.NextCalibration.HasValue )
            {
                throw new InvalidOperationException( "Not null value expected for CertificateId, CalibrationDate, NextCalibration" );
            }

            // Example: certificate "C-17" yields "C-17 (<calibration date> - <next calibration
            // date>)", with both dates formatted by ToDateString.
            _description = StringHelper.Format( "{0} ({1} - {2})", Calibration.CertificateId, Calibration.CalibrationDate.Value.ToDateString(), Calibration.NextCalibration.Value.ToDateString() );
            if ( Calibration.IsInvalid )
            {
                // Service validity selects the service text; any other validity of an invalid
                // calibration selects the update text.
                String validity = Calibration.Validity == CalibrationValidity.Service
                                      ? "{PopupCalibrationNotificationCalibrationInvalidService}".Translate()
                                      : "{PopupCalibrationNotificationCalibrationInvalidUpdate}".Translate();
                _description = StringHelper.Format( "{0}{1}{2}", _description, Environment.NewLine, validity );
            }

            // The 200 is only the initial capacity; the builder grows if the list is longer.
            var sb = new StringBuilder( 200 );
            // Get the tolerance profiles that are linked to this calibration
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            // The == on the interface compares references, so a different object describing the
            // same calibration does not match.
            var tolerances = toleranceProfileService.ToleranceProfiles.Where( p => p.Calibration == Calibration ).ToList();
            if ( tolerances.Any() )
            {
                // The last entry gets no trailing newline. Two profiles A and B give "- A", a
                // newline, then "- B".
                var lastTolerance = tolerances.Last();
                foreach ( var tolerance in tolerances )
                {
                    sb.Append( StringHelper.Format( "- {0}{1}", tolerance.Name.Translate(), tolerance != lastTolerance ? Environment.NewLine : String.Empty ) );
                }
            }

            // With no linked profiles the string is empty.
            _linkedToleranceProfiles = sb.ToString();
            // A null name means all properties changed. The call goes through the override below,
            // which stays silent after Dispose.
            OnPropertyChanged( null );
        }

        public ICalibrationInformation Calibration { get; private set; }

        public String LinkedToleranceProfiles
        {
            get
            {
                return _linkedToleranceProfiles;
            }
        }

        public String Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Events raised off the dispatcher thread are re-posted with BeginInvoke and handled
        /// there. Property names other than the three below are ignored.
        /// </summary>
        private void OnCalibrationPropertyChanged( Object sender, PropertyChangedEventArgs e )
        {
            if ( !_dispatcher.CheckAccess() )
            {
                _dispatcher.BeginInvoke( () => OnCalibrationPropertyChanged( sender, e ) );
                return;
            }

            // These changes call UpdateProperties, so Description and LinkedToleranceProfiles
            // are recomputed.
            switch ( e.PropertyName )
            {
                case "CertificateId":
                case "CalibrationDate":
                case "NextCalibration":
                    // This check runs on the dispatcher thread. A call queued before Dispose
                    // therefore finds the flag set and skips the rebuild, which would otherwise
                    // read the cleared Calibration.
                    if ( !_disposed )
                    {
                        UpdateProperties();
                    }
                    break;
            }
        }

        /// <summary>
        /// After Dispose, notifications are dropped; before that they are forwarded to the base
        /// class.
        /// </summary>
        public void OnPropertyChanged( String propertyName )
        {
            if ( _disposed )
            {
                return;
            }

            base.OnPropertyChanged( propertyName );
        }

        /// <summary>
        /// Only the first disposing call unsubscribes and clears Calibration. The base Dispose runs
        /// on every call.
        /// </summary>
        protected override void Dispose( Boolean disposing )
        {
            if ( disposing && !_disposed )
            {
                Calibration.PropertyChanged -= OnCalibrationPropertyChanged;
                Calibration = null;
                _disposed = true;
            }
            base.Dispose( disposing );
        }
    }
}
