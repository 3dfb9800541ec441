using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a delegate for persisting dosing results.
    /// </summary>
    /// <param name="staticDetectionResult">The result of static detection step.</param>
    /// <param name="dosingProcessResult">The dosing value produced by the dosing process.</param>
    /// <param name="onDosingResultPersisted">The callback given by caller for reporting the result of the asynchronous operation.</param>
    public delegate void PersistDosingResult(StaticDetectionResult? staticDetectionResult, DosingProcessResult dosingProcessResult, AsyncCallback onDosingResultPersisted);
}
