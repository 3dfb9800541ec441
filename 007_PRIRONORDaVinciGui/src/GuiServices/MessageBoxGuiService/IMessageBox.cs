//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui.GuiServices.MessageBoxGuiService
{
    /// <summary />
    public interface IMessageBox
    {
        /// <summary />
        Guid Guid { get; }

        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method from its character.")]
        string GetViewKey();

        /// <summary />
        MessageBoxType MessageBoxType { get; }

        /// <summary />
        void Show(Action hideCallback);

        /// <summary />
        void Hide();

        /// <summary />
        bool IsBusyIndicatorShown { get; }

        /// <summary />
        void HandleHideWorkaction();
    }
} 
