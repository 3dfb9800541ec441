/*
 * Purges the head on the dosing module. Head data can be validated, with errors returned as a
 * list, and a purge runs for a given duration, reports a nullable abort reason and can be
 * cancelled. The service is told when a head connects to or leaves the dosing module, and
 * IsPurgingAvailableChanged announces changes to IsPurgingAvailable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public interface IDosingHeadPurgeService
    {
        event EventHandler IsPurgingAvailableChanged;

        bool IsPurgingAvailable { get; }
        bool IsConfigurationAllowed { get; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ValidateDosingHeadData(AsyncCallback<List<DosingWorkflowValidationError>> onDataValidated);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Purge(int duration, AsyncCallback<PurgeProcessAbortReason?> onPurgeFinished);

        void CancelPurge();

        void HandleDosingHeadConnectedOnDosingModule(Guid dosingHeadId);

        void HandleDosingHeadDisconnectedFromDosingModule();
    }
}
