namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Defines optional detailed kinds of protocol entries.
    /// </summary>
    public enum TaskProtocolEntryKind {
        /// <summary>
        /// Names mirror TaskProtocolEntryType, whose single Statistics appears here as three kinds.
        /// </summary>
        WeighingItem,
        WeighingTaskProcess,
        TaskStatistics,
        Batch1Statistics,
        Batch2Statistics
    }
}
