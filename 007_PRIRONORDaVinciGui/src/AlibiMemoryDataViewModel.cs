/*
 * Presents one alibi record as display strings. A caller passes the record to Update, which stores
 * it and tells bindings that every property changed. Each getter then reads the stored record and
 * formats one field. The bridge serial number instead comes from load cell settings, resolved from
 * the service locator at construction. Weights, tare status and checksum verification are rendered
 * as text, with "---" as the placeholder where a value cannot be shown. Disposing the view model
 * drops the record reference.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    public class AlibiMemoryDataViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances. It is filled once by the static constructor and handed to the
        /// base constructor with every instance.
        /// </summary>
        private static readonly ITypeDescriptor<AlibiMemoryDataViewModel> TypeDescriptor;
        private bool _disposed;
        /// <summary>
        /// Null until Update is called, and null again after disposal; all record-based getters
        /// read from it.
        /// </summary>
        private AlibiRecord _alibiRecord;
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Registers each bindable property name with a getter lambda on the shared descriptor
        /// before any instance is created.
        /// </summary>
        static AlibiMemoryDataViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<AlibiMemoryDataViewModel>();

            TypeDescriptor.MapProperty(nameof(BridgeSerialNumber), (vm) => vm.BridgeSerialNumber);
            TypeDescriptor.MapProperty(nameof(RecordId), (vm) => vm.RecordId);
            TypeDescriptor.MapProperty(nameof(RecordDate), (vm) => vm.RecordDate);
            TypeDescriptor.MapProperty(nameof(NetWeight), (vm) => vm.NetWeight);
            TypeDescriptor.MapProperty(nameof(TareWeight), (vm) => vm.TareWeight);
            TypeDescriptor.MapProperty(nameof(IsTared), (vm) => vm.IsTared);
            TypeDescriptor.MapProperty(nameof(TareWeightStatus), (vm) => vm.TareWeightStatus);
            TypeDescriptor.MapProperty(nameof(Verification), (vm) => vm.Verification); 
        }

        public AlibiMemoryDataViewModel()
            : base(TypeDescriptor)
        {
            _loadcellSettings = ((IInstanceProvider)ServiceLocator.Default).GetInstance<ILoadcellSettings>();
        }

        public string BridgeSerialNumber
        {
            get { return _loadcellSettings.BridgeSerialNumber; }
        }

        public string RecordId
        {
            get { return _alibiRecord.Id.ToString(CultureInfo.CurrentCulture); }
        }

        public string RecordDate
        {
            get { return _alibiRecord.GenerationTimestamp.ToDateTimeString(); }
        }

        public string NetWeight
        {
            get
            {
                var weightValue = _alibiRecord.NetWeightValue;
                var weighingUnit = _alibiRecord.WeightUnit;
                // The formatter already receives "---" as its placeholder; the check below still
                // falls back to "---" if it returns null or empty.
                var weight = WeightHelper.FormatMeasuredWeight(weightValue, weighingUnit, "---");

                if (!string.IsNullOrEmpty(weight))
                {
                    return weight;
                }

                return "---";
            }
        }

        public string TareWeight
        {
            get
            {
                var weightValue = _alibiRecord.TareWeightValue;
                var weighingUnit = _alibiRecord.WeightUnit;
                // Uses the same unit as the net weight, because the record carries a single weight
                // unit for both values.
                var weight = WeightHelper.FormatMeasuredWeight(weightValue, weighingUnit, "---");

                if (!string.IsNullOrEmpty(weight))
                {
                    return weight;
                }

                return "---";
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public bool IsTared
        {
            // False when no record is loaded or the tare status is None; any other tare status
            // counts as tared.
            get { return _alibiRecord != null && _alibiRecord.TareStatus != TareStatus.None; }
        }

        public string TareWeightStatus
        {
            get
            {
                // Without a record, the status shows the "---" placeholder instead of a translated
                // enum value.
                if (_alibiRecord == null)
                {
                    return "---";
                }

                return ValueTranslator.Translate(_alibiRecord.TareStatus);
            }
        }

        public string Verification
        {
            get
            {
                // The record's checksum flag alone chooses which of the two localized texts is
                // shown.
                if (!_alibiRecord.ChecksumOk)
                {
                    return LocalizationHelper.Translate("{AlibiMemoryDataVerificationInvalid}");
                }
                
                return LocalizationHelper.Translate("{AlibiMemoryDataVerificationValid}");
            }
        }

        public void Update(AlibiRecord alibiRecord)
        {
            _alibiRecord = alibiRecord;
            // An empty property name signals that all properties changed, so bound views re-read
            // every getter for the new record.
            OnPropertyChanged(string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes sure the record is released only once, even if Dispose runs
            // repeatedly; the base Dispose is still called every time.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            _alibiRecord = null;
        }
    }
}
