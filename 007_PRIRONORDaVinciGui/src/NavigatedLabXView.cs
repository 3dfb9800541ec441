namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Define the LabX view currently navigated to
    /// </summary>
    public enum NavigatedLabXView {
        /// <summary>
        /// the LabX content view
        /// </summary>
        Content,

        /// <summary>
        /// the LabX Login view
        /// </summary>
        Login,

        /// <summary>
        /// no LabX view navigated to - This might be the case when LabX navigates between two LabX views.
        /// </summary>
        None
    }
}
