/*
 * Bundles what starting a workflow yields: the dosing workflow validation errors and the sample
 * changer status, both set once in the constructor and read-only afterwards.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.Devices.SampleChanger;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    public class WorkflowStartResult
    {
        /// <summary>
        /// Stores the errors sequence as given, with no copy and no null check in this class.
        /// </summary>
        public WorkflowStartResult(IEnumerable<DosingWorkflowValidationError> dosingWorkflowValidationErrors, SampleChangerStatus sampleChangerStatus)
        {
            DosingWorkflowValidationErrors = dosingWorkflowValidationErrors;
            SampleChangerStatus = sampleChangerStatus;
        }
        public IEnumerable<DosingWorkflowValidationError> DosingWorkflowValidationErrors { get; private set; }

        public SampleChangerStatus SampleChangerStatus { get; private set; }
    }
}
