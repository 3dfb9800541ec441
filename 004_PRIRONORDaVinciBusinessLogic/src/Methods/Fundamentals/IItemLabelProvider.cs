/*
 * Holds the label configuration for an item, keyed by label field IDs.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;

    public interface IItemLabelProvider
    {
        ILabelConfiguration<LabelFieldId> ItemLabel { get; set; }
    }
}
