namespace PRIRONOR.DaVinci.Gui
{
    public partial class ServiceWorkScreenViewModel
    {
        /// <summary>
        /// Places the test weight: the dosing pin is moved down (as the routine test's
        /// PlaceWeight does).
        /// </summary>
        private void HandlePlaceWeightCommand()
        {
            MoveDosingPin((reservationId, callback) => _dosingModuleService.MovePinDown(reservationId, callback));
        }

        /// <summary>
        /// Removes the test weight: the dosing pin is moved up.
        /// </summary>
        private void HandleRemoveWeightCommand()
        {
            MoveDosingPin((reservationId, callback) => _dosingModuleService.MovePinUp(reservationId, callback));
        }
    }
}
