//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary />
    public interface IActivatableViewModel
    {
        /// <summary />
        bool IsActive { get; }

        /// <summary />
        void Activate();

        /// <summary />
        void Deactivate();
    }
}
