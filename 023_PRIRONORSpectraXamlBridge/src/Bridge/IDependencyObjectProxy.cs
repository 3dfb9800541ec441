namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Represents a proxy on the back-end implementation of a DependencyObject
    /// instance.
    /// </summary>
    internal interface IDependencyObjectProxy : IBridgeProxy
    {
        /// <summary>
        /// Gets the name of the dependency object proxy.
        /// </summary>
        /// <value>The name of the dependency object proxy.</value>
        string Name { get; }

        /// <summary>
        /// Invokes the event with the given name.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="args">The args.</param>
        void InvokeEvent(string eventName, params object[] args);
    }
}
