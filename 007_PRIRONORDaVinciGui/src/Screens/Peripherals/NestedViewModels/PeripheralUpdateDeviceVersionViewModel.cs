/*
 * Drives the text and visibility flags of a panel that shows a peripheral's name and software
 * version before and after a software update. UpdateForStartScreen fills it from an
 * UpdateableDeviceInfo for the opening screen, and UpdateFinishScreen refills it with the outcome.
 * Both methods route the name and version through helpers that fall back to a translated unknown
 * text. Every property has a private setter, so these two methods are how callers change the
 * state. Each setter skips equal values, so repeating a call with the same state raises no
 * notifications.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Peripherals.NestedViewModels
{
    public class PeripheralUpdateDeviceVersionViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<PeripheralUpdateDeviceVersionViewModel> TypeDescriptor = GetTypeDescriptor<PeripheralUpdateDeviceVersionViewModel>();

        private string _title;
        private string _softwareVersionTitle;
        private string _deviceName;
        private string _deviceSoftwareVersion;
        private bool _isSuccessfullyCompletedVisible;
        private bool _isUserInstructionVisible;
        /// <summary>
        /// Translated once in the constructor and reused by both the start screen and the
        /// failed-finish branch.
        /// </summary>
        private readonly string _incompatibleVersionTitle;
        private bool _isIncompatibilityTitleVisible;
        private bool _isUpdateFailureVisible;
        private string _userInstruction;

        static PeripheralUpdateDeviceVersionViewModel()
        {
            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("SoftwareVersionTitle", vm => vm.SoftwareVersionTitle);
            TypeDescriptor.MapProperty("DeviceName", vm => vm.DeviceName);
            TypeDescriptor.MapProperty("DeviceSoftwareVersion", vm => vm.DeviceSoftwareVersion);
            TypeDescriptor.MapProperty("UserInstruction", vm => vm.UserInstruction);
            TypeDescriptor.MapProperty("IsSuccessfullyCompletedVisible", vm => vm.IsSuccessfullyCompletedVisible);
            TypeDescriptor.MapProperty("IsUpdateFailureVisible", vm => vm.IsUpdateFailureVisible);
            TypeDescriptor.MapProperty("IsUserInstructionVisible", vm => vm.IsUserInstructionVisible);
            TypeDescriptor.MapProperty("IsIncompatibilityTitleVisible", vm => vm.IsIncompatibilityTitleVisible);
        }

        public PeripheralUpdateDeviceVersionViewModel()
            : base(TypeDescriptor)
        {
            _incompatibleVersionTitle = LocalizationHelper.Translate("{PeripheralUpdateSoftwareIncompatibleVersionTitle}");
        }

        public string Title
        {
            get { return _title; }

            private set
            {
                // String == compares contents, so assigning the same text again returns early
                // without a change notification.
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string SoftwareVersionTitle
        {
            get { return _softwareVersionTitle; }

            private set
            {
                if (_softwareVersionTitle == value)
                {
                    return;
                }

                _softwareVersionTitle = value;
                OnPropertyChanged("SoftwareVersionTitle");
            }
        }

        public string DeviceName
        {
            get { return _deviceName; }

            private set
            {
                if (_deviceName == value)
                {
                    return;
                }

                _deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        public string DeviceSoftwareVersion
        {
            get { return _deviceSoftwareVersion; }

            private set
            {
                if (_deviceSoftwareVersion == value)
                {
                    return;
                }

                _deviceSoftwareVersion = value;
                OnPropertyChanged("DeviceSoftwareVersion");
            }
        }

        public string UserInstruction
        {
            get { return _userInstruction; }

            private set
            {
                if (_userInstruction == value)
                {
                    return;
                }

                _userInstruction = value;
                OnPropertyChanged("UserInstruction");
            }
        }

        public bool IsSuccessfullyCompletedVisible
        {
            get { return _isSuccessfullyCompletedVisible; }

            private set
            {
                if (_isSuccessfullyCompletedVisible == value)
                {
                    return;
                }

                _isSuccessfullyCompletedVisible = value;
                OnPropertyChanged("IsSuccessfullyCompletedVisible");
            }
        }

        public bool IsUpdateFailureVisible
        {
            get { return _isUpdateFailureVisible; }

            private set
            {
                if (_isUpdateFailureVisible == value)
                {
                    return;
                }

                _isUpdateFailureVisible = value;
                OnPropertyChanged("IsUpdateFailureVisible");
            }
        }

        public bool IsIncompatibilityTitleVisible
        {
            get { return _isIncompatibilityTitleVisible; }

            private set
            {
                if (_isIncompatibilityTitleVisible == value)
                {
                    return;
                }

                _isIncompatibilityTitleVisible = value;
                OnPropertyChanged("IsIncompatibilityTitleVisible");
            }
        }

        public bool IsUserInstructionVisible
        {
            get { return _isUserInstructionVisible; }

            private set
            {
                if (_isUserInstructionVisible == value)
                {
                    return;
                }

                _isUserInstructionVisible = value;
                OnPropertyChanged("IsUserInstructionVisible");
            }
        }

        /// <summary>
        /// Prepares the opening screen: the incompatibility title and the user instruction are
        /// shown, and the success and failure markers are hidden. A null deviceInfo is accepted;
        /// the null-conditional reads pass null on, and the helpers turn that into the unknown
        /// text.
        /// </summary>
        public void UpdateForStartScreen(UpdateableDeviceInfo deviceInfo)
        {
            IsIncompatibilityTitleVisible = true;
            IsUserInstructionVisible = true;

            IsSuccessfullyCompletedVisible = false;
            IsUpdateFailureVisible = false;

            UpdateDeviceVersion(deviceInfo?.DeviceVersion);
            UpdateDeviceName(deviceInfo?.DeviceTypeName);

            SoftwareVersionTitle = _incompatibleVersionTitle;
            Title = LocalizationHelper.Translate("{PeripheralUpdateSoftwareIncompatibleTitle}");

            // A null deviceInfo, or a device whose update is optional, picks the plain navigation
            // text. Only a non-null device with a mandatory update picks the mandatory variant.
            UserInstruction = LocalizationHelper.Translate(deviceInfo == null || deviceInfo.IsSoftwareUpdateOptional  ? "{PeripheralUpdateWizardNavigationInfo}" : "{PeripheralUpdateWizardNavigationInfoForMandatoryUpdate}");
        }

        /// <summary>
        /// Shows the outcome of the update. Exactly one of the success and failure markers becomes
        /// visible, and the incompatibility title is hidden in both cases.
        /// </summary>
        public void UpdateFinishScreen(string deviceTypeName, string deviceVersion, bool isSuccessfullyFinished)
        {
            IsIncompatibilityTitleVisible = false;

            IsSuccessfullyCompletedVisible = isSuccessfullyFinished;
            IsUpdateFailureVisible = !isSuccessfullyFinished;

            UpdateDeviceVersion(deviceVersion);
            UpdateDeviceName(deviceTypeName);
          
            // On success the instruction is hidden, but UserInstruction keeps whatever text it
            // last held. On failure the instruction is shown with the failure text.
            if (isSuccessfullyFinished)
            {
                IsUserInstructionVisible = false;
                
                SoftwareVersionTitle = LocalizationHelper.Translate("{PeripheralUpdateSoftwareCompatibleVersionTitle}");
                Title = LocalizationHelper.Translate("{PeripheralUpdateSoftwareCompatibleTitle}");
            }
            else
            {
                IsUserInstructionVisible = true;
                
                SoftwareVersionTitle = _incompatibleVersionTitle;
                Title = LocalizationHelper.Translate("{PeripheralUpdateFailedTitle}");
                UserInstruction = LocalizationHelper.Translate("{PeripheralUpdateFailedUserInstruction}");
            }
        }

        /// <summary>
        /// A null or empty version is replaced by the translated unknown text rather than being
        /// shown blank.
        /// </summary>
        private void UpdateDeviceVersion(string deviceVersion)
        {
            if (!string.IsNullOrEmpty(deviceVersion))
            {
                DeviceSoftwareVersion = deviceVersion;
            }
            else
            {
                DeviceSoftwareVersion = LocalizationHelper.Translate("{PeripheralUpdateUnknown}");
            }
        }

        /// <summary>
        /// The type name is turned into a per-type localization key. For example, "Abc" becomes
        /// "{PeripheralUpdateDeviceNameAbc}", which is then translated. A null or empty name uses
        /// the unknown text instead.
        /// </summary>
        private void UpdateDeviceName(string deviceTypeName)
        {
            if (string.IsNullOrEmpty(deviceTypeName))
            {
                DeviceName = LocalizationHelper.Translate("{PeripheralUpdateUnknown}");
            }
            else
            {
                string localizationKeyForDeviceName = "{" + "PeripheralUpdateDeviceName" + deviceTypeName + "}";
                DeviceName = LocalizationHelper.Translate(localizationKeyForDeviceName);
            }
        }
    }
}
