namespace PRIRONOR.DaVinci.Gui {

    /// <summary>
    /// Shows how a precise report part is addressed 
    /// </summary>
    public enum ProtocolPartUsage {
        /// <summary>
        /// There are no explicit values, so reordering these members changes their numbers.
        /// </summary>
        CheckBox,
        ProtocolTitleTextBox,
        SettingsGroupTitle
    }
}
