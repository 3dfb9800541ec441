namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;

    /// <summary>
    /// The label data interface.
    /// </summary>
    /// <typeparam name="TLabelFieldId">
    /// enum representing label fields
    /// </typeparam>
    public interface ILabelData<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        #region Public Methods and Operators

        /// <summary>
        /// Gets the label text for the specified field.
        /// </summary>
        /// <param name="textFieldId">
        /// The text field to query the label text for.
        /// </param>
        /// <param name="printVariables">
        /// The printVariables variable.
        /// </param>
        /// <returns>
        /// The label text for the specified field.
        /// </returns>
        string GetFieldValue(TLabelFieldId textFieldId, LabelPrintVariables printVariables);

        /// <summary>
        /// Gets the field description for the specified text field - for printing.
        /// </summary>
        /// <param name="textFieldId">
        /// The text field id.
        /// </param>
        /// <returns>
        /// The field description or null if there is no description for the specified field.
        /// </returns>
        string GetFieldLabel(TLabelFieldId textFieldId);

        #endregion
    }
}
