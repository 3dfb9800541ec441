/*
 * Drives a leveling screen from an inclinometer: it shows the level status as flags and the tilt
 * as a bubble position inside a circle. OnEnterContext resolves the inclinometer, subscribes to
 * its changes and forces fast mode, and OnLeaveContext restores the saved mode, unsubscribes and
 * drops the device. Tilt changes are marshalled to the UI dispatcher and mapped piecewise onto
 * radius bands chosen by the level status. The stored position is unrotated; the public getters
 * rotate it by the ProductionBubbleRotation setting, which the rotate command steps through 0 to
 * 3.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using BusinessLogic.Settings;
    using Base.Ioc;
    using Devices.Inclinometer;
    using Navigation;
    using Spectra.BaseFramework;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Input;
    using Spectra.XamlBridge.Framework.Mvvm;
    using Spectra.XamlBridge.Framework.View;

    public class ProductionLevelingAidViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Bubble coordinates that change by no more than this are not stored and raise no
        /// notification.
        /// </summary>
        private const float PositionTolerance = 0.01f;

        private const double RadiusOuterCircle = 60.0; // 120 mm

        private const double RadiusBubble = 32.5; // 65 mm

        private const double RadiusInnerCircle = 38.0; // 76 mm

        /// <summary>
        /// One descriptor shared by all instances; the static constructor fills its property map
        /// and every instance passes it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<ProductionLevelingAidViewModel> TypeDescriptor;

        private readonly Dispatcher _dispatcher;

        private volatile bool _disposed;

        /// <summary>
        /// Holds the device's fast-mode setting from before entry, so OnLeaveContext can put it
        /// back.
        /// </summary>
        private bool _initialInclinometerIsFastMode;

        /// <summary>
        /// The unrotated X and Y positions computed from the tilt; GetRotatedX and GetRotatedY
        /// derive the public values from both fields.
        /// </summary>
        private float _bubblePositionX;

        private float _bubblePositionY;

        private IInclinometer _inclinometer;

        /// <summary>
        /// Registers each bound property name with a getter on the shared descriptor, one mapping
        /// per public property or command listed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ProductionLevelingAidViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ProductionLevelingAidViewModel>();
            TypeDescriptor.MapProperty("IsPerfectlyInLevel", (vm) => vm.IsPerfectlyInLevel);
            TypeDescriptor.MapProperty("IsInLevel", (vm) => vm.IsInLevel);
            TypeDescriptor.MapProperty("IsInLegalLimits", (vm) => vm.IsInLegalLimits);
            TypeDescriptor.MapProperty("IsOutOfLevel", (vm) => vm.IsOutOfLevel);
            TypeDescriptor.MapProperty("IsUnknown", (vm) => vm.IsUnknown);
            TypeDescriptor.MapProperty("IsInLevelOrPerfectlyInLevel", (vm) => vm.IsInLevelOrPerfectlyInLevel);
            TypeDescriptor.MapProperty("BubblePositionX", (vm) => vm.BubblePositionX);
            TypeDescriptor.MapProperty("BubblePositionY", (vm) => vm.BubblePositionY);
            TypeDescriptor.MapProperty("BalanceOrientationImagePath", (vm) => vm.BalanceOrientationImagePath);
            TypeDescriptor.MapProperty("AcceptCommand", (vm) => vm.AcceptCommand);
            TypeDescriptor.MapProperty("RotateCommand", (vm) => vm.RotateCommand);
        }

        public ProductionLevelingAidViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Captured at construction so inclinometer callbacks from other threads can be re-run
            // on the UI thread.
            _dispatcher = Application.Current.Dispatcher;
            AcceptCommand = new RelayCommand(HandleAcceptCommand);
            RotateCommand = new RelayCommand(HandleRotateCommand);
        }

        public bool IsPerfectlyInLevel
        {
            // These status getters dereference _inclinometer without a null check, so they throw
            // if read before OnEnterContext or after ReleaseResources.
            get { return _inclinometer.LevelStatus == LevelStatus.PerfectlyInLevel; }
        }

        public bool IsInLevel
        {
            get { return _inclinometer.LevelStatus == LevelStatus.InLevel; }
        }

        public bool IsInLegalLimits
        {
            get { return _inclinometer.LevelStatus == LevelStatus.InLegalLimits; }
        }

        public bool IsOutOfLevel
        {
            get { return _inclinometer.LevelStatus == LevelStatus.OutOfLevel; }
        }

        public bool IsUnknown
        {
            get { return _inclinometer.LevelStatus == LevelStatus.Unknown; }
        }

        public bool IsInLevelOrPerfectlyInLevel
        {
            // Raised together with the other status flags in UpdateLevelStatus, so it stays in
            // step with them.
            get { return IsInLevel || IsPerfectlyInLevel; }
        }

        /// <summary>
        /// Gets and sets the rotated bubble position (in millimeters) for coordinate X.
        /// </summary>
        public float BubblePositionX
        {
            get { return GetRotatedX(); }
            private set
            {
                // Both notifications are raised because each rotated getter may read either field;
                // at rotation 1, BubblePositionY returns the stored X.
                if (Math.Abs(_bubblePositionX - value) > PositionTolerance)
                {
                    _bubblePositionX = value;
                    OnPropertyChanged("BubblePositionX");
                    OnPropertyChanged("BubblePositionY");
                }
            }
        }

        /// <summary>
        /// Gets and sets the rotated bubble position (in millimeters) for coordinate Y.
        /// </summary>
        public float BubblePositionY
        {
            get { return GetRotatedY(); }
            private set
            {
                if (Math.Abs(_bubblePositionY - value) > PositionTolerance)
                {
                    _bubblePositionY = value;
                    OnPropertyChanged("BubblePositionY");
                    OnPropertyChanged("BubblePositionX");
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "For binding a property is more comfortable than a method.")]
        public string BalanceOrientationImagePath
        {
            get
            {
                // Remainders 1, 2 and 3 pick their images; 0, and the negative remainders C# gives
                // for negative values, fall to the default. Example: 5 % 4 is 1.
                switch (SystemSettings.General.ProductionBubbleRotation % 4)
                {
                    case 1:
                        return "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/illustration_leveling_bridge_R_production_only.png";
                    case 2:
                        return "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/illustration_leveling_bridge_B_production_only.png";
                    case 3:
                        return "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/illustration_leveling_bridge_L_production_only.png";
                    default:
                        return "/PRIRONOR.DaVinci.Gui.Blend;component/Visuals/illustration_leveling_bridge_F_production_only.png";
                }
            }
        }

        public ICommand AcceptCommand { get; private set; }

        public ICommand RotateCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The device is resolved on each entry and subscribed before fast mode is set, so
            // changes caused by that switch already reach the handler.
            _inclinometer = ServiceLocator.Default.GetInstance<IInclinometer>();
            ((INotifyPropertyChanged)_inclinometer).PropertyChanged += OnInclinometerPropertyChanged;

            // Enable fast mode for better performance
            _initialInclinometerIsFastMode = _inclinometer.InFastMode;
            // Fast mode stays on for the whole stay in this context and is undone in
            // OnLeaveContext.
            _inclinometer.InFastMode = true;

            // Status flags and bubble position are refreshed from the current readings before the
            // view is shown.
            UpdateAll();

            ShowView(ViewKeys.LevelingAid, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Revert original fast mode setting
            _inclinometer.InFastMode = _initialInclinometerIsFastMode;

            // The fast-mode restore runs above this line because ReleaseResources, called last,
            // sets _inclinometer to null.
            HideView(ViewKeys.LevelingAid, navigationTicket);

            ((INotifyPropertyChanged)_inclinometer).PropertyChanged -= OnInclinometerPropertyChanged;
            // Drops the device reference; any later handler call then stops at its null check.
            ReleaseResources();
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs once on the disposing path; base.Dispose is called regardless.
            if ((disposing) && (!_disposed))
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // After this, every status getter and UpdateBubblePosition would throw until
            // OnEnterContext resolves the device again.
            _inclinometer = null;
        }

        private void HandleAcceptCommand()
        {
            // Accepting only leaves the context; the fast-mode restore and cleanup happen in
            // OnLeaveContext.
            LeaveContext(new NavigationTicket());
        }

        /// <summary>
        /// Changes the rotation index (0, 1, 2, 3).
        /// </summary>
        private void HandleRotateCommand()
        {
            // Advances the saved setting cyclically: 0 becomes 1, and 3 becomes 4 % 4 = 0. The
            // checked block makes an overflowing index throw OverflowException instead of wrapping
            // negative.
            var rotationIndex = SystemSettings.General.ProductionBubbleRotation;
            var newRotationIndex = checked(rotationIndex + 1) % 4;

            SystemSettings.General.ProductionBubbleRotation = newRotationIndex;

            // Rotation may change visuals, so raise events for bubble position updates and balance orientation image update.
            OnPropertyChanged("BubblePositionX");
            OnPropertyChanged("BubblePositionY");
            OnPropertyChanged("BalanceOrientationImagePath");
        }

        /// <summary>
        /// Called by the inclinometer, possibly from another thread; the handler runs its real work
        /// only on the UI dispatcher.
        /// </summary>
        private void OnInclinometerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                // Invoke blocks the calling thread until the re-entered handler has run on the UI
                // thread.
                _dispatcher.Invoke(() => OnInclinometerPropertyChanged(sender, e));
                return;
            }

            // A call marshalled through the dispatcher can run after OnLeaveContext has cleared
            // the device, so it is dropped here.
            if (_inclinometer == null)
            {
                return; // strange race conditions
            }

            switch (e.PropertyName)
            {
                // A status change refreshes both the flags and the bubble, since the status also
                // selects the radius band.
                case "LevelStatus":
                    UpdateAll();
                    break;
                // A tilt change on either axis recomputes only the bubble position.
                case "TiltX":
                case "TiltY":
                    UpdateBubblePosition();
                    break;
            }
        }

        /// <summary>
        /// Flags come first, then the bubble; the bubble step reads the same LevelStatus the flags
        /// report.
        /// </summary>
        private void UpdateAll()
        {
            UpdateLevelStatus();
            UpdateBubblePosition();
        }

        /// <summary>
        /// Notifies every status flag because one status change can flip several of them; the
        /// getters read the device on demand.
        /// </summary>
        private void UpdateLevelStatus()
        {
            OnPropertyChanged("IsPerfectlyInLevel");
            OnPropertyChanged("IsInLevel");
            OnPropertyChanged("IsInLegalLimits");
            OnPropertyChanged("IsOutOfLevel");
            OnPropertyChanged("IsUnknown");
            OnPropertyChanged("IsInLevelOrPerfectlyInLevel");
            OnPropertyChanged("IsAcceptEnabled");
            OnPropertyChanged("MessageText");
        }

        private void UpdateBubblePosition()
        {
            var levelStatus = _inclinometer.LevelStatus;

            // With an unknown status the previous position is kept unchanged.
            if (levelStatus == LevelStatus.Unknown)
            {
                return;
            }

            var tiltX = _inclinometer.TiltX;
            // Y is negated before the angle is taken, so a positive TiltY gives a negative bubble
            // y.
            var tiltY = -_inclinometer.TiltY;

            // The direction comes from the tilt vector, and only the length is remapped below;
            // with zero tilt, Atan2 returns 0 and the length decides the position.
            var angleTilt = Math.Atan2(tiltY, tiltX);

            double lengthTilt;

            // Out of level pins the bubble to the outer radius, whatever the tilt size.
            if (levelStatus == LevelStatus.OutOfLevel)
            {
                lengthTilt = RadiusOuterCircle;
            }
            else
            {
                double lowerBoundCircle;
                double upperBoundCircle;
                double lowerBoundTilt;
                double upperBoundTilt;

                // Each status maps its tilt interval onto one radius band: 0 to 5.5, 5.5 to 27.5,
                // and 27.5 to the outer radius, which also covers InLegalLimits.
                switch (levelStatus)
                {
                    case LevelStatus.PerfectlyInLevel:
                        lowerBoundCircle = 0.0;
                        upperBoundCircle = 5.5;
                        lowerBoundTilt = 0.0;
                        upperBoundTilt = _inclinometer.TiltThresholdPerfectlyInLevel;
                        break;
                    case LevelStatus.InLevel:
                        lowerBoundCircle = 5.5;
                        upperBoundCircle = 27.5;
                        lowerBoundTilt = _inclinometer.TiltThresholdPerfectlyInLevel;
                        upperBoundTilt = _inclinometer.TiltThresholdInLevel;
                        break;
                    default:
                        lowerBoundCircle = 27.5;
                        upperBoundCircle = RadiusOuterCircle;
                        lowerBoundTilt = _inclinometer.TiltThresholdInLevel;
                        upperBoundTilt = _inclinometer.TiltThresholdInLegalLimits;
                        break;
                }

                // Linear map of the tilt magnitude within its band. Example: with thresholds of
                // 0.1 and 0.5 in InLevel, a magnitude of 0.3 gives 5.5 + 22 × 0.2 / 0.4 = 16.5. A
                // zero-width range would divide by zero.
                var twoPowTiltX = tiltX*tiltX;
                var twoPowTiltY = tiltY*tiltY;
                var sqrtTilt = Math.Sqrt(twoPowTiltX + twoPowTiltY);
                var subTilt = sqrtTilt - lowerBoundTilt;
                var range = upperBoundTilt - lowerBoundTilt;
                var mul = (upperBoundCircle - lowerBoundCircle)*subTilt;
                var div = mul/range;
                lengthTilt = lowerBoundCircle + div;
            }

            // Polar to Cartesian, so the stored point keeps the tilt direction at the mapped
            // radius.
            var x = Math.Cos(angleTilt)*lengthTilt;
            var y = Math.Sin(angleTilt)*lengthTilt;

            // Each setter applies the tolerance check on its own, so only the coordinate that
            // moved far enough is stored.
            BubblePositionX = (float)x;
            BubblePositionY = (float)y;
        }

        /// <summary>
        /// Rotates the stored point by quarter turns. At index 1, stored (10, 0) reads back as X =
        /// 0 and Y = 10.
        /// </summary>
        private float GetRotatedX()
        {
            var rotationIndex = SystemSettings.General.ProductionBubbleRotation;

            switch (rotationIndex)
            {
                case 0:
                    return _bubblePositionX;
                case 1:
                    return (-1) * _bubblePositionY;
                case 2:
                    return (-1) * _bubblePositionX;
                case 3:
                    return _bubblePositionY;
                default:
                    // Any setting outside 0 to 3 throws on every read of either bubble coordinate.
                    throw new InvalidOperationException(StringHelper.Format("Unknown rotation index {0} for coordinate X.", rotationIndex));
            }
        }

        /// <summary>
        /// Partner of GetRotatedX; both must use the same index mapping, or the rotated point is
        /// distorted.
        /// </summary>
        private float GetRotatedY()
        {
            var rotationIndex = SystemSettings.General.ProductionBubbleRotation;

            switch (rotationIndex)
            {
                case 0:
                    return _bubblePositionY;
                case 1:
                    return _bubblePositionX;
                case 2:
                    return (-1) * _bubblePositionY;
                case 3:
                    return (-1) * _bubblePositionX;
                default:
                    throw new InvalidOperationException(StringHelper.Format("Unknown rotation index {0} for coordinate Y.", rotationIndex));
            }
        }
    }
}
