/*
 * Contract to start the service and to execute keys by source; CancelExecution holds a settable
 * collection of keys.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public interface ICommandService
    {
        void Execute(Key key, RequestSource source);
        void Start();

        IEnumerable<Key> CancelExecution { get; set; }
    }
}
