using System;
using PRIRONOR.Spectra.XamlBridge.Bridge.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Defines the contract for a view bridge implementation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A view bridge links the view models to the backend view implementation.
    /// The front end defines wrappers for back end views; both the back-end
    /// view implementation as well as the front end view representation are
    /// data-binding aware, allowing for data binding to be manipulated on the side of
    /// the view implementation. This should take most of the burden away from the
    /// developer when creating a view implementation.
    /// </para>
    /// <para>
    /// While in most cases this interface is used by Component Designer generated
    /// code and should not be directly used from within your code, there are some
    /// exceptions. The static DependencyObject.FindName() and VisualTreeHelper classes
    /// are examples of how client code can use this interface.
    /// </para>
    /// </remarks>
    internal interface IViewBridge
    {
        // Register/Initialize

        /// <summary>
        /// Notifies the bridge backend that the specified user control needs to be
        /// registered with the view bridge, i.e. a CreateDependencyObject() callback
        /// should be registered for the control.
        /// </summary>
        /// <param name="type">The user-control type.</param>
        void RegisterUserControl(IDependencyObjectTypeDescriptor type);

        // Lifetime control

        /// <summary>
        /// Creates an instance of the a language user element.
        /// </summary>
        /// <param name="type">Type descriptor of the view to instantiate.</param>
        /// <param name="proxy">Proxy to the instantiated view.</param>
        void CreateUserControl(IDependencyObjectTypeDescriptor type, IDependencyObjectProxy proxy);

        /// <summary>
        /// Dispose of a view instance.
        /// </summary>
        /// <param name="proxy">Proxy to the view instance to dispose.</param>
        void ReleaseDependencyObject(IDependencyObjectProxy proxy);

        /// <summary>
        /// Retrieves the element with the specified name.
        /// </summary>
        /// <typeparam name="TDependencyObject">Type of the element to find.</typeparam>
        /// <param name="element">The element in whose namespace to lookup.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        TDependencyObject FindDependencyObject<TDependencyObject>(IDependencyObjectProxy element, string name)
            where TDependencyObject : DependencyObject;

        /// <summary>
        /// Gets the root Framework element.
        /// </summary>
        /// <typeparam name="TDependencyObject">The return type to instantiate.</typeparam>
        /// <returns>An instance of the Framework element.</returns>
        TDependencyObject GetRootFrameworkElement<TDependencyObject>()
            where TDependencyObject : DependencyObject;

        /// <summary>
        /// Navigates the specified frame.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="view">The view that represents the content to display.</param>
        /// <param name="storyboardName">The name of the storyboard to run.</param>
        void NavigateFrame(IDependencyObjectProxy element, IDependencyObjectProxy view, string storyboardName);

        /// <summary>
        /// Set the provided framework element as the content of the specified framework 
        /// element container.
        /// </summary>
        /// <param name="element">The container where the content is to be added.</param>
        /// <param name="content">The element to be added.</param>
        /// <param name="index">Index in the container at which to add the content.</param>
        /// <param name="clear">Clear the content prior to setting new content.</param>
        void SetFrameworkElementContent(
            IDependencyObjectProxy element, IDependencyObjectProxy content, int index, bool clear);

        /// <summary>
        /// Loads resource dictionary.
        /// </summary>
        /// <param name="resourceDictionary">The resource dictionary.</param>
        void LoadResourceDictionary(Uri resourceDictionary);

        /// <summary>
        /// Requests the shutdown.
        /// </summary>
        /// <param name="exitCode">The exit code.</param>
        void RequestShutdown(int exitCode);

        /// <summary>
        /// Sets the data context.
        /// </summary>
        /// <param name="frameworkElement">The framework element.</param>
        /// <param name="propertyBag">The property bag.</param>
        void SetDataContext(FrameworkElement frameworkElement, IPropertyBagProxy propertyBag);

        //Keyboards

        /// <summary>
        /// Inserts the specified value in the currently selected textbox.
        /// </summary>
        /// <param name="value">The value.</param>
        void KeyboardInsert(string value);

        /// <summary>
        /// Sets the edit state.
        /// </summary>
        /// <param name="state">The state.</param>
        void KeyboardSetEditState(KeyboardEditState state);

        /// <summary>
        /// Controls the move cursor right.
        /// </summary>
        /// <param name="numCharacters">The num characters.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlMoveCursorRight(int numCharacters);

        /// <summary>
        /// Controls the move cursor left.
        /// </summary>
        /// <param name="numCharacters">The num characters.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlMoveCursorLeft(int numCharacters);

        /// <summary>
        /// Controls the move cursor up.
        /// </summary>
        /// <param name="numLines">The num lines.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlMoveCursorUp(int numLines);

        /// <summary>
        /// Controls the move cursor down.
        /// </summary>
        /// <param name="numLines">The num lines.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlMoveCursorDown(int numLines);

        /// <summary>
        /// Controls the backspace.
        /// </summary>
        /// <param name="numCharacters">The num characters.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlBackspace(int numCharacters);

        /// <summary>
        /// Controls the reverse sign.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlReverseSign();

        /// <summary>
        /// Controls the discard changes.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlDiscardChanges();

        /// <summary>
        /// Controls hide of the keyboard.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlHide();

        /// <summary>
        /// Controls hiding of the keyboard long press popup, if a popup is open.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlHideLongPressPopup();

        /// <summary>
        /// Controls the setting of the screen height that is available to the
        /// keyboard. The keyboards show best at a height of 390.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlSetScreenHeight(int height);

        /// <summary>
        /// Stops the keyboard from handling keys and handles key forwarding.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlSuspend();

        /// <summary>
        /// Starts the keyboard handling keypresses.
        /// </summary>
        /// <returns>Success of operation</returns>
        bool KeyboardControlResume();

        //keyboard control command that sets the text to redraw keyboard when static/buttonless keyboard
        //has a text box in the middle of a form
        /// <summary>
        /// Sets the keyboard text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Success of operation</returns>
        bool KeyboardControlSetText(string text);

        /// <summary>
        /// Enables keyboard key press sounds.
        /// </summary>
        /// <param name="soundResource">The sound resource.</param>
        void KeyboardEnableKeyPressSound(byte[] soundResource);

        /// <summary>
        /// Disables keyboard key press sounds.
        /// </summary>
        void KeyboardDisableKeyPressSound();

        /// <summary>
        /// Gets the parameter from the HorizontalOffset_ControlUniqueName property. 
        /// 
        /// This property holds the current horizontal scroll position of the ScrollViewer
        /// </summary>
        /// <param name="uniqueName">Unique name of ScrollViewer</param>
        /// <returns></returns>
        float GetHorizontalScrollOffset(string uniqueName);

        /// <summary>
        /// Gets the parameter from the VerticalOffset_ControlUniqueName property. 
        /// 
        /// This property holds the current vertical scroll position of the ScrollViewer
        /// </summary>
        /// <param name="uniqueName">Unique name scroll viewer</param>
        /// <returns></returns>
        float GetVerticalScrollOffset(string uniqueName);

        /// <summary>
        /// Scrolls to the specified horizontal position. 
        /// 
        /// Should be used in conjunction with GetHorizontalScrollOffset. 
        /// 
        /// This updates the property and does not return a value.
        /// </summary>
        /// <param name="uniqueName">The name of the scroll viewer</param>
        /// <param name="horizontalOffset">the new position</param>
        void ScrollToHorizontalOffset(string uniqueName, float horizontalOffset);

        /// <summary>
        /// Scrolls to the specified vertical position. 
        /// 
        /// Should be used in conjunction with GetVerticalScrollOffset. 
        /// 
        /// This updates the property and does not return a value.
        /// </summary>
        /// <param name="uniqueName">The name of the scroll viewer</param>
        /// <param name="verticalOffset">the new position</param> 
        void ScrollToVerticalOffset(string uniqueName, float verticalOffset);

        /// <summary>
        /// Scrolls to the specified item in the ltistbox. 
        /// 
        /// This updates the property and does not return a value.
        /// </summary>
        /// <param name="listBoxName">The name of the list box</param>
        /// <param name="itemIndex">index of item to scroll to</param>
        void ListBoxScrollIntoView(string listBoxName, int itemIndex);

        //Dispatcher
        
        /// <summary>
        /// Suspends the dispatcher so that no messages are dispatched
        /// </summary>
        void SuspendDispatching();
        
        /// <summary>
        /// Resumes the dispatcher if it has been suspended
        /// </summary>
        void ResumeDispatching();

        /// <summary>
        /// Dispatches a message and returns immediately
        /// </summary>
        /// <param name="operation"></param>
        void DispatcherPost(DispatcherOperation operation);

        /// <summary>
        /// Dispatches a message and return the result
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        object DispatcherSend(DispatcherOperation operation);

        /// <summary>
        /// Returns true if calling thread has access to object
        /// </summary>
        /// <returns></returns>
        bool DispatcherCheckAccess();

        /// <summary>
        /// Gets the selected item from the presented keyboard.
        /// </summary>
        /// <returns>The tag of the selected item or null if no item is selected.</returns>
        string KeyboardGetSelectedItem();
    }
}
