/*
 * Presents a list of string options for one input box and reports the user's choice as an index.
 * InternalUpdate copies the label, options, preselection and coachmark from a
 * LabXSelectionInputBox request. ShowEditor opens either a wizard-style or a plain selection
 * through the ISelectionService from the service locator, and both paths report back through
 * NotifyInput. Barcode processing is registered when a selection opens and unregistered when its
 * result callback finishes. HideEditor closes whichever selection is currently shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class LabXSelectionInputBoxViewModel : LabXInputBoxViewModel
    {
        private static readonly ITypeDescriptor<LabXSelectionInputBoxViewModel> TypeDescriptor;

        private readonly List<string> _options;

        private int _selectedIndex;
        private string _title;

        static LabXSelectionInputBoxViewModel()
        {
            // The mappings are registered once for the type, with Value and SelectedIndex added to
            // those from RegisterInputBoxPropertyMapping.
            TypeDescriptor = GetTypeDescriptor<LabXSelectionInputBoxViewModel>();

            RegisterInputBoxPropertyMapping(TypeDescriptor);

            TypeDescriptor.MapProperty("Value", model => model.Value);
            TypeDescriptor.MapProperty("SelectedIndex", model => model.SelectedIndex);
        }

        public LabXSelectionInputBoxViewModel(int index)
            : base(TypeDescriptor, index, true)
        {
            _options = new List<string>();
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string Value
        {
            get
            {
                // Value is derived from SelectedIndex. With options "A" and "B", index 1 gives
                // "B", while -1 or 2 gives null.
                if (SelectedIndex >= 0 && SelectedIndex < _options.Count)
                {
                    return _options[SelectedIndex];
                }
                return null;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnPropertyChanged("SelectedIndex");
                    // Value has no setter of its own, so its change notification is raised here
                    // together with SelectedIndex.
                    OnPropertyChanged("Value");
                }
            }
        }

        protected override void InternalUpdate(LabXButtonBase request, int?width)
        {
            base.InternalUpdate(request, width);

            // The cast throws InvalidCastException if the request is any other LabXButtonBase
            // type.
            LabXSelectionInputBox selectionInputBox = (LabXSelectionInputBox)request;
            Update(selectionInputBox.Label, selectionInputBox.Options, selectionInputBox.PreSelectedIndex);

            // The coachmark text is kept only while the button state is Visible and is cleared
            // otherwise.
            Coachmark = request.State == ButtonState.Visible
                ? selectionInputBox.CoachmarkText
                : null;
        }

        private void Update(string title, string[] options, int preSelectedIndex)
        {
            Title = title;

            // A null options array is treated as empty, which leaves SelectedIndex at -1.
            options = options ?? Enumerable.Empty<string>().ToArray();

            // A null entry throws before the stored options change, although Title has already
            // been set.
            if (options.Any(x => x == null))
            {
                throw new ArgumentException("Item value cannot be null.");
            }

            _options.Clear();
            options.DoForEach(x => _options.Add(x));

            // An out-of-range preselection means no selection. With three options, 3 and -2 both
            // become -1.
            if (preSelectedIndex >= 0 && preSelectedIndex < _options.Count)
            {
                SelectedIndex = preSelectedIndex;
            }
            else
            {
                SelectedIndex = -1;
            }
        }

        public override void ShowEditor()
        {
            base.ShowEditor();

            ISelectionService selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            // UseWizardStyle decides which kind of selection opens. Both paths return early if
            // that kind is already shown, without registering barcode processing again.
            if (UseWizardStyle)
            {
                ShowWizardSelection(selectionService);
            }
            else
            {
                ShowSelection(selectionService);
            }
        }

        private void ShowWizardSelection(ISelectionService selectionService)
        {
            if (selectionService.IsWizardSelectionShown)
            {
                return;
            }

            RegisterBarcodeProcessingIfSupported();

            selectionService.ShowWizardSelection(
                Title,
                _options.Select((s, i) => new SelectionItem(s, i, i == _selectedIndex)),
                (index, isInputAccepted) =>
                    {
                        try
                        {
                            // While barcode processing is active the result is ignored, yet the
                            // finally block still unregisters barcode processing.
                            if (IsBarcodeProcessingActive)
                            {
                                return;
                            }

                            if (isInputAccepted)
                            {
                                SelectedIndex = index;
                            }
                            // The index sent is the stored one, so a declined choice reports the
                            // previous index. With 2 selected, accepting 0 sends "0" and declining
                            // sends "2".
                            NotifyInput(_selectedIndex.ToString(CultureInfo.InvariantCulture), false, isInputAccepted);
                        }
                        finally
                        {
                            UnregisterBarcodeProcessingIfSupported();
                        }
                    },
                        index =>
                        {
                            // This second callback sets SelectedIndex directly, without calling
                            // NotifyInput.
                            SelectedIndex = index;
                        });
        }

        private void ShowSelection(ISelectionService selectionService)
        {
            if (selectionService.IsSelectionShown)
            {
                return;
            }

            RegisterBarcodeProcessingIfSupported();

            // The plain selection receives Label rather than Title, the options list itself and
            // the current SelectedIndex.
            selectionService.ShowSelection(
                Label,
                _options,
                SelectedIndex,
                (index, isInputAccepted) =>
                    {
                        try
                        {
                            if (IsBarcodeProcessingActive)
                            {
                                return;
                            }

                            if (isInputAccepted)
                            {
                                SelectedIndex = index;
                            }
                            NotifyInput(_selectedIndex.ToString(CultureInfo.InvariantCulture), false, isInputAccepted);
                        }
                        finally
                        {
                            UnregisterBarcodeProcessingIfSupported();
                        }
                    });
        }

        public override void HideEditor(bool acceptInput)
        {
            base.HideEditor(acceptInput);

            ISelectionService selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            // The plain selection is checked first and closed without acceptInput, which is
            // forwarded only to the wizard selection.
            if (selectionService.IsSelectionShown)
            {
                selectionService.HideSelection();
            }
            else if (selectionService.IsWizardSelectionShown)
            {
                selectionService.HideWizardSelection(acceptInput);
            }
        }

        protected override void HandlePressedCommand()
        {
            ShowEditor();
        }
    }
}
