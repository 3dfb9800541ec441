/*
 * Holds the dosing duration in whole, unsigned seconds and the loadcell main result, both fixed at
 * construction.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;


namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class DosingProcessResult
    {
        public DosingProcessResult(uint dosingDurationInS, MainResult mainResult)
        {
            DosingDurationInS = dosingDurationInS;
            MainResult = mainResult;
        }

        public uint DosingDurationInS { get; private set; }
        public MainResult MainResult { get; private set; }
    }
}
