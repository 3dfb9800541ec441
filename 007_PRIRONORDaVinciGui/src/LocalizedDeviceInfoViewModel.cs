/*
 * Wraps a localized device info as a bindable view model. Label and version are copied once in the
 * constructor, while HardwareId stays unset until a caller assigns it.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class LocalizedDeviceInfoViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<LocalizedDeviceInfoViewModel> TypeDescriptor;

        static LocalizedDeviceInfoViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LocalizedDeviceInfoViewModel>();
            // The auto-properties raise no change notifications, so bound views see later
            // assignments only if they re-read; the mapping only makes them readable by name.
            TypeDescriptor.MapProperty("Label", vm => vm.Label);
            TypeDescriptor.MapProperty("Version", vm => vm.Version);
            TypeDescriptor.MapProperty("HardwareId", vm => vm.HardwareId);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "device parameter cannot be null")]
        public LocalizedDeviceInfoViewModel(LocalizedDeviceInfo device)
            : base(TypeDescriptor)
        {
            Label = device.Label;
            Version = device.Version;
        }

        public string Label { get; set; }

        public string Version { get; set; }

        public string HardwareId { get; set; }
    }
}
