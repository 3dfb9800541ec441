using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// A control whose content can be changed, optionally using a storyboard.
    /// </summary>
    [XamlControl(Register = false)]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "By design: The API is designed to mimic the API of Browser Silverlight")]
    public class Frame : UserControl
    {
        /// <summary>
        /// Backing field for the ContentChanged event.
        /// </summary>
        EventHandler<ContentChangedEventArgs> _contentChanged;

        /// <summary>
        /// Backing field for the FrameStateChanged event.
        /// </summary>
        EventHandler<FrameStateEventArgs> _frameStateChanged;

        /// <summary>
        /// The state passed to the pending content change.
        /// </summary>
        object _navigationState;

        /// <summary>
        /// Flag indicating whether a content change is under way.
        /// </summary>
        bool _changing;

        /// <summary>
        /// Kept only so the current content can be seen while debugging; nothing reads it, and
        /// Dispose clears it.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Simplifies debugging")]
        UIElement _content;

        /// <summary>
        /// Occurs when a content change has been completed.
        /// </summary>
        public event EventHandler<ContentChangedEventArgs> ContentChanged
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _contentChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _contentChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the frame is attached or detached.
        /// </summary>
        public event EventHandler<FrameStateEventArgs> FrameStateChanged
        {
            // Same instance lock as the ContentChanged accessors.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _frameStateChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _frameStateChanged -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frame"/> class.
        /// </summary>
        public Frame()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frame"/> class.
        /// </summary>
        /// <param name="handle">The native handle to associate with the frame.</param>
        public Frame(object handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Gets the key of the frame.
        /// </summary>
        /// <value>The key of the frame.</value>
        public string Key
        {
            get;
            // Set only inside the assembly; Dispose uses it as the key for clearing this frame's
            // entry in BridgeRoot.Frames.
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether a content change is under way.
        /// </summary>
        /// <value><c>true</c> if a content change is under way; otherwise, <c>false</c>.</value>
        public bool IsChanging
        {
            get
            {
                return _changing;
            }
        }

        /// <summary>
        /// Gets the frame with the specified name.
        /// </summary>
        /// <param name="frameName">The name of the frame.</param>
        /// <returns>The frame with the specified name.</returns>
        public static Frame LoadFrame(string frameName)
        {
            // Throws or returns whatever the Frames indexer does for an unknown name; no check is
            // made here.
            return BridgeRoot.Frames[frameName];
        }

        /// <summary>
        /// Changes the content of the frame.
        /// </summary>
        /// <param name="newContent">The new content.</param>
        /// <param name="storyboardName">The name of the storyboard used for the change.</param>
        /// <param name="state">A state passed to the ContentChanged event.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "FxCop suggests to use an internal interface. The code would not compile.")]
        public void ChangeContent(UIElement newContent, string storyboardName, object state)
        {
            // Only one change may be pending at a time, because the single _navigationState slot
            // would be overwritten by a second call.
            if(_changing)
            {
                throw new InvalidOperationException("The operation is invalid because there is already a change operation under way.");
            }

            // Set before calling the bridge so that a ContentChanged event raised during
            // NavigateFrame finds the state already stored.
            _changing = true;
            _navigationState = state;
            _content = newContent;
            this.Bridge.NavigateFrame(this, newContent, storyboardName);
        }

        /// <summary>
        /// Completes the pending content change.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        void CompleteChangeContent(object[] args)
        {
            // The state is captured and cleared before handlers run, so a handler may start a new
            // ChangeContent without tripping the IsChanging check.
            object state = _navigationState;
            _changing = false;
            _navigationState = null;

            if(_contentChanged != null)
            {
                // The first event argument is the new content; an empty array or a non-UIElement
                // value gives null content.
                _contentChanged(this, new ContentChangedEventArgs(args.Length > 0 ? args[0] as UIElement : null, state));
            }
        }

        /// <summary>
        /// Invokes the event with the specified name.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="args">The event arguments.</param>
        protected internal override void InvokeEvent(string eventName, params object[] args)
        {
            // The base handling runs first; the frame-specific events are handled after it.
            base.InvokeEvent(eventName, args);

            if(eventName == "ContentChanged")
            {
                CompleteChangeContent(args);
            }
            else if(eventName == "AttachFrame")
            {
                if(_frameStateChanged != null)
                {
                    // The first argument is taken as the frame name; it is null when absent or not
                    // a string.
                    _frameStateChanged(this, new FrameStateEventArgs(args.Length > 0 ? args[0] as string : null, true));
                }
            }
            else if(eventName == "DetachFrame")
            {
                if(_frameStateChanged != null)
                {
                    _frameStateChanged(this, new FrameStateEventArgs(args.Length > 0 ? args[0] as string : null, false));
                }
            }
        }

        /// <summary>
        /// Releases the resources used by the frame.
        /// </summary>
        /// <param name="disposing"><c>True</c> to dispose all managed objects.</param>
        protected override void Dispose(bool disposing)
        {
            // The frame is removed from the registry by assigning null under its Key rather than
            // by removing the entry.
            base.Dispose(disposing);
            BridgeRoot.Frames[Key] = null;
            // A change under way when the frame goes completes: its completion could no longer reach the frame.
            if(_changing)
            {
                CompleteChangeContent(new object[0]);
            }
            _content = null;
        }
    }
}
