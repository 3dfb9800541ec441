namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Describe the content area navigation transition type.
    /// </summary>
    public enum NavigationTransitionType
    {
        /// <summary>
        /// No transition type
        /// </summary>
        None,

        /// <summary>
        /// Displays the incoming content whilst the outgoing content continues to stay 
        /// visible (content typically does not move but is revealed).
        /// </summary>
        Incoming,

        /// <summary>
        /// Displays the incoming content whilst the outgoing content is moved offscreen 
        /// (content will typically animate downwards or to the side to move out of the 
        /// content area)
        /// </summary>
        Outgoing
    }
}
