namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using BaseFramework = PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Auto layouts and prepares workaction buttons.
    /// </summary>
    public class LabXWorkactionButtonArranger : IDisposable
    {
        private readonly IScreenInfoService _screenInfoService;
        private readonly LabXElementInputHandler _inputHandler;
        private readonly List<LabXStyledButtonViewModel> _moreButtons;
        private readonly bool _addXsrCloseButton;
        private ScreenKind _screenKind;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXWorkactionButtonArranger"/> class.
        /// </summary>
        /// <param name="screenInfoService">The screen info service.</param>
        /// <param name="screenKind">Kind of the screen.</param>
        /// <param name="inputHandler">The input handler.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenInfoService"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="inputHandler"/> is null.</exception>
        public LabXWorkactionButtonArranger(IScreenInfoService screenInfoService, ScreenKind screenKind, LabXElementInputHandler inputHandler)
        {
            this._screenInfoService = BaseFramework::ParameterHelper.ThrowIfNull(screenInfoService, "screenInfoService");
            this._screenKind = screenKind;
            this._inputHandler = BaseFramework::ParameterHelper.ThrowIfNull(inputHandler, "inputHandler");
            this._moreButtons = new List<LabXStyledButtonViewModel>();
            // Fixed at construction. The three-argument Update changes the screen kind used for
            // sizes and the close action, but not whether a close button is added.
            this._addXsrCloseButton = this._screenInfoService.IsXsrTerminal
                && (this._screenKind == ScreenKind.TopFlyInContent || this._screenKind == ScreenKind.RightFlyInContent);
        }

        /// <summary>
        /// Arranges the buttons and updates the given view models.
        /// </summary>
        /// <param name="displayButtons">The display buttons.</param>
        /// <param name="requestedButtons">The requested buttons.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="displayButtons"/> is null.</exception>
        public void Update(IList<LabXStyledButtonViewModel> displayButtons, IList<LabXStyledButton> requestedButtons)
        {
            BaseFramework::ParameterHelper.ThrowIfNull(displayButtons, "displayButtons");

            // A null request list is treated as empty. A list of only dummy-style buttons is also
            // emptied; dummy buttons mixed with others are kept.
            requestedButtons = requestedButtons ?? new LabXStyledButton[0];
            if (requestedButtons.All(x => x.Style.IsDummy()))
            {
                // There are only "dummy style" buttons, ignore them!
                requestedButtons = new LabXStyledButton[0];
            }

            // Determine width mode
            bool isXsrTerminal = this._screenInfoService.IsXsrTerminal;
            // Each item keeps its position in the request list as ButtonIndex, which drives
            // ordering and the view model index. An unsupported style throws NotSupportedException
            // here.
            var arrangeItems = requestedButtons.Select((x, i) => new ArrangeItem(x, i, this._inputHandler, isXsrTerminal)).ToArray();

            // Check if all navigation buttons are the first ones and the primary button is the last one
            ValidateItems(arrangeItems);

            // Display items order by location and weight
            var displayItems = arrangeItems.Where(x => x.Location != WorkactionLocation.None && x.Location != WorkactionLocation.InMore).OrderBy(x => x.Location).ThenBy(x => x.ButtonIndex).ToList();

            // Display xsr close button?
            if (this._addXsrCloseButton)
            {
                var hasInMoreItems = arrangeItems.Any(x => x.Location == WorkactionLocation.InMore);
                this.AddXsrCloseButton(displayItems, hasInMoreItems);
            }

            // Determine more items
            var moreItems = this.DetermineMoreItems(arrangeItems, displayItems, isXsrTerminal);

            // Gap items
            AddGapItems(displayItems, isXsrTerminal);

            // Width adjusting
            this.AdjustWidth(displayItems);

            // Update view models
            UpdateButtonViewModels(displayButtons, displayItems.ToArray());
            // Items moved for the limit are appended after the InMore items, so sorting restores
            // request order in the more menu.
            UpdateButtonViewModels(this._moreButtons, moreItems.OrderBy(x => x.ButtonIndex).ToArray());
        }

        /// <summary>
        /// Arranges the buttons and updates the given view models.
        /// </summary>
        /// <param name="displayButtons">The display buttons.</param>
        /// <param name="requestedButtons">The requested buttons.</param>
        /// <param name="screenKind">The new screen kind.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="displayButtons"/> is null.</exception>
        public void Update(IList<LabXStyledButtonViewModel> displayButtons, IList<LabXStyledButton> requestedButtons, ScreenKind screenKind)
        {
            this._screenKind = screenKind;
            this.Update(displayButtons, requestedButtons);
        }

        /// <summary>
        /// At most one navigation and one primary button may be requested. The navigation button
        /// must be at request index 0 and the primary at the last index; an ArgumentException is
        /// thrown otherwise.
        /// </summary>
        private static void ValidateItems(ArrangeItem[] arrangeItems)
        {
            // Check if there is more than one navigation or primary item
            if (arrangeItems.Count(x => x.Location == WorkactionLocation.Navigation) > 1)
            {
                throw new ArgumentException("There is more than one navigation button specified");
            }

            if (arrangeItems.Count(x => x.Location == WorkactionLocation.Primary) > 1)
            {
                throw new ArgumentException("There is more than one primary button specified");
            }

            // Check if navigation button is the first one
            int navButtonIndex = arrangeItems.IndexOf(x => x.Location == WorkactionLocation.Navigation);
            // Only a positive index fails, so a navigation button at index 0, or a negative
            // result, passes.
            if (navButtonIndex > 0)
            {
                // There is an navigation button but not as the first one
                throw new ArgumentException("Navigation button must be the first one.");
            }

            // Check if primary button is the last one
            int primaryButtonIndex = arrangeItems.IndexOf(x => x.Location == WorkactionLocation.Primary);
            if (primaryButtonIndex >= 0 && primaryButtonIndex != arrangeItems.Length - 1)
            {
                // There is a primary button but not as the last one
                throw new ArgumentException("Primary button must be the last one.");
            }
        }

        /// <summary>
        /// Gap items are hidden HideAll requests with Standard location and AutoSize width, so they
        /// take up whatever width the fixed buttons leave.
        /// </summary>
        private static void AddGapItems(List<ArrangeItem> displayItems, bool isXsrTerminal)
        {
            // There is one primary button only
            if (displayItems.Count == 1 && displayItems.First().Location == WorkactionLocation.Primary)
            {
                // Primary button must be immediately to the right place of the screen
                // Add invisible gap item to fill up the remaining space
                displayItems.Insert(0, ArrangeItem.CreateDummyItem(isXsrTerminal));
            }

            // There is exact one button which uses a fix width and extra buttons are added to display ones
            if (displayItems.Count == 1 && displayItems.First().WidthMode == WidthMode.Fix)
            {
                // Ensure that exact one button uses a fix width and other are autosize
                // Add invisible gap item to fill up the remaining space
                displayItems.Add(ArrangeItem.CreateDummyItem(isXsrTerminal));
            }

            if (displayItems.Count == 2 && displayItems.All(x => x.WidthMode == WidthMode.Fix))
            {
                // Add space between both buttons
                displayItems.Insert(1, ArrangeItem.CreateDummyItem(isXsrTerminal));
            }
        }

        private List<ArrangeItem> DetermineMoreItems(ArrangeItem[] arrangeItems, List<ArrangeItem> displayItems, bool isXsrTerminal)
        {
            var hasMoreItemsMoreButton = false;
            var moreItems = arrangeItems.Where(x => x.Location == WorkactionLocation.InMore).ToList();
            if (moreItems.Any())
            {
                // Items needs to be displayed in more button, remove standard items
                this.AddMoreButton(displayItems, isXsrTerminal);
                hasMoreItemsMoreButton = true;
            }

            // Regard max workaction buttons per screen (e.g. Xsr)
            var maxWorkactionButtonCount = this._screenInfoService.GetMaxWorkactionButtonCount(this._screenKind);

            if (displayItems.Count > maxWorkactionButtonCount)
            {
                var additionalMoreItems = new List<ArrangeItem>();
                var moveToMoreCount = displayItems.Count - maxWorkactionButtonCount;
                MoveToMore(displayItems, moveToMoreCount, additionalMoreItems);
                if (additionalMoreItems.Any())
                {
                    // Add more button if not already existing
                    if (!hasMoreItemsMoreButton)
                    {
                        this.AddMoreButton(displayItems, isXsrTerminal);
                        // The new more button takes a display slot, so one more Standard item
                        // moves to keep within the maximum. The more button is itself a Standard
                        // item placed after the requested ones, so Take reaches it only when count
                        // exceeds them.
                        MoveToMore(displayItems, 1, additionalMoreItems);
                    }

                    moreItems.AddRange(additionalMoreItems);
                }
            }

            return moreItems;
        }

        private static void MoveToMore(List<ArrangeItem> displayItems, int count, List<ArrangeItem> additionalMoreItems)
        {
            // ToArray is required because items are removed from displayItems inside the loop.
            // Only Standard items move. If fewer exist than count, fewer move and the display can
            // still exceed the maximum. Hidden items leave the display without entering the more
            // list.
            displayItems.Where(x => x.Location == WorkactionLocation.Standard).Take(count).ToArray().DoForEach(x =>
            {
                displayItems.Remove(x);
                if (x.Request.State != ButtonState.Hidden)
                {
                    additionalMoreItems.Add(x);
                }
            });
        }

        private void AddMoreButton(List<ArrangeItem> displayItems, bool isXsrTerminal)
        {
            ArrangeItem moreButton;

            var buttonRequest = new LabXStyledButton();
            buttonRequest.Label = LocalizationHelper.Translate("{GlobalWorkactionMore}");
            buttonRequest.Icon = LabXIcon.ItembarMore.ToString();
            buttonRequest.State = ButtonState.Enabled;
            buttonRequest.Style = ButtonStyle.Small;

            // Index -1 marks a button not taken from the request list; its clicks go to the more
            // menu handler rather than the caller's handler.
            moreButton = new ArrangeItem(buttonRequest, -1, new LabXElementInputHandler(this.HandleMoreButtonClick), isXsrTerminal);
            // The more button goes just before a trailing primary button so the primary stays
            // last. Otherwise, including on an empty list, it is appended.
            if (displayItems.LastOrDefault().WhenNotNull(x => x.Location == WorkactionLocation.Primary))
            {
                // Insert more button if primary (last) is already existing
                displayItems.Insert(displayItems.Count - 1, moreButton);
            }
            else
            {
                // Just add more button
                displayItems.Add(moreButton);
            }
        }

        private bool HandleMoreButtonClick(LabXElementInputData inputData)
        {
            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX");
            // Each workaction carries its view model in Tag, so the chosen entry runs that model's
            // pressed command.
            var workactions = this.MoreButtons.Select(x => new Workaction(x.Label, x.IconName, x.IsSelectable) { Tag = x });
            messageBoxGuiService.ShowMoreWorkactionMessageBox(workactions, x =>
            {
                var viewModel = (LabXStyledButtonViewModel)x.Tag;
                viewModel.PressedCommand.Execute(null);
            });

            return false;
        }

        private void AddXsrCloseButton(IList<ArrangeItem> displayItems, bool hasInMoreButtons)
        {
            if (displayItems.Count > 0)
            {
                var firstItem = displayItems[0];
                // The close button takes index 0, so a navigation button already there is
                // auto-sized instead of getting the fixed tab width.
                if (firstItem.Request.Style == ButtonStyle.Navigation)
                {
                    firstItem.WidthMode = WidthMode.AutoSize;
                }
            }

            // The close button is added before the more button exists, so a pending more button is
            // counted here. With at most two other buttons the close button takes the fixed-width
            // navigation style; otherwise it is Standard style and auto-sized. Both styles map to
            // the Navigation location.
            var xsrCloseButtonLocation = displayItems.Count;
            if (hasInMoreButtons)
            {
                ++xsrCloseButtonLocation;
            }

            ArrangeItem xsrCloseButton;

            var buttonRequest = new LabXStyledButton();
            buttonRequest.Label = LocalizationHelper.Translate("{GlobalWorkactionClose}");
            buttonRequest.Icon = LabXIcon.ClearZ01Mw.ToString();
            buttonRequest.State = ButtonState.Enabled;
            buttonRequest.Style = xsrCloseButtonLocation <= 2 ? ButtonStyle.Navigation : ButtonStyle.Standard;

            // Created only on XSR terminals, so the terminal flag is passed as true.
            xsrCloseButton = new ArrangeItem(buttonRequest, -1, new LabXElementInputHandler(this.HandleXsrCloseButtonClick), true);
            displayItems.Insert(0, xsrCloseButton);
        }

        private bool HandleXsrCloseButtonClick(LabXElementInputData inputData)
        {
            // The right fly-in drops to low detail rather than hiding; the top fly-in is hidden.
            // Other screen kinds do nothing.
            if (this._screenKind == ScreenKind.RightFlyInContent)
            {
                var flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
                flyInGuiService.RightFlyInState = RightFlyInState.LowDetail;
            }
            else if (this._screenKind == ScreenKind.TopFlyInContent)
            {
                var flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
                flyInGuiService.TopFlyInState = FlyInState.Hidden;
            }

            return false;
        }

        private void AdjustWidth(List<ArrangeItem> items)
        {
            var screenSize = this._screenInfoService.GetScreenSize(this._screenKind);
            var screenWidth = Convert.ToInt32(screenSize.Width);
            var tabNavigationWidth = this._screenInfoService.GetTabNavigationWidth(this._screenKind);
            var primaryWorkactionWidth = Convert.ToInt32(this._screenInfoService.GetPrimaryWorkactionSize(this._screenKind).Width);

            // Set tab navigation width
            items.Where(x => x.Location == WorkactionLocation.Navigation && x.WidthMode == WidthMode.Fix).DoForEach(x => x.Width = tabNavigationWidth);

            // Set primary width
            items.Where(x => x.Location == WorkactionLocation.Primary).DoForEach(x => x.Width = primaryWorkactionWidth);

            // Adjust width
            var accumWidth = items.Where(x => x.WidthMode == WidthMode.Fix).Sum(x => x.Width.Value);
            // Integer division leaves a remainder that the last auto-sized button absorbs.
            // Example: screen 800, navigation 100 and primary 200 give 300 fixed; three auto-sized
            // buttons get 166, 166 and 800 - 300 - 332 = 168. Max(1, ...) avoids division by zero
            // when nothing is auto-sized, and the loop then does not run.
            var autoSizedItemWidth = (screenWidth - accumWidth) / Math.Max(1, items.Count(x => x.WidthMode == WidthMode.AutoSize));

            var autoSizedButtons = items.Where(x => x.WidthMode == WidthMode.AutoSize).ToArray();
            for (var i = 0; i < autoSizedButtons.Length; ++i)
            {
                // Adjust size of last button to the remaining space
                if (i == autoSizedButtons.Length - 1)
                {
                    autoSizedButtons[i].Width = screenWidth - accumWidth;
                }
                else
                {
                    autoSizedButtons[i].Width = autoSizedItemWidth;
                    accumWidth += autoSizedItemWidth;
                }
            }
        }

        private void UpdateButtonViewModels(IList<LabXStyledButtonViewModel> viewModels, ArrangeItem[] items)
        {
            // Remove view models if necessary
            while (viewModels.Count > items.Length)
            {
                // Surplus models are disposed and removed from the end, so surviving models keep
                // their positions.
                viewModels.Last().WhenNotNull(x => x.Dispose());
                viewModels.RemoveAt(viewModels.Count - 1);
            }

            if (items.Length == 0)
            {
                return;
            }

            var existingModelCount = viewModels.Count;

            // Add missing models
            while (viewModels.Count < items.Length)
            {
                var index = viewModels.Count;
                viewModels.Add(new LabXStyledButtonViewModel(index));
            }

            // Update models
            for (var i = 0; i < viewModels.Count; ++i)
            {
                var viewModel = viewModels[i];
                var item = items[i];
                // Only models that existed before this call are checked. A model whose data
                // template or icon no longer matches is replaced and the old one disposed; newly
                // added models are already fresh.
                if (i < existingModelCount && (viewModel.DataTemplate != item.DataTemplate || !LabXButtonViewModelUpdateHelper.ViewModelUsesRequestedIcon(viewModel, item.Request.Icon)))
                {
                    LabXStyledButtonViewModel oldModel = viewModel;
                    viewModel = new LabXStyledButtonViewModel(oldModel.Index);
                    viewModels[i] = viewModel;
                    oldModel.Dispose();
                }

                viewModel.Update(item.Request, this._inputHandler, item.Width);
                // The index and handler come from the item, overriding the replacement model's old
                // index and the handler passed to Update. Synthetic items carry index -1, and gap
                // items carry a null handler.
                viewModel.Index = item.ButtonIndex;
                viewModel.InputHandler = item.InputHandler;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are any More buttons.
        /// </summary>
        public bool HasMoreButton
        {
            get
            {
                return this._moreButtons.Any();
            }
        }

        /// <summary>
        /// Gets the More buttons.
        /// </summary>
        public IEnumerable<LabXStyledButtonViewModel> MoreButtons
        {
            get
            {
                return this._moreButtons;
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the more-menu view models are owned here. Display view models live in the
            // caller's list and are not disposed.
            if (disposing)
            {
                this._moreButtons.DoForEach(model => model.Dispose());
                this._moreButtons.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Classifies location of buttons.
        /// </summary>
        private enum WorkactionLocation
        {
            /// <summary>
            /// Invisible.
            /// </summary>
            None,

            /// <summary>
            /// Navigation button on the very left.
            /// </summary>
            Navigation,

            /// <summary>
            /// Normal buttons.
            /// </summary>
            Standard,

            /// <summary>
            /// Primary button on the very right.
            /// </summary>
            Primary,

            /// <summary>
            /// More button extension.
            /// </summary>
            InMore
        }

        /// <summary>
        /// Width classifications of buttons.
        /// </summary>
        private enum WidthMode
        {
            /// <summary>
            /// Width is ignored.
            /// </summary>
            Ignore,

            /// <summary>
            /// Extends to fill remaining screen space.
            /// </summary>
            AutoSize,

            /// <summary>
            /// Fix width.
            /// </summary>
            Fix
        }

        /// <summary>
        /// Pairs a button request with its layout decisions. Location and width mode are fixed from
        /// the style at construction; only WidthMode can be changed afterwards, by the close button
        /// logic.
        /// </summary>
        private class ArrangeItem
        {
            private static WorkactionLocation GetLocation(ButtonStyle style, bool isXsrTerminal)
            {
                switch (style)
                {
                    case ButtonStyle.GreenPrimary:
                    case ButtonStyle.RedPrimary:
                        return WorkactionLocation.Primary;

                    case ButtonStyle.DropDown:
                        // Inline dropdown not supported yet
                        return WorkactionLocation.InMore;

                    case ButtonStyle.Standard:
                    case ButtonStyle.Navigation:
                    case ButtonStyle.NavigationText:
                        // Standard, Navigation and NavigationText styles all map to the Navigation
                        // location, so together they are limited to one request at index 0.
                        return WorkactionLocation.Navigation;

                    case ButtonStyle.Small:
                        return WorkactionLocation.Standard;

                    case ButtonStyle.LargeReagent:
                        // On XSR terminals these styles are swapped: LargeReagent goes to the more
                        // menu, XsrHideAll is shown and XsrHideAllButClose is hidden. Elsewhere
                        // the reverse holds.
                        return isXsrTerminal ? WorkactionLocation.InMore : WorkactionLocation.Standard;

                    case ButtonStyle.XsrHideAll:
                        return isXsrTerminal ? WorkactionLocation.Standard : WorkactionLocation.None;

                    case ButtonStyle.HideAll:
                        // Invisible ButtonStyle=8 always "hides" all workactions (e.g. used by wide tabs)
                        return WorkactionLocation.Standard;

                    case ButtonStyle.XsrHideAllButClose:
                        return isXsrTerminal ? WorkactionLocation.None : WorkactionLocation.Standard;

                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} is not supported.", typeof(ButtonStyle).Name, style));
                }
            }

            /// <summary>
            /// Gets the width mode of a workaction button.
            /// </summary>
            /// <param name="style">The button style.</param>
            /// <param name="isXsrTerminal">Flag for desired terminal type</param>
            /// <returns>Resulting WidthMode.</returns>
            private static WidthMode GetWidthMode(ButtonStyle style, bool isXsrTerminal)
            {
                switch (style)
                {
                    case ButtonStyle.GreenPrimary:
                    case ButtonStyle.RedPrimary:
                        return WidthMode.Fix;

                    case ButtonStyle.DropDown:
                        return WidthMode.Ignore;

                    case ButtonStyle.Navigation:
                        return WidthMode.Fix;

                    case ButtonStyle.NavigationText:
                        return isXsrTerminal ? WidthMode.AutoSize : WidthMode.Fix;

                    case ButtonStyle.Standard:
                        return WidthMode.AutoSize;

                    case ButtonStyle.Small:
                        return WidthMode.AutoSize;

                    case ButtonStyle.LargeReagent:
                        return isXsrTerminal ? WidthMode.Ignore : WidthMode.AutoSize;

                    case ButtonStyle.XsrHideAll:
                        return isXsrTerminal ? WidthMode.AutoSize : WidthMode.Ignore;

                    case ButtonStyle.HideAll:
                        return WidthMode.AutoSize;

                    case ButtonStyle.XsrHideAllButClose:
                        return isXsrTerminal ? WidthMode.Ignore : WidthMode.AutoSize;

                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} is not supported.", typeof(ButtonStyle).Name, style));
                }
            }

            /// <summary>
            /// Used for gap fillers: hidden, auto-sized, with index -1 and no input handler.
            /// </summary>
            public static ArrangeItem CreateDummyItem(bool isXsrTerminal)
            {
                var request = new LabXStyledButton();
                request.State = ButtonState.Hidden;
                request.Style = ButtonStyle.HideAll;

                return new ArrangeItem(request, -1, null, isXsrTerminal);
            }

            public ArrangeItem(LabXStyledButton request, int buttonIndex, LabXElementInputHandler inputHandler, bool isXsrTerminal)
            {
                this.Request = BaseFramework::ParameterHelper.ThrowIfNull(request, "request");
                this.DataTemplate = LabXStyledButtonViewModel.GetLabXStyledButtonDataTemplate(request);
                this.ButtonIndex = buttonIndex;
                this.InputHandler = inputHandler;

                this.Location = GetLocation(this.Request.Style, isXsrTerminal);
                this.WidthMode = GetWidthMode(this.Request.Style, isXsrTerminal);
            }

            public LabXStyledButton Request { get; private set; }

            public string DataTemplate { get; private set; }

            public int ButtonIndex { get; private set; }

            public LabXElementInputHandler InputHandler { get; private set; }

            public WorkactionLocation Location { get; private set; }

            public WidthMode WidthMode { get; internal set; }

            public int? Width { get; set; }
        }
    }
}
