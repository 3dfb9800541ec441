//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Export
{
    /// <summary>
    /// This is a shadow class which contains the data of a group which is editable.
    /// </summary>
    public interface IEditableGroup : IGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// The persistent version of the group edited.
        /// </summary>
        IGroup PersistentGroup { get; }
    }
}
