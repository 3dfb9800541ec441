/*
 * Permission check per operation, with an event raised when the current permissions change.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    public interface IAuthorization
    {
        event EventHandler CurrentPermissionsChanged;

        bool IsPermitted(Operation operation);
    }
}
