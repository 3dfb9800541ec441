/*
 * Wraps one named Frame so navigation can show or hide a view in it and learn when the change has
 * finished. ShowView and HideView both go through ChangeViewInternal, which checks the request,
 * loads the frame by name for any navigation except a hide, stores the incoming view key as
 * pending and asks the frame to change its content with the request passed along as state. When
 * the frame raises ContentChanged, OnFrameContentChanged reads the request back from the event's
 * State and shifts the three keys (old takes existing, existing takes pending). RaiseViewEvents
 * then raises ViewRemoved, ViewAdded or both, depending on which of those keys are non-empty.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation.Commands;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

using log4net;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This class was added in order to support automated unit tests for the 
    /// NavigationService.  The NavigationService class needs to manage one or
    /// more Frame instances.  The Frame class is sealed and cannot be mocked,
    /// so NavigationFrameAdapter was added between NavigationService and the
    /// Frame.  The NavigationFrameAdapter class can then be mocked.
    /// </summary>
    internal class NavigationFrameAdapter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NavigationFrameAdapter));
        /// <summary>
        /// Both a null and an empty name are rejected. The existing key starts empty, so the first
        /// completed show raises only ViewAdded.
        /// </summary>
        public NavigationFrameAdapter(string frameName)
        {
            if (string.IsNullOrEmpty(frameName))
            {
                throw new ArgumentNullException("frameName");
            }

            FrameName = frameName;
            _existingViewKey = string.Empty;
        }

        private string FrameName { get; set; }

        private Frame _frame;
        private Frame Frame
        {
            get
            {
                return _frame;
            }
            // The reference check stops the same frame from being subscribed twice when it is
            // loaded again. Unhooking the previous frame means a replaced frame no longer drives
            // this adapter's events.
            set
            {
                if (!object.ReferenceEquals(_frame, value))
                {
                    if (_frame != null)
                    {
                        _frame.ContentChanged -= this.OnFrameContentChanged;
                    }

                    _frame = value;

                    if (_frame != null)
                    {
                        _frame.ContentChanged += this.OnFrameContentChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the frame that is named by the FrameName and makes it the current frame.
        /// </summary>
        /// <exception cref="NavigationException">An exception that is thrown if the target frame cannot be found.</exception>
        private void EnsureFrameLoaded()
        {
            Frame frame = Frame.LoadFrame(FrameName);
            // The loaded frame is assigned before the null check, so a missing frame also drops
            // the subscription to the previous one.
            Frame = frame;
                
            if (frame == null)
            {
                throw new NavigationException(string.Format("Cannot navigate because the Frame '{0}' was not found or is not yet loaded.", FrameName));    
            }       
        }
        
        private string _oldViewKey;
        private string _existingViewKey;
        private string _newViewKey;

        internal void ShowView(
            NavigatableView newView, 
            string newViewKey,
            NavigationRequest<Scope, Context> navigationRequest)
        {
            Logger.InfoFormat("Show view: {0}; key: {1}", newView, newViewKey);
            ChangeViewInternal(newView, newViewKey, navigationRequest);
        }

        internal void HideView(NavigationRequest<Scope, Context> navigationRequest)
        {
            // A null view with an empty key makes the existing key empty once the change
            // completes, so only ViewRemoved is raised for the view that was shown.
            ChangeViewInternal(null, String.Empty, navigationRequest);
        }

        private void ChangeViewInternal(
            NavigatableView newView, 
            string  newViewKey,
            NavigationRequest<Scope, Context> navigationRequest)
        {
            if (navigationRequest.NavigationType == NavigationType.Undefined)
            {
                throw new NavigationException(StringHelper.Format("The type of the navigation is undefined (show view {0})", newViewKey));
            }

            // A frame disposed with the view that hosts it took its content along: a hide is
            // complete at once.
            if (newView == null && Frame != null && Frame.IsDisposed)
            {
                // If the last change completed, the pending key is empty, so the shift clears the
                // existing key and the shown view is reported as removed without the frame being
                // touched.
                OnFrameContentChanged(Frame, new ContentChangedEventArgs(null, navigationRequest));
                return;
            }

            // A hide reuses whatever frame is already attached. If none was ever loaded, the frame
            // is null and nothing happens, with no events raised.
            if (navigationRequest.NavigationType != NavigationType.HideView)
            {
                EnsureFrameLoaded();
            }

            Frame frame = Frame;

            if (frame != null)
            {
                // A second change is refused before its key is stored, so the change under way
                // still reports its own keys.
                if (frame.IsChanging)
                {
                    throw new NavigationException(string.Format("The Frame '{0}' that is the target of the current navigation operation is already targeted in another navigation operation that has not been completed. Consider setting the navigation to run sequentially or verify that you are targeting the correct Frame.", frame.Key));
                }

                // The key is stored before ChangeContent because the frame may raise
                // ContentChanged while that call is still running, and the handler reads the
                // pending key.
                _newViewKey = newViewKey;
                frame.ChangeContent(newView, navigationRequest.NavigationTicket.AnimationName, navigationRequest);
            }
        }

        private void OnFrameContentChanged(object sender, ContentChangedEventArgs e)
        {
            NavigationRequest<Scope, Context> completedRequest = (NavigationRequest<Scope, Context>)e.State;
            // Worked trace: showing "A" gives old "", existing "A", so only ViewAdded fires for A.
            // Showing "B" next gives old "A", existing "B", so both events fire. Hiding then gives
            // old "B", existing "", so only ViewRemoved fires for B.
            _oldViewKey = _existingViewKey;
            _existingViewKey = _newViewKey;
            // Clearing the pending key means a later direct call through the disposed-frame path
            // empties the existing key.
            _newViewKey = string.Empty;

            RaiseViewEvents(completedRequest);
        }
        
        private void RaiseViewEvents(NavigationRequest<Scope, Context> navigationRequest)
        {
            string oldViewKey = _oldViewKey;
            string existingViewKey = _existingViewKey;

            if (!string.IsNullOrEmpty(oldViewKey) && !string.IsNullOrEmpty(existingViewKey))
            {
                // On a swap, the removal is reported with a separate internal-ticket request, so
                // the caller's request is attached only to the addition.
                RaiseViewRemoved(new NavigationRequest<Scope, Context>(NavigationTicket.InternalTicket)
                {
                    NavigationType = NavigationType.Internal,
                });
                RaiseViewAdded(navigationRequest);
            }
            else if (!string.IsNullOrEmpty(oldViewKey))
            {
                RaiseViewRemoved(navigationRequest);
            }
            else if (!string.IsNullOrEmpty(existingViewKey))
            {
                RaiseViewAdded(navigationRequest);
            }
        }

        private void RaiseViewRemoved(NavigationRequest<Scope, Context> navigationRequest)
        {
            if (ViewRemoved != null)
            {
                // The key comes from the field, not a parameter, so it reflects the state after
                // the latest shift. The flag is false for a removal.
                ViewRemoved(this, new ViewNavigationEventArgs(_oldViewKey, navigationRequest, false));
            }
        }

        private void RaiseViewAdded(NavigationRequest<Scope, Context> navigationRequest)
        {
            if (ViewAdded != null)
            {
                // Reports the now-current key with the flag set to true for an addition.
                ViewAdded(this, new ViewNavigationEventArgs(_existingViewKey, navigationRequest, true));
            }
        }

        internal event EventHandler<ViewNavigationEventArgs> ViewRemoved;
        internal event EventHandler<ViewNavigationEventArgs> ViewAdded;
    }
}
