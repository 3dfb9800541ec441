/*
 * Backs the popup that lists keyboard word proposals. UpdateProposals replaces the list, measures
 * each proposal's rendered width with GDI+ to pick a column count, and resets the selection.
 * Setting SelectedIndex to a non-negative value inserts that proposal into the keyboard view
 * model, found through the navigation root, and then leaves this popup's context. CancelCommand
 * leaves without inserting. Leaving the context also clears the keyboard's open-popup flag before
 * the view is hidden.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// View model class for the alphanumeric keyboard proposals popup.
    /// </summary>
    public class KeyboardAlphanumericProposalsViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Width of the selection area, compared against column count times the padded widest
        /// proposal.
        /// </summary>
        private const int SelectionOptionWidth = 480;
        /// <summary>
        /// Padding added to the widest measured proposal before fitting columns.
        /// </summary>
        private const int AdditionalButtonWidth = 22;
        private const string FontFamily = "Segoe UI";
        private const float FontSize = 30.0f;
        /// <summary>
        /// Points per inch, used to turn FontSize into a point size for the measuring surface.
        /// </summary>
        private const float TypographyDpi = 72.0f;

        private static readonly ITypeDescriptor<KeyboardAlphanumericProposalsViewModel> TypeDescriptor = GetTypeDescriptor<KeyboardAlphanumericProposalsViewModel>();
        private readonly ILocalizationManager _localizationManager;
        private ObservableCollection<GridSelectorItemViewModel> _proposals;
        private int _columns;
        private int _selectedIndex;

        public KeyboardAlphanumericProposalsViewModel(IContext context, INavigationRoot navigationRoot, ILocalizationManager localizationManager)
            :this(TypeDescriptor, context, navigationRoot, localizationManager)
        {
        }

        public KeyboardAlphanumericProposalsViewModel(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ILocalizationManager localizationManager) 
            : base(typeDescriptor, context, navigationRoot)
        {
            _localizationManager = ParameterHelper.ThrowIfNull(localizationManager, nameof(localizationManager));
            // Title is localized, so a culture change must raise its change notification.
            _localizationManager.CultureChanged += (sender, args) => OnPropertyChanged("Title");
            _proposals = new ObservableCollection<GridSelectorItemViewModel>();
            // -1 means no selection, and the SelectedIndex setter does nothing more for negative
            // values.
            _selectedIndex = -1;

            CancelCommand = new RelayCommand(() => NavigationRoot.LeaveContext(ScopeKey));
        }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKey, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            var proposalsViewModel = GetViewModel();
            if (proposalsViewModel != null)
            {
                proposalsViewModel.IsProposalPopupOpen = false;
            }

            HideView(ViewKey, navigationTicket);
        }

        /// <summary>
        /// Example: 12 proposals give ceil(12/5) = 3. A widest text of 100.4 becomes 101 + 22 =
        /// 123, and 3 * 123 = 369 &lt; 480, so it returns 3. A widest text of 200 gives 222, and
        /// 666 &gt;= 480, so it returns 480 / 222 = 2. An empty list returns 0.
        /// </summary>
        private int CalculateColumnsPerPage()
        {
            int totalstepsToClosedOption = 5;
            int rowNumbersToClosedOption = _proposals.Count / totalstepsToClosedOption;

            if ((_proposals.Count % totalstepsToClosedOption) > 0)
            {
                rowNumbersToClosedOption++;
            }

            var proposalMaxWidth = 0f;
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // At the surface's horizontal DPI, this point size renders the font at FontSize
                // pixels.
                float scaledFontSizeInPoints = FontSize * TypographyDpi / graphics.DpiX;
                using (Font font = new Font(FontFamily, scaledFontSizeInPoints))
                {
                    foreach (var proposalViewModel in _proposals)
                    {
                        // The cast holds because UpdateProposals stores only strings as
                        // ItemContent.
                        var proposal = (string)proposalViewModel.ItemContent;
                        var metric = graphics.MeasureString(proposal, font);
                        proposalMaxWidth = Math.Max(metric.Width, proposalMaxWidth);
                    }
                }
            }

            var proposalMaxWidthCrop = (int)Math.Ceiling(proposalMaxWidth);
            var proposalMaxWidthWithClosedOption = proposalMaxWidthCrop + AdditionalButtonWidth;
            if (rowNumbersToClosedOption * proposalMaxWidthWithClosedOption < SelectionOptionWidth)
            {
                return rowNumbersToClosedOption;
            }
            else
            {
                // Integer division can reach 0 when one proposal is wider than the area, so at
                // least one column is returned.
                return SelectionOptionWidth / proposalMaxWidthWithClosedOption > 1 ? SelectionOptionWidth / proposalMaxWidthWithClosedOption : 1;
            }
        }

        public int Columns
        {
            get { return _columns; }
            set
            {
                if (_columns != value)
                {
                    _columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }

        public IEnumerable<GridSelectorItemViewModel> Proposals => _proposals;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnPropertyChanged(nameof(SelectedIndex));
                    // A reset to a negative index neither inserts text nor closes the popup.
                    if (_selectedIndex < 0)
                    {
                        return;
                    }

                    var viewModel = GetViewModel();
                    if (viewModel != null)
                    {
                        viewModel.InsertProposal((string)_proposals[_selectedIndex].ItemContent);
                    }

                    // Choosing a proposal closes the popup right after inserting it.
                    NavigationRoot.LeaveContext(ScopeKey);
                }
            }
        }

        private KeyboardAlphanumericViewModel GetViewModel()
        {
            // Yields null when the context is absent or not a KeyboardAlphanumericViewModel, so
            // callers check for null.
            return NavigationRoot.GetContextViewModel(ViewModelScopeKey, ViewModelContextKey) as KeyboardAlphanumericViewModel;
        }

        public void UpdateProposals(IEnumerable<string> proposals)
        {
            // The list is cleared before the null check, so a null argument empties the popup but
            // leaves Columns unchanged.
            _proposals.Clear();
            if (proposals == null)
            {
                return;
            }

            foreach (var proposal in proposals)
            {
                _proposals.Add(new GridSelectorItemViewModel { IsEnabled = true, ItemContent = proposal });
            }
            Columns = CalculateColumnsPerPage();

            // Sets the field directly so the setter's insert-and-leave path does not run, then
            // notifies the view that the selection is reset.
            _selectedIndex = -1;
            OnPropertyChanged(nameof(SelectedIndex));
        }

        public string Title
        {
            get
            {
                string localizedResult;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("KeyboardAlphanumericProposalsPopupTitle", out localizedResult))
                {
                    return string.Empty;
                }

                return localizedResult;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Setting the field to null makes a second dispose skip this block.
            if (disposing && _proposals != null)
            {
                _proposals.Clear(true);
                _proposals.Dispose();
                _proposals = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// These keys are virtual so a subclass can point at a different view or keyboard context.
        /// </summary>
        protected virtual string ViewKey => ViewKeys.KeyboardAlphanumericProposalsPopupViewKey;

        protected virtual string ViewModelScopeKey => ScopeKeys.KeyboardScopeKey;

        protected virtual string ViewModelContextKey => ContextKeys.KeyboardAlphanumericContextKey;
    }
}
