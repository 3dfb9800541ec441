using System;

using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Defines the contract for a routine test factory which creates powder dosing tests.
    /// </summary>
    public interface IPowderDosingTestFactory
    {
        /// <summary>
        /// Creates a new powder dosing test for the specified dosing head.
        /// </summary>
        /// <param name="dosingHeadId">Unique id of the dosing head.</param>
        /// <param name="onPowderDosingTestCreated">Callback invoked once the powder dosing test creation is completed.</param>
        void CreatePowderDosingTestAsync(Guid dosingHeadId, AsyncCallback<PowderDosingTest> onPowderDosingTestCreated);
    }
}
