namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System.Collections.Generic;

    /// <summary>
    /// Validation handler invoked by the dosing step executor.
    /// </summary>
    /// <returns>All validation errors.</returns>
    public delegate IEnumerable<DosingWorkflowValidationError> ValidationHandler();
}
