/*
 * Turns a batch of door calculation properties into a sequence of door action calculation results
 * in one call.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IDoorActionsCalculator
    {
        IEnumerable<DoorActionCalculationResult> CalculateDoorActions(IEnumerable<DoorCalculationProperties> doorCalculationProperties);
    }
}
