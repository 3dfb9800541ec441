/*
 * Per-user preferences holding the interface language, with change notification.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    public interface IUserSettings : INotifyPropertyChanged
    {
        Language Language { get; set; }
    }
}
