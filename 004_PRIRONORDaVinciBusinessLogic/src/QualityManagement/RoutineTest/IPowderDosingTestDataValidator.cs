using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Defines the contract for a validator of powder dosing test data.
    /// </summary>
    public interface IPowderDosingTestDataValidator
    {
        /// <summary>
        /// Performs validation checks for the data of all powder dosing test <see cref="PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHead">heads</see>.
        /// </summary>
        /// <param name="powderDosingTest">The powder dosing test to validate.</param>
        /// <returns>
        /// An enumeration containing a validation error value for each one of the
        /// powder dosing test's heads where the respective head data is invalid.
        /// If the powder dosing test's data is valid, the enumeration is empty.
        /// </returns>
        IEnumerable<PowderDosingTestDataValidationError> ValidatePowderDosingTestHeadData(PowderDosingTest powderDosingTest);
    }
}
