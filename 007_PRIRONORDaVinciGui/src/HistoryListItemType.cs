//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Specifies all types of items which may show up in a history list. These types are independent from the actual payload told which history list.
    /// </summary>
    public enum HistoryListItemType
    {
        /// <summary>
        /// Normal data item
        /// </summary>
        DataItem,
        /// <summary>
        /// Data item which is invalid 
        /// </summary>
        InvalidDataItem,
        /// <summary>
        /// An item to show a "Previous button" in a history list.
        /// </summary>
        PreviousButtonItem,
        /// <summary>
        /// An item to show a "Next button" in a history list.
        /// </summary>
        NextButtonItem
    }
}
