using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents a base class view models to display weight values.
    /// </summary>
    public class WeighingViewModelBase : NotifyPropertyChangedBase
    {
        // thresholds to trigger weight view switch between fit to width and default behavior
        private const int DefaultWeightLengthFirstThreshold = 8;
        private const int DefaultWeightLengthSecondThreshold = 9;
        private const Char FigureSpace = '\u2007';          // unicode character that denotes a character that has the same width as a number
        private const Char PunctuationSpace = '\u2008';     // unicode character that denotes a punctuation that has the same width as a number
        private const Char OpacityDigit = '0';            // character that is used by the opacity mask value converter 
        private const Char OpacityDecimalMark = '.';        // character that is used by the opacity mask value converter
        private const Single ComparisonTolerance = 0.0001F; // tolerance for float comparison, used for CapacityIndicatorFillPercent        
        ////////////////////////////////////////////////////////////////////////////////
        //  Static members    
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Static type descriptor for this view model.
        /// </summary>
        private static readonly ITypeDescriptor<WeighingViewModelBase> TypeDescriptor;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static WeighingViewModelBase()
        {
            // scaffold types
            TypeDescriptor = GetTypeDescriptor<WeighingViewModelBase>();

            // map all observable properties
            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Maps and observable properties for this view model.
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model that is returned by the type descriptor.</typeparam>
        /// <param name="typeDescriptor">A <see cref="ITypeDescriptor{TViewModel}"/> for the <see cref="WeighingViewModelBase"/> view
        /// model.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : WeighingViewModelBase
        {
            // required
            typeDescriptor.MapProperty(nameof(IsBelowMinWeigh), vm => vm.IsBelowMinWeigh);
            typeDescriptor.MapProperty(nameof(MinWeighState), vm => vm.MinWeighState);
            typeDescriptor.MapProperty(nameof(NetWeight), vm => vm.NetWeight);
            typeDescriptor.MapProperty(nameof(GrossWeight), vm => vm.GrossWeight);
            typeDescriptor.MapProperty(nameof(TareWeight), vm => vm.TareWeight);
            typeDescriptor.MapProperty(nameof(InfoWeight), vm => vm.InfoWeight);
            typeDescriptor.MapProperty(nameof(Unit), vm => vm.Unit);
            typeDescriptor.MapProperty(nameof(InfoUnit), vm => vm.InfoUnit);
            typeDescriptor.MapProperty(nameof(TareUnit), vm => vm.TareUnit);
            typeDescriptor.MapProperty(nameof(IsWeightStreamNotRunning), vm => vm.IsWeightStreamNotRunning);
            typeDescriptor.MapProperty(nameof(IsWeighing), vm => vm.IsWeighing);
            typeDescriptor.MapProperty(nameof(IsWeightAvailable), vm => vm.IsWeightAvailable);
            typeDescriptor.MapProperty(nameof(IsWeightStable), vm => vm.IsWeightStable);
            typeDescriptor.MapProperty(nameof(StabilityState), vm => vm.StabilityState);
            typeDescriptor.MapProperty(nameof(IsWeightTared), vm => vm.IsWeightTared);
            typeDescriptor.MapProperty(nameof(IsWeightCalculated), vm => vm.IsWeightCalculated);            

            // optional, but strongly recommended
            typeDescriptor.MapProperty(nameof(IsWeightOverload), vm => vm.IsWeightOverload);
            typeDescriptor.MapProperty(nameof(IsWeightUnderload), vm => vm.IsWeightUnderload);
            typeDescriptor.MapProperty(nameof(IsWeightLengthBelowThreshold), vm => vm.IsWeightLengthBelowThreshold);
            typeDescriptor.MapProperty(nameof(IsWeightLengthAboveFirstThreshold), vm => vm.IsWeightLengthAboveFirstThreshold);
            typeDescriptor.MapProperty(nameof(IsWeightLengthAboveSecondThreshold), vm => vm.IsWeightLengthAboveSecondThreshold);
            // These mappings use the typeDescriptor parameter, so they are registered on the
            // descriptor that is passed in, including a derived descriptor.
            typeDescriptor.MapProperty(nameof(IsSmallUnitFontShown), vm => vm.IsSmallUnitFontShown);
            typeDescriptor.MapProperty(nameof(IsStandardUnitFontShown), vm => vm.IsStandardUnitFontShown);
            typeDescriptor.MapProperty(nameof(IsLargeUnitFontShown), vm => vm.IsLargeUnitFontShown);
            typeDescriptor.MapProperty(nameof(HasNotApprovedDigits), vm => vm.HasNotApprovedDigits);
            typeDescriptor.MapProperty(nameof(HasNotApprovedDigitsInfoWeight), vm => vm.HasNotApprovedDigitsInfoWeight);
            typeDescriptor.MapProperty(nameof(NotApprovedDigitsOpacityMask), vm => vm.NotApprovedDigitsOpacityMask);
            typeDescriptor.MapProperty(nameof(NotApprovedDigitsInfoWeightOpacityMask), vm => vm.NotApprovedDigitsInfoWeightOpacityMask);
            typeDescriptor.MapProperty(nameof(IsInfoWeightSignedNegative), vm => vm.IsInfoWeightSignedNegative);
            typeDescriptor.MapProperty(nameof(LabelInfoWeight), vm => vm.LabelInfoWeight);
            typeDescriptor.MapProperty(nameof(CapacityIndicatorFillPercent), vm => vm.CapacityIndicatorFillPercent);
            typeDescriptor.MapProperty(nameof(IsDisplayMessageShown), vm => vm.IsDisplayMessageShown);
            typeDescriptor.MapProperty(nameof(IsWeightShown), vm => vm.IsWeightShown);
        }

        ////////////////////////////////////////////////////////////////////////////////
        //  Constructors and Finalizers   
        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingViewModelBase"/> class.
        /// </summary>
        /// <param name="weightStream">The <see cref="IGuiWeightStream"/> that provides weight samples.</param>
        /// <param name="loadcellSettings">The <see cref="ILoadcellSettings"/> that provides information about the loadcell 
        /// capacity and resolution.</param>
        /// <param name="guiWorker">The <see cref="IWorker"/> that pumps messages on the thread that 
        /// owns the UI components.</param>
        public WeighingViewModelBase(
            IGuiWeightStream weightStream,
            ILoadcellSettings loadcellSettings,
            IWorker guiWorker) : this(weightStream, loadcellSettings, guiWorker, TypeDescriptor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingViewModelBase"/> class.
        /// </summary>
        /// <param name="weightStream">The <see cref="IGuiWeightStream"/> that provides weight samples.</param>
        /// <param name="loadcellSettings">The <see cref="ILoadcellSettings"/> that provides information 
        /// about the loadcell capacity and resolution.</param>
        /// <param name="guiWorker">The <see cref="IWorker"/> that pumps messages on the thread that owns the UI 
        /// components.</param>
        /// <param name="typeDescriptor">The custom <see cref="ITypeDescriptor{TViewModel}"/> for the view model.</param>
        protected WeighingViewModelBase(
            IGuiWeightStream weightStream,
            ILoadcellSettings loadcellSettings,
            IWorker guiWorker,
            ITypeDescriptor typeDescriptor) : base(typeDescriptor)
        {
            _weightStream = ParameterHelper.ThrowIfNull(weightStream, nameof(weightStream));
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, nameof(loadcellSettings));
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, nameof(guiWorker));
            // The dispatcher's second argument is a lambda that always returns false.
            _workerDispatcher = new WorkerDispatcher(_guiWorker, () => false);
            // -1 decimals and an Invalid unit never match a real sample, so the first call to
            // SetWeightLengthThresholdProperties always evaluates.
            _lastWeightLengthDecimals = -1;
            _lastWeightLengthUnit = WeightUnit.Invalid;
            // The large unit font is shown by default until a non-empty unit is first set.
            _isLargeUnitFontShown = true;
            _infoValueProvider = new DefaultInfoValueProvider();

            // The font-size table must exist before any Unit assignment, because the Unit setter
            // looks up this table.
            this.SetupFixUnitFontSizes();

            WeightLengthFirstThreshold = DefaultWeightLengthFirstThreshold;
            WeightLengthSecondThreshold = DefaultWeightLengthSecondThreshold;
        }

        /// <summary>
        /// Calculates where to show the not approved digits by using the masked text box functionality
        /// </summary>
        private void CalculateNotApprovedDigitsOpacityMask()
        {
            // With no unit, the mask is empty, so HasNotApprovedDigits is false.
            this.NotApprovedDigitsOpacityMask = !String.IsNullOrEmpty(this.Unit) ? CalculateOpacityMask(WeightUnitStringMapper.GetWeightUnit(this.Unit)) : String.Empty;
        }

        /// <summary>
        /// Calculates where to show the not approved digits by using the masked text box functionality for the info display
        /// </summary>
        private void CalculateNotApprovedDigitsInfoWeightOpacityMask()
        {
            this.NotApprovedDigitsInfoWeightOpacityMask = !String.IsNullOrEmpty(this.InfoUnit) ? CalculateOpacityMask(WeightUnitStringMapper.GetWeightUnit(this.InfoUnit)) : String.Empty;
        }

        /// <summary>
        /// Calculates the number of digits and if a decimal option should be used.
        /// Needed for our mask value converter 
        /// </summary>
        private static string CalculateOpacityMask(WeightUnit unit)
        {
            // The mask is one OpacityDigit for each non-verified digit, followed by
            // OpacityDecimalMark if the decimal mark is also non-verified. For example, 2 digits
            // with an unverified mark give "00.".
            return CalculateDigitOpacity(unit) + CalculateDecimalMarkOpacity(unit);
        }

        /// <summary>
        /// returns the number of not verified digits
        /// </summary>
        private static string CalculateDigitOpacity(WeightUnit unit)
        {
            int numberOfNotVerifiedDigits = WeightHelper.CalculateLftNonVerifiedDigits(unit);
            // A count of 0 yields an empty string. A negative count throws
            // ArgumentOutOfRangeException from the string constructor.
            return new string(OpacityDigit, numberOfNotVerifiedDigits);
        }

        /// <summary>
        /// returns a  decimal point if units needs a decimal number
        /// </summary>
        private static string CalculateDecimalMarkOpacity(WeightUnit unit)
        {
            if (!WeightHelper.CalculateIsDecimalMarkLftNonVerified(unit))
                return String.Empty;

            return DaVinciStringHelper.ToString(OpacityDecimalMark); // only need this if decimal point is not verified
        }

        ////////////////////////////////////////////////////////////////////////////////
        //  Protected properties and nested types       
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the GUI <see cref="IWorker"/>.
        /// </summary>
        protected IWorker GuiWorker
        {
            get
            {
                return _guiWorker;
            }
        }

        /// <summary>
        /// Gets the <see cref="WorkerDispatcher"/>.
        /// </summary>
        protected WorkerDispatcher WorkerDispatcher
        {
            get
            {
                return _workerDispatcher;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the weight output is considered unavailable for a specific reason other 
        /// than weighing controller unavailability. The default shouldn't consider the weight to be unavailable. 
        /// Derived classes can override this property to make the logic consider the weight unavailable when 
        /// required.
        /// </summary>
        protected virtual bool IsWeightNotAvailable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the <see cref="WeighingViewModelBase"/> is disposed.
        /// </summary>
        protected bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        //  Public methods and operators       
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Activates the <see cref="WeighingViewModelBase"/>
        /// </summary>
        public virtual void Activate()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (this.IsActive)
            {
                return;
            }

            this.IsActive = true;
            this.NetWeight = String.Empty;

            // Subscribed only while active. Deactivate removes the handler, and the IsActive guard
            // prevents a double subscription.
            _weightStream.WeightStreamUpdate += WeightStreamUpdate;

            // Processes the current sample right away, so the display does not stay empty until
            // the next stream event. NetWeight is cleared beforehand so that a stale value from an
            // earlier activation is not shown.
            WeightStreamUpdate(null, null);

            this.CalculateNotApprovedDigitsOpacityMask();
            this.CalculateNotApprovedDigitsInfoWeightOpacityMask();
        }

        /// <summary>
        /// Deactivates the <see cref="WeighingViewModelBase"/>
        /// </summary>
        public virtual void Deactivate()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (!this.IsActive)
            {
                return;
            }

            this.IsActive = false;

            _weightStream.WeightStreamUpdate -= WeightStreamUpdate;
        }

        /// <summary>
        /// Gets a flag indicating whether the view model is active or not.
        /// </summary>
        public Boolean IsActive { get; private set; }

        /// <summary>
        /// Gets a flag indicating wether the weight contains not approved digits
        /// </summary>
        public Boolean HasNotApprovedDigits
        {
            get { return !String.IsNullOrEmpty(this.NotApprovedDigitsOpacityMask); }
        }

        /// <summary>
        /// Gets a flag indicating wether the weight with unit contains not approved digits
        /// </summary>
        public Boolean HasNotApprovedDigitsInfoWeight
        {
            get { return !String.IsNullOrEmpty(this.NotApprovedDigitsInfoWeightOpacityMask); }
        }

        /// <summary>
        /// Gets the opacity mask for the weight display
        /// </summary>
        public String NotApprovedDigitsOpacityMask
        {
            get { return _notApprovedDigitsOpacityMask; }
            private set
            {
                if (_notApprovedDigitsOpacityMask == value)
                    return;

                _notApprovedDigitsOpacityMask = value;

                // HasNotApprovedDigits is derived from the mask, so it is notified together with
                // the mask.
                this.OnPropertyChanged(nameof(NotApprovedDigitsOpacityMask));
                this.OnPropertyChanged(nameof(HasNotApprovedDigits));
            }
        }

        /// <summary>
        /// Gets the opacity mask for the info display
        /// </summary>
        public String NotApprovedDigitsInfoWeightOpacityMask
        {
            get { return _notApprovedDigitsInfoWeightOpacityMask; }
            set
            {
                if (_notApprovedDigitsInfoWeightOpacityMask == value)
                    return;

                _notApprovedDigitsInfoWeightOpacityMask = value;

                this.OnPropertyChanged(nameof(NotApprovedDigitsInfoWeightOpacityMask));
                this.OnPropertyChanged(nameof(HasNotApprovedDigitsInfoWeight));
            }
        }

        /// <summary>
        /// Gets the current net weight as a string.
        /// </summary>
        public String NetWeight
        {
            get
            {
                return _netWeight;
            }

            private set
            {
                if (_netWeight != value)
                {
                    _netWeight = value;
                    this.OnPropertyChanged(nameof(NetWeight));
                }
            }
        }

        /// <summary>
        /// Gets the current gross weight as an string.
        /// </summary>
        public String GrossWeight
        {
            get
            {
                return _grossWeight;
            }

            private set
            {
                if (_grossWeight != value)
                {
                    _grossWeight = value;
                    this.OnPropertyChanged(nameof(GrossWeight));
                }
            }
        }

        /// <summary>
        /// Gets the current tare weight as an string.
        /// </summary>
        public String TareWeight
        {
            get
            {
                return _tareWeight;
            }

            private set
            {
                if (_tareWeight != value)
                {
                    _tareWeight = value;
                    this.OnPropertyChanged(nameof(TareWeight));
                }
            }
        }

        /// <summary>
        /// Gets the info value as an string.
        /// </summary>
        public String InfoWeight
        {
            get
            {
                return _infoWeight;
            }

            private set
            {
                if (_infoWeight != value)
                {
                    _infoWeight = value;
                    this.OnPropertyChanged(nameof(InfoWeight));
                }
            }
        }

        /// <summary>
        /// Gets the unit of the weight as a string.
        /// </summary>
        public String Unit
        {
            get
            {
                return _unit;
            }

            private set
            {
                if (_unit != value)
                {
                    _unit = value;
                    this.OnPropertyChanged(nameof(Unit));
                    this.UpdateUnitFontSizeProperties();
                    this.CalculateNotApprovedDigitsOpacityMask();
                }
            }
        }

        /// <summary>
        /// Gets the unit of the info weight as a string.
        /// </summary>
        public string InfoUnit
        {
            get
            {
                return _infoUnit;
            }

            private set
            {
                if (_infoUnit != value)
                {
                    _infoUnit = value;
                    this.OnPropertyChanged(nameof(InfoUnit));
                    this.CalculateNotApprovedDigitsInfoWeightOpacityMask();
                }
            }
        }

        public string LabelInfoWeight
        {
            get
            {
                return _infoValueProvider.InfoLabel;
            }
        }

        /// <summary>
        /// Gets a flag indicating wether info weight is negative or positive.
        /// </summary>
        public Boolean IsInfoWeightSignedNegative
        {
            get
            {
                return _isInfoWeightSignedNegative;
            }

            private set
            {
                if (_isInfoWeightSignedNegative != value)
                {
                    _isInfoWeightSignedNegative = value;
                    this.OnPropertyChanged(nameof(IsInfoWeightSignedNegative));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if the Unit of the info weight is changeable.
        /// </summary>
        public bool IsInfoUnitChangeable
        {
            get
            {
                return _infoValueProvider.IsInfoUnitChangeable;
            }
        }

        /// <summary>
        /// Gets the unit of the tare weight as a string.
        /// </summary>
        public String TareUnit
        {
            get
            {
                return _tareUnit;
            }

            private set
            {
                if (_tareUnit != value)
                {
                    _tareUnit = value;
                    this.OnPropertyChanged(nameof(TareUnit));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if a weighing process is in progress. Otherwise, adjusting, zeroing, 
        /// or other operations may be in progress (or just displaying a weight that is not computed by the
        /// weighing controller).
        /// </summary>
        public Boolean IsWeighing
        {
            get
            {
                return _isWeighing;
            }

            private set
            {
                if (_isWeighing != value)
                {
                    _isWeighing = value;
                    this.OnPropertyChanged(nameof(IsWeighing));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if a weight is available to display.
        /// </summary>
        public Boolean IsWeightAvailable
        {
            get
            {
                return _isWeightAvailable;
            }

            private set
            {
                if (_isWeightAvailable != value)
                {
                    _isWeightAvailable = value;
                    this.OnPropertyChanged(nameof(IsWeightAvailable));
                    this.OnPropertyChanged(nameof(IsWeightShown));                    
                    this.OnPropertyChanged(nameof(IsDisplayMessageShown));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight stream is not running.
        /// </summary>
        public Boolean IsWeightStreamNotRunning
        {
            get
            {
                return _isWeightStreamNotRunning;
            }

            private set
            {
                if (_isWeightStreamNotRunning != value)
                {
                    _isWeightStreamNotRunning = value;
                    this.OnPropertyChanged(nameof(IsWeightStreamNotRunning));
                }
            }
        }

        /// <summary>
        /// Gets a coarse state of the weight, either stable or unstable.
        /// </summary>
        public string StabilityState
        {
            get
            {
                // The returned strings "Stable" and "Unstable" are compared by name in bindings,
                // so renaming them changes the bound state.
                return this.IsWeightStable ? "Stable" : "Unstable";
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight output is stable or not.
        /// </summary>
        public Boolean IsWeightStable
        {
            get
            {
                return _isWeightStable;
            }

            private set
            {
                if (_isWeightStable != value)
                {
                    _isWeightStable = value;
                    this.OnPropertyChanged(nameof(IsWeightStable));
                    this.OnPropertyChanged(nameof(StabilityState));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if a non-zero tare is applied.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public Boolean IsWeightTared
        {
            get
            {
                return _isWeightTared;
            }

            private set
            {
                if (_isWeightTared != value)
                {
                    _isWeightTared = value;
                    this.OnPropertyChanged(nameof(IsWeightTared));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating wether the Tare is manual (false) or calculated (true). Note that this 
        /// property is also false if the tare is off.
        /// </summary>
        public Boolean IsWeightCalculated
        {
            get
            {
                return _isWeightCalculated;
            }

            private set
            {
                if (_isWeightCalculated != value)
                {
                    _isWeightCalculated = value;
                    this.OnPropertyChanged(nameof(IsWeightCalculated));
                }
            }
        }

        /// <summary>
        /// Gets a coarse state of the minimum weigh, either above or below minimum weigh.
        /// </summary>
        public string MinWeighState
        {
            get
            {
                // The returned strings "Below" and "Above" serve as the bound state names.
                return this.IsBelowMinWeigh ? "Below" : "Above";
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight is below the minimum weigh.
        /// </summary>
        public Boolean IsBelowMinWeigh
        {
            get
            {
                return _isBelowMinWeigh;
            }

            private set
            {
                if (_isBelowMinWeigh != value)
                {
                    _isBelowMinWeigh = value;
                    this.OnPropertyChanged(nameof(IsBelowMinWeigh));
                    this.OnPropertyChanged(nameof(MinWeighState));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight is in overload.
        /// </summary>
        public Boolean IsWeightOverload
        {
            get
            {
                return _isWeightOverload;
            }

            private set
            {
                if (_isWeightOverload != value)
                {
                    _isWeightOverload = value;
                    this.OnPropertyChanged(nameof(IsWeightOverload));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight is in underload.
        /// </summary>
        public Boolean IsWeightUnderload
        {
            get
            {
                return _isWeightUnderload;
            }

            private set
            {
                if (_isWeightUnderload != value)
                {
                    _isWeightUnderload = value;
                    this.OnPropertyChanged(nameof(IsWeightUnderload));
                }
            }
        }

        /// <summary>
        /// Gets or sets the first threshold used to determine if a weight value that should be displayed fits width, or not.
        /// To have e.g. a calculation result of 12345678 fit inside weight display the length should be below 8.
        /// </summary>
        public int WeightLengthFirstThreshold { get; set; }

        /// <summary>
        /// Gets or sets the second threshold used to determine if a weight value that should be displayed fits width or not.
        /// To have a calculation result with 2 decimal places of 12345678 fit inside weight display the length
        /// should be below 9.
        /// </summary>
        public int WeightLengthSecondThreshold { get; set; }

        /// <summary>
        /// Gets a flag indicating wether the weight value fits inside the display with standard (larger) font size.
        /// </summary>
        public Boolean IsWeightLengthBelowThreshold
        {
            get
            {
                return _isWeightLengthBelowThreshold;
            }

            private set
            {
                if (_isWeightLengthBelowThreshold != value)
                {
                    _isWeightLengthBelowThreshold = value;
                    this.OnPropertyChanged(nameof(IsWeightLengthBelowThreshold));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating wether the weight value does not fit inside the display with standard font size, but
        /// does fit with a condensed font size.
        /// </summary>
        public Boolean IsWeightLengthAboveFirstThreshold
        {
            get
            {
                return _isWeightLengthAboveFirstThreshold;
            }

            private set
            {
                if (_isWeightLengthAboveFirstThreshold != value)
                {
                    _isWeightLengthAboveFirstThreshold = value;
                    this.OnPropertyChanged(nameof(IsWeightLengthAboveFirstThreshold));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating wether the weight value does not fit inside the display with 90% measurement unit.
        /// </summary>
        public Boolean IsWeightLengthAboveSecondThreshold
        {
            get
            {
                return _isWeightLengthAboveSecondThreshold;
            }

            private set
            {
                if (_isWeightLengthAboveSecondThreshold != value)
                {
                    _isWeightLengthAboveSecondThreshold = value;
                    this.OnPropertyChanged(nameof(IsWeightLengthAboveSecondThreshold));
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight unit should be shown in small font size.
        /// </summary>
        public Boolean IsSmallUnitFontShown
        {
            get { return _isSmallUnitFontShown; }
            private set
            {
                if (_isSmallUnitFontShown == value)
                {
                    return;
                }
                _isSmallUnitFontShown = value;
                OnPropertyChanged(nameof(IsSmallUnitFontShown));
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight unit should be shown in default font size.
        /// </summary>
        public Boolean IsStandardUnitFontShown
        {
            get { return _isStandardUnitFontShown; }
            private set
            {
                if (_isStandardUnitFontShown == value)
                {
                    return;
                }
                _isStandardUnitFontShown = value;
                OnPropertyChanged(nameof(IsStandardUnitFontShown));
            }
        }

        /// <summary>
        /// Gets a flag indicating if the weight unit should be shown in large font size.
        /// </summary>
        public Boolean IsLargeUnitFontShown
        {
            get { return _isLargeUnitFontShown; }
            private set
            {
                if (_isLargeUnitFontShown == value)
                {
                    return;
                }
                _isLargeUnitFontShown = value;
                OnPropertyChanged(nameof(IsLargeUnitFontShown));
            }
        }

        /// <summary>
        /// Gets the indicator whether the weight should be shown.
        /// </summary>
        public Boolean IsWeightShown
        {
            // IsWeightShown and IsDisplayMessageShown are never both true. When no weight is
            // available, both are false regardless of the message flag.
            get { return !_isDisplayMessageShown && IsWeightAvailable; }
        }

        /// <summary>
        /// Gets the indicator whether a display message should be shown in the "default" display.
        /// </summary>
        public Boolean IsDisplayMessageShown
        {
            // The getter combines the stored flag with weight availability. It may therefore
            // return false right after the setter stored true, and changes to IsWeightAvailable
            // raise notifications for both properties.
            get { return _isDisplayMessageShown && IsWeightAvailable; }
            set
            {
                if (_isDisplayMessageShown == value)
                {
                    return;
                }
                _isDisplayMessageShown = value;
                OnPropertyChanged(nameof(IsDisplayMessageShown));
                OnPropertyChanged(nameof(IsWeightShown));
            }
        }

        /// <summary>
        /// Gets the indicator value for the capacity indicator (0 to 100%)
        /// NWR-2457: Limit capacity indicator value to 100%.
        /// </summary>
        public float CapacityIndicatorFillPercent
        {
            get { return _capacityIndicatorFillPercent; }
            set
            {
                // Changes below 0.0001 percent are ignored, so small float noise does not raise a
                // notification for every sample.
                if (Math.Abs(_capacityIndicatorFillPercent - value) > ComparisonTolerance)
                {
                    _capacityIndicatorFillPercent = value;
                    OnPropertyChanged(nameof(CapacityIndicatorFillPercent));
                }
            }
        }

        private void SetupFixUnitFontSizes()
        {
            _fixUnitFontSizes = new Dictionary<string, UnitFontSize>
                {
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Percent), UnitFontSize.Small },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Gram), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Pound), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Milligram), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Newton), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Ounce), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Grain), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Pennyweight), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.Tola), UnitFontSize.Large },
                    { WeightUnitStringMapper.GetStringValue(WeightUnit.HongKongTael), UnitFontSize.Large }
            };
        }

        protected void ExecuteOnUiThread(Action invoke)
        {
            if (_disposed)
            {
                return;
            }

            // Off the UI thread, the call re-enters itself on the GUI worker. The disposed and
            // active checks are then repeated on that thread before invoke runs, and the action is
            // dropped silently if the view model was deactivated.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ExecuteOnUiThread(invoke));
                return;
            }

            if (!IsActive)
            {
                return;
            }
            invoke();
        }

        private void UpdateUnitFontSizeProperties()
        {
            String unit = Unit;
            if (string.IsNullOrEmpty(unit))
            {
                return;
            }
            UnitFontSize fontSize;
            if (!_fixUnitFontSizes.TryGetValue(unit, out fontSize))
            {
                // Units that are not in the fixed table are sized by their text length: one
                // character is large, two are standard, and longer ones are small. For example,
                // "kg" is standard.
                fontSize = unit.Length == 1
                               ? UnitFontSize.Large
                               : unit.Length == 2 ? UnitFontSize.Standard : UnitFontSize.Small;
            }

            // Exactly one of the three font flags is true after this runs. An empty unit leaves
            // the previous flags unchanged, which are large after construction.
            IsSmallUnitFontShown = fontSize == UnitFontSize.Small;
            IsStandardUnitFontShown = fontSize == UnitFontSize.Standard;
            IsLargeUnitFontShown = fontSize == UnitFontSize.Large;
        }

        private void SetWeightUnavailable()
        {
            IsWeightAvailable = false;
            // A hidden weight reports stable and untared, so the stability and tare indicators do
            // not show stale warnings.
            IsWeightStable = true;
            IsWeightTared = false;
            IsBelowMinWeigh = false;
            IsWeightCalculated = false;            
            NetWeight = String.Empty;
            GrossWeight = String.Empty;
            TareWeight = String.Empty;
            InfoWeight = String.Empty;
            // Clearing Unit and InfoUnit also clears both opacity masks, through their setters.
            Unit = String.Empty;
            InfoUnit = String.Empty;
            TareUnit = String.Empty;
        }

        public bool UseInfoWeightForNetWeight
        {
            get
            {
                return _useInfoWeightForNetWeight;
            }
            set
            {
                if (_useInfoWeightForNetWeight == value)
                {
                    return;
                }

                _useInfoWeightForNetWeight = value;
                // Toggling this option re-evaluates the display from the last stored sample,
                // without waiting for a new one.
                UpdateMainWeightProperties();
            }
        }

        private void UpdateMainWeightPropertiesForWeighingOrAdjusting()
        {
            // a valid weighing result exists. Update the display with the new weight data.
            IsWeighing = true;

            // Overload and underload are evaluated, and the capacity bar is set, before the early
            // return. The flags and the bar therefore stay up to date even when the weight itself
            // is hidden.
            IsWeightOverload = IsRoundedWeightOverload(_displayWeight.NetValue);
            IsWeightUnderload = IsRoundedWeightUnderload(_displayWeight.NetValue);
            SetCapacityIndicatorValue(_displayWeight);

            // If the weight is in overload/underload, set dependent properties accordingly                
            if (IsWeightOverload || IsWeightUnderload)
            {
                // In overload or underload every displayed value is cleared, but IsWeighing and
                // the overload or underload flags set above remain true.
                SetWeightUnavailable();
                return;
            }

            // a valid weight can be displayed. Update all information related to the weighing result
            IsWeightAvailable = true;
            IsWeightStable = _displayWeight.Properties.Stable;
            IsWeightTared = _displayWeight.TareValue.Status != TareStatus.TareNo;

            IsWeightCalculated = _displayWeight.TareValue.Status == TareStatus.Pretared;

            IsBelowMinWeigh = _displayWeight.NetValue.Status == WeightStatus.BelowMinWeight;

            // When UseInfoWeightForNetWeight is set, the main display shows the info value and the
            // info unit instead of the net value and its unit.
            NetWeight = UseInfoWeightForNetWeight ? ReplaceCharacters(_infoValueProvider.InfoValue) : ReplaceCharacters(_displayWeight.NetValue.Value);
            GrossWeight = ReplaceCharacters(_displayWeight.GrossValue.Value);
            TareWeight = ReplaceCharacters(_displayWeight.TareValue.Value);

            // Setting Unit also recalculates the unit font flags and the opacity mask when the
            // string changes, so it must be assigned on the UI thread like the other properties.
            Unit = UseInfoWeightForNetWeight ? _infoValueProvider.InfoUnit : WeightUnitStringMapper.GetStringValue(_displayWeight.Properties.Unit, _customUnit);
            TareUnit = WeightUnitStringMapper.GetStringValue(_displayWeight.TareValue.Unit, _customUnit);

            InfoWeight = ReplaceCharacters(_infoValueProvider.InfoValue);
            InfoUnit = _infoValueProvider.InfoUnit;
            IsInfoWeightSignedNegative = _infoValueProvider.IsInfoValueSignedNegative;

            // This is called last, after the values are set, and only on the valid-weight path,
            // where _displayWeight is known not to be null.
            SetWeightLengthThresholdProperties();
        }

        /// <summary>
        /// Inspects the current weight sample in order to update all information required to display the weight.
        /// </summary>
        private void UpdateMainWeightProperties()
        {
            // In the following cases, display the weight as "not available":
            // 1) The weighing controller is unavailable
            if (_displayWeight == null || _displayWeight.NetValue.Status == WeightStatus.WeighingControllerMalfunction || IsWeightNotAvailable)
            {
                IsWeighing = false;
                IsWeightOverload = false;
                IsWeightUnderload = false;
                SetWeightUnavailable();
                return;
            }

            // Coarsely classify the weighing state, based on the operating state provided together with the weight sample
            switch (_operatingState)
            {
                case OperatingState.Weighing:
                    UpdateMainWeightPropertiesForWeighingOrAdjusting();
                    break;

                case OperatingState.Preloading:
                    // In preloading, set empty weight but preserve overload/underload states for immediate re-evaluation.
                    SetWeightUnavailable();
                    IsWeightOverload = IsRoundedWeightOverload(_displayWeight.NetValue);
                    IsWeightUnderload = IsRoundedWeightUnderload(_displayWeight.NetValue);
                    IsWeighing = IsWeightOverload || IsWeightUnderload;
                    break;

                case OperatingState.Starting:
                case OperatingState.Sleeping:
                    SetWeightUnavailable();
                    IsWeightOverload = IsRoundedWeightOverload(_displayWeight.NetValue);
                    IsWeightUnderload = IsRoundedWeightUnderload(_displayWeight.NetValue);
                    IsWeighing = IsWeightOverload || IsWeightUnderload;
                    break;

                // Any other operating state hides the weight and clears all flags.
                default:
                    IsWeighing = false;
                    IsWeightOverload = false;
                    IsWeightUnderload = false;
                    SetWeightUnavailable();
                    break;
            }
        }

        /// <summary>
        /// Replaces decimal mark '.' with simillar sized characters, thousand separator ' ' with simillar sized character.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ReplaceCharacters(string value)
        {
            // A null or empty string is returned unchanged, so SetWeightUnavailable's empty values
            // pass through untouched.
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }
            // A '.' that is not followed by a digit, for example a trailing decimal mark, is
            // turned into a punctuation space so the digits keep their column positions. A real
            // decimal mark followed by a digit stays as '.'.
            if (!HasDecimalPlaces(value))
            {
                value = value.Replace('.', PunctuationSpace);
            }

            // Spaces used as thousand separators become figure spaces, which have digit width, so
            // the number does not shift as its value changes.
            value = value.Replace(' ', FigureSpace);

            return value;
        }

        /// <summary>
        /// Checks if value has decimal places.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool HasDecimalPlaces(string value)
        {
            // Only the last '.' is examined. "12.5" counts as having decimals, while "12." does
            // not.
            var separatorPosition = value.LastIndexOf('.');
            if ((separatorPosition >= 0) && (separatorPosition + 1 < value.Length) && Char.IsDigit(value[separatorPosition + 1]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set conditions for weight length thresholds
        /// </summary>
        private void SetWeightLengthThresholdProperties()
        {
            // This method reads _displayWeight directly. Callers must only reach it after a sample
            // has been taken and checked for null in UpdateMainWeightProperties.
            if (this._displayWeight == null)
            {
                throw new InvalidOperationException("Only call SetWeightLengthThresholdProperties when _displayWeight is set");
            }

            // First check if it is worth while to evaluate the length of the weight because the custom unit definition didn't change and the unit
            // is not custom.
            var weightUnit = this._displayWeight.Properties.Unit;
            // The decimal count is taken from the gross value string only, as the characters after
            // the first '.'; for "1234.56" the index is 4 and the length 7, so decimals = 7 - 4 -
            // 1 = 2. With no '.' the count is 0.
            var decimalSeparatorIndex = this._displayWeight.GrossValue.Value.IndexOf('.');
            var decimals = decimalSeparatorIndex < 0 ? 0 : this._displayWeight.GrossValue.Value.Length - decimalSeparatorIndex - 1;
            // The length check is skipped when decimals, unit and, for custom units, the custom
            // unit definition all match the last evaluation. The cache starts at -1 decimals and
            // WeightUnit.Invalid, so the first sample always passes through.
            if (decimals == _lastWeightLengthDecimals && weightUnit == _lastWeightLengthUnit &&
                (weightUnit != WeightUnit.Custom || Equals(this._customUnit, _lastWeightLengthCustomUnit)))
            {
                return; // Weight length hasn't changed
            }

            // The cache is stored before the range check, so an invalid balance range is not
            // re-evaluated until decimals, unit or custom unit change.
            _lastWeightLengthDecimals = decimals;
            _lastWeightLengthUnit = weightUnit;
            _lastWeightLengthCustomUnit = _customUnit;

            var balanceRange = this._loadcellSettings.TotalRange;
            if (!balanceRange.IsValid)
            {
                // Without a valid balance range the length cannot be estimated, so the smallest
                // layout, above the second threshold, is chosen.
                this.IsWeightLengthBelowThreshold = false;
                this.IsWeightLengthAboveFirstThreshold = false;
                this.IsWeightLengthAboveSecondThreshold = true;
                return; // No balance range was set
            }

            // For a scale-division custom unit the maximum is one step of the finest range, scaled
            // down by the balance decimal places. For example, with 2 decimal places the Decimal
            // constructor yields 1 with scale 2, which is 0.01, so a step of 5 gives 0.05. The
            // checked byte cast throws OverflowException if DecimalPlaces does not fit in a byte.
            var maximum = weightUnit == WeightUnit.Custom && this._customUnit != null && this._customUnit.Formula == CustomUnitFormula.ScaleDivision
                ? new Decimal(1, 0, 0, false, checked((byte)balanceRange.DecimalPlaces)) * (decimal)_loadcellSettings.FinestRange.Step
                : balanceRange.Range.Maximum;
            var maximumInUnit = this._loadcellSettings.DefinitionUnit.ConvertTo(weightUnit, maximum, _customUnit, true);
            // Only the integer digits of the maximum are counted: the value is truncated to long
            // and its sign dropped. For example, a maximum of 6200.5 in the display unit gives
            // "6200", so the length is 4.
            var lengthAtMaximum = NumberHelper.ToString(Math.Abs((long)maximumInUnit.Value)).Length;
            if (weightUnit == WeightUnit.Custom && this._customUnit != null && this._customUnit.Formula == CustomUnitFormula.ScaleDivision)
            {
                // NWR-5600: increase estimate number length to account for the possible increase in the maximum
                lengthAtMaximum = checked(lengthAtMaximum + 1);
            }
            // The estimated displayed length is the integer digits at maximum plus the current
            // decimals. For example, 4 + 2 = 6, which is at or below the default first threshold
            // of 8, so the standard size is used.
            var estimatedLength = checked(lengthAtMaximum + decimals);
            // The three length flags are mutually exclusive and exactly one is set. A length equal
            // to a threshold counts as below it: 8 is below the first threshold, and 9 is the
            // condensed size with the defaults 8 and 9.
            if (estimatedLength <= WeightLengthFirstThreshold)
            {
                this.IsWeightLengthBelowThreshold = true;
                this.IsWeightLengthAboveFirstThreshold = false;
                this.IsWeightLengthAboveSecondThreshold = false;
            }
            else if (estimatedLength > WeightLengthFirstThreshold && estimatedLength <= WeightLengthSecondThreshold)
            {
                this.IsWeightLengthBelowThreshold = false;
                this.IsWeightLengthAboveFirstThreshold = true;
                this.IsWeightLengthAboveSecondThreshold = false;
            }
            else
            {
                this.IsWeightLengthBelowThreshold = false;
                this.IsWeightLengthAboveFirstThreshold = false;
                this.IsWeightLengthAboveSecondThreshold = true;
            }
        }

        /// <summary>
        /// Calculate CapacityIndicatorFillPercent from displayWeight. Set zero if invalid.
        /// </summary>
        /// <param name="displayWeight">The weight to inspect.</param>
        private void SetCapacityIndicatorValue(FullWeightSample displayWeight)
        {
            float result = 0;

            if (displayWeight != null)
            {
                switch (displayWeight.NetValue.Status)
                {
                    // Underload states pin the bar at 0, and overload or hardware malfunction pin
                    // it at 100, without looking at the value.
                    case WeightStatus.Underload:
                    case WeightStatus.TypeUnder:
                        result = 0;
                        break;
                    case WeightStatus.Overload:
                    case WeightStatus.TypeOver:
                        result = 100;
                        break;
                    default:
                        var weightUnit = displayWeight.Properties.Unit;
                        // Net and gross strings are normalized to decimals. If either cannot be
                        // parsed, the bar stays at 0.
                        decimal? netWeighInSpecifiedUnit = WeightHelper.GetWeightValueNormalized(displayWeight.NetValue.Value);
                        decimal? grossWeightInSpecifiedUnit = WeightHelper.GetWeightValueNormalized(displayWeight.GrossValue.Value);
                        
                        if (netWeighInSpecifiedUnit.HasValue && grossWeightInSpecifiedUnit.HasValue)
                        {
                            // The gross value is converted to grams so it can be compared with the
                            // capacity, which is also converted to grams.
                            decimal grossWeightInDefinitionUnit = weightUnit.ConvertTo(WeightUnit.Gram, grossWeightInSpecifiedUnit, _customUnit, false).Value;
                            result = CalculateCapacityIndicatorFillPercent(grossWeightInDefinitionUnit);
                        }

                        // The bar stays at 0 if the sample's values could not be normalized.
                        break;
                }
            }

            this.CapacityIndicatorFillPercent = result;
        }

        private static bool IsRoundedWeightOverload(RoundedWeight weight)
        {
            return weight.Status == WeightStatus.Overload || weight.Status == WeightStatus.TypeOver;
        }

        private static bool IsRoundedWeightUnderload(RoundedWeight weight)
        {
            return weight.Status == WeightStatus.Underload || weight.Status == WeightStatus.TypeUnder;
        }

        ////////////////////////////////////////////////////////////////////////////////
        //  Event handlers  
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Invoked when a new weight sample is available.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void WeightStreamUpdate(object sender, EventArgs args)
        {
            if (_disposed || !this.IsActive)
            {
                return;
            }

            // Process weight updates through the UI thread
            if (!_guiWorker.CheckAccess())
            {
                // Stream events may arrive on any thread. They are re-posted to the GUI worker,
                // and the active and disposed checks run again when the posted task executes.
                _guiWorker.DoTask(() => this.WeightStreamUpdate(sender, args));
                return;
            }

            // A null sample leaves every displayed value as it was.
            WeightStreamSample sample = _weightStream.Sample;
            if (sample == null)
            {
                return;
            }

            // The stream state is published before the weight is processed. It is updated even
            // when the rest of the sample leads to the weight being shown as unavailable.
            this.IsWeightStreamNotRunning = (sample.StreamState != StreamState.Running);

            // Extract the new weight sample from the counter
            _displayWeight = sample.DisplayWeight;
            _operatingState = sample.OperatingState;
            _customUnit = sample.CustomUnit;

            // When UseDisplayWeightAsSource is set, the info provider is fed from the net part of
            // the display weight instead of the sample's info weight. In that case
            // sample.DisplayWeight is dereferenced here without a null check.
            if (_infoValueProvider.UseDisplayWeightAsSource)
            {
#pragma warning disable 612
                // The 612 warning is suppressed only around this one call.
                _infoValueProvider.Update(sample.DisplayWeight.ToNetWeight(), sample.CustomUnit);
#pragma warning restore 612
            }
            else
            {
                _infoValueProvider.Update(sample.InfoWeight, sample.CustomUnit);
            }

            this.UpdateMainWeightProperties();
        }

        /// <summary>
        /// Releases used resources.
        /// </summary>
        /// <param name="disposing">A flag indicating whether the method is called from Dispose() or the finalizer.</param>
        protected override void Dispose(Boolean disposing)
        {
            // Dispose runs Deactivate while _disposed is still false, because Deactivate throws
            // once the flag is set. The flag is therefore set last.
            if (disposing && !_disposed)
            {
                this.Deactivate();
                _weightStream = null;
                _loadcellSettings = null;
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        public void SetInfoValueProvider(IInfoValueProvider infoValueProvider)
        {
            ParameterHelper.ThrowIfNull(infoValueProvider, nameof(infoValueProvider));
            IInfoValueProvider oldInfoValueProvider = this._infoValueProvider;
            // Change notifications for the label and for changeability are raised only when a
            // different provider instance is set. Displayed info values refresh only with the next
            // stream sample.
            if (infoValueProvider != oldInfoValueProvider)
            {
                _infoValueProvider = infoValueProvider;
                OnPropertyChanged(nameof(IsInfoUnitChangeable));
                OnPropertyChanged(nameof(LabelInfoWeight));
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        //  Private methods and operators
        ////////////////////////////////////////////////////////////////////////////////

        private float CalculateCapacityIndicatorFillPercent(decimal grossWeight)
        {
            var totalRange = _loadcellSettings.TotalRange.Range;
            if (!totalRange.IsValid())
            {
                return 0f;
            }

            decimal? maxCapacity = _loadcellSettings.DefinitionUnit.ConvertTo(WeightUnit.Gram, totalRange.Maximum, null, false);
            if (!maxCapacity.HasValue)
            {
                return 0f;
            }
            if (grossWeight < 0)
            {
                return 0f;
            }
            // The fill is clamped to the range 0 to 100. For example, a gross weight of 1500 g on
            // a capacity of 6000 g gives 1500 * 100 / 6000 = 25.
            if (grossWeight > maxCapacity)
            {
                return 100f;
            }
            // The comparison above guarantees grossWeight does not exceed maxCapacity. A capacity
            // of 0 g with a gross weight of 0 would still divide by zero here.
            return (float)((grossWeight * 100) / maxCapacity);
        }

#pragma warning restore 1591

        ////////////////////////////////////////////////////////////////////////////////
        //  Private members
        ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// The GUI <see cref="IWorker"/>.
        /// </summary>
        private readonly IWorker _guiWorker;

        /// <summary>
        /// The worker dispatcher.
        /// </summary>
        private readonly WorkerDispatcher _workerDispatcher;

        /// <summary>
        /// A volatile flag indicating whether the <see cref="WeighingViewModelBase"/> is disposed.
        /// </summary>
        private volatile Boolean _disposed;

        /// <summary>
        /// Weight readouts that are passed as input from external producers, and are updated by
        /// the subclasses as required.
        /// </summary>
        private IGuiWeightStream _weightStream;
        private ILoadcellSettings _loadcellSettings;
        private IInfoValueProvider _infoValueProvider;

        /// <summary>
        /// The current net weight (WPF visible snapshot)
        /// </summary>
        private String _netWeight;

        /// <summary>
        /// The current gross weight (WPF visible snapshot)
        /// </summary>
        private String _grossWeight;

        /// <summary>
        /// The current tare weight (WPF visible snapshot)
        /// </summary>
        private String _tareWeight;

        /// <summary>
        /// The current info value (WPF visible snapshot)
        /// </summary>
        private String _infoWeight;

        /// <summary>
        /// The current weight unit (WPF visible snapshot)			
        /// </summary>
        private String _unit;

        /// <summary>
        /// The current info value unit (WPF visible snapshot)
        /// </summary>
        private string _infoUnit;

        /// <summary>
        /// The current tare unit (WPF visible snapshot)
        /// </summary>
        private String _tareUnit;

        /// <summary>
        /// Whether or not the weight stream is running (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightStreamNotRunning;

        /// <summary>
        /// Whether a weighing process is in progress (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeighing;

        /// <summary>
        /// Whether or not a weight is available for display (WPF visible property)
        /// </summary>
        private Boolean _isWeightAvailable;

        /// <summary>
        /// Whether or not the displayed weight is stable (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightStable;

        /// <summary>
        /// Whether or not the displayed weight has carried out a non-zero Tare (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightTared;

        /// <summary>
        /// Whether or not the displayed weight was tared using a Preset Tare (true) or Automatic Tare (false) (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightCalculated;

        /// <summary>
        /// Whether or not the displayed weight is below the current minimum weigh value (WPF visible snapshot)
        /// </summary>
        private Boolean _isBelowMinWeigh;

        /// <summary>
        /// Whether or not the displayed weight is in overload (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightOverload;

        /// <summary>
        /// Whether or not the displayed weight is in underload (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightUnderload;

        /// <summary>
        /// Whether or not the length of the displayed weight is below the first threshold that 
        /// triggers a fit on width layout. (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightLengthBelowThreshold;

        /// <summary>
        /// Whether or not the length of the displayed weight is above the first threshold, but below the second one, 
        /// that triggers a fit on width layout. (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightLengthAboveFirstThreshold;

        /// <summary>
        /// Whether or not the length of the displayed weight is above the second threshold that 
        /// triggers a fit on width layout. (WPF visible snapshot)
        /// </summary>
        private Boolean _isWeightLengthAboveSecondThreshold;

        /// <summary>
        /// Whether or not a display message should be shown (WPF visible property)
        /// </summary>
        private Boolean _isDisplayMessageShown;

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The current weighing related state.
        /// </summary>
        private FullWeightSample _displayWeight;
        private OperatingState _operatingState;

        /// <summary>
        /// Opacity mask for weight indication
        /// </summary>
        private String _notApprovedDigitsOpacityMask;

        /// <summary>
        /// Opacity mask for info indication
        /// </summary>
        private String _notApprovedDigitsInfoWeightOpacityMask;

        /// <summary>
        /// Whether or not the additional weight is negative.
        /// </summary>
        private Boolean _isInfoWeightSignedNegative;

        /// <summary>
        /// stores the normalized indicator value
        /// </summary>
        private float _capacityIndicatorFillPercent;

        private int _lastWeightLengthDecimals;
        private WeightUnit _lastWeightLengthUnit;
        private CustomUnitDefinition _lastWeightLengthCustomUnit;
        private CustomUnitDefinition _customUnit;

        /// <summary>
        /// fixed units, which are not configureable
        /// </summary>
        private Dictionary<String, UnitFontSize> _fixUnitFontSizes;

        /// <summary>
        /// Indicates if a small unit font should be shown
        /// </summary>
        private Boolean _isSmallUnitFontShown;

        /// <summary>
        /// Indicates if a standard unit font should be shown
        /// </summary>
        private Boolean _isStandardUnitFontShown;

        /// <summary>
        /// Indicates if a large unit font should be shown
        /// </summary>
        private Boolean _isLargeUnitFontShown;
                
        private bool _useInfoWeightForNetWeight;
    }
}
