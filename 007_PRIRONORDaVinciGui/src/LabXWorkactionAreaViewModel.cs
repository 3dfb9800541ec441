/*
 * Keeps an observable list of styled button view models that an arranger builds from raw button
 * data, and shows the area only while that list has items. The static constructor registers the
 * Buttons and IsVisible getters by name. Each Update overload hands the current list and the new
 * data to the arranger, then recomputes IsVisible from the result. Dispose tears down the list and
 * the arranger once.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class LabXWorkactionAreaViewModel : NotifyPropertyChangedBase<LabXWorkactionAreaViewModel>
    {
        /// <summary>
        /// Filled once in the static constructor, mapping each property name to a getter lambda.
        /// </summary>
        private static readonly ITypeDescriptor<LabXWorkactionAreaViewModel> TypeDescriptor;
        private readonly ObservableCollection<LabXStyledButtonViewModel> _buttons;
        private readonly LabXWorkactionButtonArranger _arranger;
        private bool _isVisible;
        private bool _disposed;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LabXWorkactionAreaViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXWorkactionAreaViewModel>();

            TypeDescriptor.MapProperty("Buttons", model => model.Buttons);
            TypeDescriptor.MapProperty("IsVisible", model => model.IsVisible);
        }

        public LabXWorkactionAreaViewModel(IScreenInfoService screenInfoService, ScreenKind screenKind, LabXElementInputHandler handler)
        {
            _buttons = new ObservableCollection<LabXStyledButtonViewModel>();
            // Inside this class the list is filled only through the arranger. The class itself
            // only reads the list, except when it clears it in Dispose.
            _arranger = new LabXWorkactionButtonArranger(screenInfoService, screenKind, handler);
        }

        public void Update(LabXStyledButton[] buttons)
        {
            _arranger.Update(_buttons, buttons);
            // This must run after the arranger call because it reads the list the arranger just
            // rebuilt. For example, if the arranger leaves zero buttons, IsVisible becomes false.
            IsVisible = _buttons.Any();
        }

        public void Update(LabXStyledButton[] buttons, ScreenKind screenKind)
        {
            // Passes a screen kind per call, which may differ from the one given to the
            // constructor.
            _arranger.Update(_buttons, buttons, screenKind);
            IsVisible = _buttons.Any();
        }

        public ObservableCollection<LabXStyledButtonViewModel> Buttons
        {
            get
            {
                return _buttons;
            }
        }

        public IEnumerable<LabXStyledButtonViewModel> MoreButtons
        {
            get
            {
                return _arranger.MoreButtons;
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            private set
            {
                // The change event is raised only on a real change. Repeated updates that keep the
                // list non-empty raise nothing.
                if (value != _isVisible)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes any later Dispose(true) skip the teardown. base.Dispose
            // still runs on every call.
            if (disposing && !_disposed)
            {
                _buttons.Clear(true);
                _buttons.Dispose();
                _arranger.Dispose();
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
