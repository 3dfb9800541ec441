/*
 * Holds the display state of one wizard stage for binding: its title, whether it is current, and
 * whether it is current or already done. Making a stage current also marks it current-or-done, and
 * clearing IsCurrent keeps that flag, so a passed stage stays done until SelectAsPending resets
 * both.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class WizardStageViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared descriptor for the type; the static constructor registers its mappings once.
        /// </summary>
        private static readonly ITypeDescriptor<WizardStageViewModel> TypeDescriptor = GetTypeDescriptor<WizardStageViewModel>();
        private bool _isCurrent;
        private bool _isCurrentOrDone;

        static WizardStageViewModel()
        {
            TypeDescriptor.MapProperty("Title", (MapPropertyFunc<WizardStageViewModel, string>)(vm => vm.Title));
            TypeDescriptor.MapProperty("IsCurrentOrDone", (MapPropertyFunc<WizardStageViewModel, bool>)(vm => vm.IsCurrentOrDone));
            // IsCurrent is the only mapping with a setter, so the bound view can write it back.
            TypeDescriptor.MapProperty("IsCurrent", (MapPropertyFunc<WizardStageViewModel, bool>)(vm => vm.IsCurrent), (MapPropertyAction<WizardStageViewModel, bool>)((vm, value) => vm.IsCurrent = value));
        }

        public WizardStageViewModel(string title) : base(TypeDescriptor)
        {
            this.Title = title;
        }

        public string Title { get; private set; }

        public bool IsCurrent
        {
            get
            {
                return this._isCurrent;
            }
            set
            {
                // Unchanged values return early and raise no notification.
                if (this._isCurrent == value)
                    return;
                this._isCurrent = value;
                this.OnPropertyChanged("IsCurrent");
                // Setting false leaves IsCurrentOrDone as is; only true forces it on.
                if (!this._isCurrent)
                    return;
                this.IsCurrentOrDone = true;
            }
        }

        public bool IsCurrentOrDone
        {
            get
            {
                return this._isCurrentOrDone;
            }
            private set
            {
                if (this._isCurrentOrDone == value)
                    return;
                this._isCurrentOrDone = value;
                this.OnPropertyChanged("IsCurrentOrDone");
            }
        }

        /// <summary>
        /// Returns the stage to not reached: both flags false.
        /// </summary>
        public void SelectAsPending()
        {
            this.IsCurrent = false;
            this.IsCurrentOrDone = false;
        }

        /// <summary>
        /// Example: a current stage (true, true) becomes (false, true).
        /// </summary>
        public void SelectAsDone()
        {
            this.IsCurrent = false;
            this.IsCurrentOrDone = true;
        }
    }
}
