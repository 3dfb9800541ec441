/*
 * Extends the LabX button view model with one flag, IsShortcutImmediateStart, that is set from
 * each update request. The button is created in ButtonGroup.None.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    public class LabXShortcutButtonViewModel : LabXButtonViewModel
    {
        private static readonly ITypeDescriptor<LabXShortcutButtonViewModel> TypeDescriptor;

        private bool _isShortcutImmediateStart;

        static LabXShortcutButtonViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXShortcutButtonViewModel>();

            RegisterButtonPropertyMapping(TypeDescriptor);

            // The flag is mapped alongside the base button mappings so that it is exposed through
            // the type descriptor.
            TypeDescriptor.MapProperty("IsShortcutImmediateStart", model => model.IsShortcutImmediateStart);
        }

        public LabXShortcutButtonViewModel(int index)
            : base(TypeDescriptor, index, ButtonGroup.None)
        {
        }

        public bool IsShortcutImmediateStart
        {
            get
            {
                return _isShortcutImmediateStart;
            }

            set
            {
                if (_isShortcutImmediateStart != value)
                {
                    _isShortcutImmediateStart = value;
                    OnPropertyChanged("IsShortcutImmediateStart");
                }
            }
        }

        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            base.InternalUpdate(request, width);

            // The request is read with as, so any request that is not a LabXShortcutButton gives
            // null, and the flag then depends on how WhenNotNull treats null. Otherwise the flag
            // is true only when Shortcut is Immediate.
            LabXShortcutButton shortcutButton = request as LabXShortcutButton;
            IsShortcutImmediateStart = shortcutButton.WhenNotNull(x => x.Shortcut == ShortcutType.Immediate);
        }
    }
}
