using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Extends the ISicsCommandAction for Interface-Send- and
    /// Cancel-Commands
    /// </summary>
    public interface ISicsCommandActionWithDependencies : ISicsCommandAction
    {
        /// <summary>
        /// Because the parameter uses params, callers can pass several cancelable actions in one
        /// call, or none.
        /// </summary>
        void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions);
    }
}
