/*
 * Turns a key press and where it came from into a door automation trigger and raises
 * DoorAutomationRequested with it. DoorRight and DoorLeft map to the hard-key triggers. Door maps
 * to Device when it comes from a switch and to SmartView from any other source. With no subscriber
 * attached, nothing is raised and no key is checked.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    public class CommandExecutionHandler : IDoorAutomationTrigger, ICommandExecutionHandler
    {
        public event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;

        public void ExecuteCommand(Key key, RequestSource requestSource)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and Invoke cannot cause a null reference.
            var handler = DoorAutomationRequested;
            if (handler != null)
            {
                if (key == Key.DoorRight)
                {
                    handler.Invoke(this, new DoorAutomationTriggerEventArgs(DoorTrigger.HardKeyRight));
                    return;
                }
                if (key == Key.DoorLeft)
                {
                    handler.Invoke(this, new DoorAutomationTriggerEventArgs(DoorTrigger.HardKeyLeft));
                    return;
                }
                // Only the three door keys are handled. Any other key throws, but only while a
                // subscriber exists.
                if (key != Key.Door)
                {
                    throw new NotImplementedException("New Key is not yet implemented.");
                }
                // Every source other than Switch falls through to the SmartView trigger below.
                if (requestSource == RequestSource.Switch)
                {
                    handler.Invoke(this, new DoorAutomationTriggerEventArgs(DoorTrigger.Device));
                    return;
                }
                handler.Invoke(this, new DoorAutomationTriggerEventArgs(DoorTrigger.SmartView));
            }
        }
    }
}
