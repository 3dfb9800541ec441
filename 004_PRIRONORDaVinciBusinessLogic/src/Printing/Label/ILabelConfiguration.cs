namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The label configuration interface.
    /// </summary>
    /// <typeparam name="TLabelFieldId">
    /// enum representing label fields
    /// </typeparam>
    public interface ILabelConfiguration<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        #region Public Properties

        /// <summary>
        /// Gets the number of text fields that are supported by this label type.
        /// </summary>
        int MaxTextFields
        {
            // Upper bound for the index passed to GetTextFieldId and SetTextFieldId. It is fixed
            // by the label type and has no setter, so callers cannot grow it.
            get;
        }

        /// <summary>
        ///  Gets the number of barcode fields that are supported by this label type.
        /// </summary>
        int MaxBarcodeFields
        {
            // Upper bound for the index passed to GetBarcodeFieldId and SetBarcodeFieldId. It is
            // kept separate from the text field count, so the two ranges are checked
            // independently.
            get;
        }

        /// <summary>
        /// The number of copies to print.
        /// </summary>
        int LabelPrintCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether label should be printed automatically.
        /// </summary>
        bool AutomaticLabel { get; set; }

        /// <summary>
        /// Gets the text <see cref="LabelFieldId" /> at the specified index.
        /// </summary>
        TLabelFieldId GetTextFieldId(int index);

        /// <summary>
        /// Sets the text <see cref="LabelFieldId" /> at the specified index.
        /// </summary>
        void SetTextFieldId(int index, TLabelFieldId fieldId);

        /// <summary>
        /// Gets the barcode <see cref="LabelFieldId" /> at the specified index.
        /// </summary>
        TLabelFieldId GetBarcodeFieldId(int index);

        /// <summary>
        /// Sets the barcode <see cref="LabelFieldId" /> at the specified index.
        /// </summary>
        void SetBarcodeFieldId(int index, TLabelFieldId fieldId);

        /// <summary>
        /// Gets or sets the <see cref="LabelTemplateId"/>.
        /// </summary>
        LabelTemplateId? TemplateId { get; set; }

        /// <summary>
        /// Returns the text field <see cref="LabelTemplateId"/>.
        /// </summary>
        int TemplateTextFieldsCount { get; }

        /// <summary>
        /// Returns the Barcode field dimension.
        /// </summary>
        int TemplateBarcodeDimensionCount { get; }

        /// <summary>
        /// Null means no delimiter is set. Whether a value came from the user is reported
        /// separately by IsBarcodeDelimiterUserDefined, so a non-null value alone does not tell the
        /// two cases apart.
        /// </summary>
        char? BarcodeDelimiter { get; set; }

        /// <summary>
        /// Read-only. It separates a delimiter chosen by the user from one supplied otherwise, and
        /// callers must not infer this from BarcodeDelimiter being non-null.
        /// </summary>
        bool IsBarcodeDelimiterUserDefined { get; }

        /// <summary>
        /// Gets the available fields.
        /// </summary>
        ReadOnlyCollection<TLabelFieldId> AvailableFields { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns>
        /// The clone.
        /// </returns>
        ILabelConfiguration<TLabelFieldId> Clone();

        #endregion
    }
}
