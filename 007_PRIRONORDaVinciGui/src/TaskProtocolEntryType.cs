namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Classification for a TaskProtocolEntry.
    /// </summary>
    public enum TaskProtocolEntryType {
        /// <summary>
        /// The kind values 3 and 4, the batch statistics, have no member here.
        /// </summary>
        WeighingItem,
        WeighingTaskProcess,
        Statistics
    }
}
