/*
 * Tracks which window is shown in the LabX interface, either a LabX window view model or a DaVinci
 * window id, and answers each transition with a ShowLabXWindowReply that describes the window
 * being replaced. A DaVinci screen also carries a navigation scope key, an exit action and an
 * editable flag, and showing a new DaVinci screen first leaves the old scope through
 * INavigationRoot.LeaveContext. Every Set method builds its reply before changing state, so the
 * reply always reflects the previous window. Dispose leaves any scope that is still open.
 */
using System;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    internal class LabXDaVinciWindowTransitionHandler : ILabXDaVinciWindowTransitionHandler, IDisposable
    {
        [NotNull]
        private readonly INavigationRoot _navigationRoot;
        /// <summary>
        /// When true, showing a LabX window keeps this DaVinci screen's scope, exit action and
        /// window id, so the screen stays open underneath.
        /// </summary>
        private bool _isVisibleDaVinciScreenEditable;
        private Action _screenExitActionOfVisibleDaVinciScreen;
        private string _visibleDaVinciWindowId;
        private ILabXWindowViewModel _visibleLabXWindowViewModel;
        private bool _disposed;

        public LabXDaVinciWindowTransitionHandler([NotNull] INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, nameof(navigationRoot));
        }
        
        /// <summary>
        /// Reads the reply without changing state; e.g. an editable DaVinci screen "A" is covered
        /// by a LabX window, then ResetVisibleLabXWindow runs, and this returns PreviousWindowId
        /// "A".
        /// </summary>
        public ShowLabXWindowReply GetReplyForVisibleWindow()
        {
            ShowLabXWindowReply result = CreateReply();
            return result;
        }
        
        /// <summary>
        /// Hands the exit action to the caller and clears scope key, exit action and editable flag
        /// without calling LeaveContext; the DaVinci window id stays, so later replies still name
        /// it.
        /// </summary>
        public Action GetVisibleDaVinciScreenExitActionAndCleanup()
        {
            Action result = _screenExitActionOfVisibleDaVinciScreen;
            CleanupCurrentDaVinciScreenState();
            return result;
        }
  
        /// <summary>
        /// Clears only the LabX view model, so CreateReply falls back to the DaVinci window id if
        /// one is still set.
        /// </summary>
        public void ResetVisibleLabXWindow()
        {
            _visibleLabXWindowViewModel = null;
        }

        public string ScopeKeyOfVisibleDaVinciScreen { get; private set; }

        /// <summary>
        /// The window id changes and a visible LabX window is replaced. The previous screen's scope
        /// key, exit action and editability are kept.
        /// </summary>
        public ShowLabXWindowReply SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(string windowId)
        {
            ShowLabXWindowReply result = CreateReply();
            _visibleLabXWindowViewModel = null;
            _visibleDaVinciWindowId = windowId;
            return result;
        }
        
        public ShowLabXWindowReply SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(
            string windowId,
            string scopeKey,
            Action screenExitAction)
        {
            // Leaving first closes the old scope; it does not clear the window id, so the reply
            // built next still names the previous DaVinci window.
            LeaveDaVinciScreen();
            ShowLabXWindowReply result = CreateReply();
            UpdateStateForDaVinciScreen(windowId, scopeKey, screenExitAction, false);
            _isVisibleDaVinciScreenEditable = false;
            return result;
        }

        public ShowLabXWindowReply SetEditingDaVinciWindowVisibleAndGetReplyForPreviousWindow(
             string windowId,
             string scopeKey,
             Action screenExitAction)
        {
            // Same order as the non-editing overload; only the editable flag passed to
            // UpdateStateForDaVinciScreen differs.
            LeaveDaVinciScreen();
            ShowLabXWindowReply result = CreateReply();
            UpdateStateForDaVinciScreen(windowId, scopeKey, screenExitAction, true);
            return result;
        } 

        public ShowLabXWindowReply SetLabXWindowVisibleAndGetReplyForPreviousWindow(ILabXWindowViewModel labXWindowViewModel)
        {
            ShowLabXWindowReply result = CreateReply();
            // A non-editable DaVinci screen is left and forgotten; an editable one keeps its scope
            // and id so it survives beneath the LabX window.
            if (!_isVisibleDaVinciScreenEditable)
            {
                LeaveDaVinciScreen();
                _visibleDaVinciWindowId = null;
            }
            _visibleLabXWindowViewModel = labXWindowViewModel;
            return result;
        }

        private void UpdateStateForDaVinciScreen(
            string windowId,
            string scopeKey,
            Action screenExitAction,
            bool isEditing)
        {
            _visibleLabXWindowViewModel = null;
            _visibleDaVinciWindowId = windowId;
            ScopeKeyOfVisibleDaVinciScreen = scopeKey; 
            _screenExitActionOfVisibleDaVinciScreen = screenExitAction;
            _isVisibleDaVinciScreenEditable = isEditing;
        }

        [NotNull]
        private ShowLabXWindowReply CreateReply()
        {
            // A visible LabX view model takes precedence over a DaVinci window id; with neither
            // (null or empty id), or a null reply from the view model, an empty reply is returned,
            // so the result is never null.
            ShowLabXWindowReply result = null;
            if (_visibleLabXWindowViewModel != null)
            {
                result = _visibleLabXWindowViewModel.CreateReply();
            }
            else if (!string.IsNullOrEmpty(_visibleDaVinciWindowId))
            {
                result = new ShowLabXWindowReply { PreviousWindowId = _visibleDaVinciWindowId };
            }
            return result ?? new ShowLabXWindowReply();
        }

        private void LeaveDaVinciScreen()
        {
            // Does nothing when no scope key is set, e.g. after the single-argument overload or
            // after GetVisibleDaVinciScreenExitActionAndCleanup.
            if (ScopeKeyOfVisibleDaVinciScreen != null)
            {
                _navigationRoot.LeaveContext(ScopeKeyOfVisibleDaVinciScreen);
                CleanupCurrentDaVinciScreenState();
            }
        }
        
        private void CleanupCurrentDaVinciScreenState()
        {
            ScopeKeyOfVisibleDaVinciScreen = null;
            _screenExitActionOfVisibleDaVinciScreen = null;
            _isVisibleDaVinciScreenEditable = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls no-ops, and state is released only when
            // disposing is true; the DaVinci window id is left as it is.
            if (!_disposed)
            {
                _disposed = true;

                if (disposing)
                {
                    if (ScopeKeyOfVisibleDaVinciScreen != null)
                    {
                        _navigationRoot.LeaveContext(ScopeKeyOfVisibleDaVinciScreen);
                    }
                    ScopeKeyOfVisibleDaVinciScreen = null;
                    _screenExitActionOfVisibleDaVinciScreen = null;
                    _visibleLabXWindowViewModel = null;
                }
            }
        }
    }
}
