namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// State of the import and export wizard
    /// </summary>
    public enum ImportExportState
    {
        /// <summary>Import and export wizard is in not active state</summary>
        None,

        /// <summary>
        /// Access type is selected.
        /// </summary>
        ImportExportSelection,

        /// <summary>
        /// State where export option is selected
        /// </summary>
        ExportSelection,

        /// <summary>
        /// State where file service options are presented for export
        /// </summary>
        ExportFileServiceOptions,

        /// <summary>
        /// Back was pressed in the service options state
        /// </summary>
        ExportFileServiceOptionsBack,

        /// <summary>
        /// State where the file access is specified for export
        /// </summary>
        ExportFileAccess,

        /// <summary>
        /// Back was pressed in the file access state
        /// </summary>
        ExportFileAccessBack,

        /// <summary>
        /// State where file service options are presented for import
        /// </summary>
        ImportFileServiceOptions,

        /// <summary>
        /// Back was pressed in the service options state for import
        /// </summary>
        ImportFileServiceOptionsBack,

        /// <summary>
        /// States where the file access is specified for import
        /// </summary>
        ImportFileAccess,

        /// <summary>
        /// State where import and skip areas are selected
        /// </summary>
        ImportAreaSelection,

        /// <summary>
        /// State where the import strategy is selected for methods
        /// </summary>
        ImportMethodImportStrategy,

        /// <summary>
        /// State where the methods for import are selected
        /// </summary>
        ImportMethodSelection,

        /// <summary>
        /// State where the import is running.
        /// </summary>
        ImportImporting,

        /// <summary>
        /// State where the login is shown to access the file storage for the export
        /// </summary>
        ExportFileAccessLogin,

        /// <summary>
        /// State where back was clicked in the login shown to access the file storage for the export
        /// </summary>
        ExportFileAccessLoginBack,

        /// <summary>
        /// State where the test login is shown to access the file storage for the export
        /// </summary>
        ExportFileAccessTestLogin,

        /// <summary>
        /// State where the login is shown to access the file storage for the import
        /// </summary>
        ImportFileAccessLogin,

        /// <summary>
        /// State where back was clicked in the login shown to access the file storage for the import
        /// </summary>
        ImportFileAccessLoginBack
    }
}
