/*
 * Validates a dosing job array, giving a start response, and validates a vial name, giving a
 * string result.
 */
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    public interface IDosingJobListValidator
    {
        StartExecuteDosingJobListAsyncResponse ValidateDosingJobList(DosingJob[] dosingJobList);

        string ValidateVialName(string vialName);
    }
}
