namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;

    /// <summary>
    /// The label data adapter interface.
    /// </summary>
    /// <typeparam name="TLabelFieldId">
    /// enum representing label fields
    /// </typeparam>
    public interface ILabelDataAdapter<TLabelFieldId> : ILabelData<TLabelFieldId>
        where TLabelFieldId : struct, IConvertible
    {
        #region Public Properties

        /// <summary>
        /// Gets the label configuration.
        /// </summary>
        ILabelConfiguration<TLabelFieldId> LabelConfiguration { get; }

        #endregion
    }
}
