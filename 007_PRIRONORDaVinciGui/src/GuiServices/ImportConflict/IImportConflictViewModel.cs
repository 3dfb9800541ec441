//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Gui.GuiServices.Communication;

namespace PRIRONOR.DaVinci.Gui.GuiServices.ImportConflict
{
    /// <summary />
    public interface IImportConflictViewModel
    {
        /// <summary />
        void ShowMethodConflict(string methodName, Action<Workaction, bool> hideCallback);

        /// <summary />
        void ShowNetworkConflict(NetworkConflictData importedData, NetworkConflictData existingData, Action<Workaction, NetworkConflictData> hideCallback);

        /// <summary />
        void ShowMethodsWithMissingToleranceProfiles(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback);

        /// <summary />
        void ShowMethodsWhichAreIncompatibleWithToleranceProfiles(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback);

        /// <summary />
        void ShowMethodsIncompatibleWithBalanceType(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback);

        /// <summary />
        void ShowMethodsWithNoLicenseOnTargetDevice(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback);

        /// <summary />
        void ShowLftStartupMethodNotOverwritten(string lftStartupMethodName, Action<Workaction> hideCallback);

        /// <summary />
        void ShowNoMethodsImportedConflict(Action<Workaction> hideCallback);

        /// <summary />
        void ShowMethodsNotAddedBecauseOfActiveMethodLimit(IEnumerable<string> methodsWithConflicts, Action<Workaction> hideCallback);

        /// <summary />
        void Leave();
    }
} 
