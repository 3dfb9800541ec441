/*
 * Turns terminal key presses into actions for a production terminal. The public Execute logs the
 * request and queues the private Execute on a worker. When it runs, the private Execute drops keys
 * found in the cancel list. Otherwise it shows a critical message box for refused functions,
 * starts a loadcell tare, or toggles the doors a key covers. Start must run before anything else,
 * because it fills the door service, loadcell, message box service and worker fields that every
 * other path uses. A shared lock guards replacing and checking the cancel list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution
{
    public class CommandServiceProductionTerminal : ICommandService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommandServiceProductionTerminal));
        /// <summary>
        /// The target value given to every door when several doors are opened at once in OpenDoor.
        /// </summary>
        private const int FullOpenPosition = 100;

        private ILoadcell _loadcell;
        private IDoorService _doorService;
        private IMessageBoxGuiService _messageBoxGuiService;
        private IWorker _guiWorker;
        /// <summary>
        /// Keys whose queued execution is skipped. The setter replaces the whole sequence, and the
        /// check reads it under _lock. Null means nothing is canceled.
        /// </summary>
        private volatile IEnumerable<Key> _cancelExecution = new List<Key>();
        private readonly object _lock = new object();


        public void Start()
        {
            _doorService = ServiceLocator.Default.GetInstance<IDoorService>();
            _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            // The worker is resolved by the name "GuiWorker", and every key task is handed to it.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
        }

        public IEnumerable<Key> CancelExecution
        {
            get { return _cancelExecution; }
            // The sequence is stored as given, not copied. To change the cancel set, assign a new
            // sequence.
            set
            {
                lock (_lock)
                {
                    _cancelExecution = value;
                }
            }
        }

        public void Execute(Key key, RequestSource source)
        {
            Log.DebugFormat("Execute key {0} from source {1}.", key, source);
            // The cancel check happens when the task runs, not when it is queued. A cancel list
            // set in between therefore still stops the key.
            _guiWorker.DoTask(() => Execute(key));
        }

        private void Execute(Key key)
        {
            // Only the cancel check is locked. The switch runs outside the lock, so a tare or door
            // call does not block the CancelExecution setter.
            lock (_lock)
            {
                if (_cancelExecution != null && _cancelExecution.Contains(key))
                {
                    Log.DebugFormat("Execution of Key {0} is canceled", key);
                    return;
                }
            }

            Log.DebugFormat("Execute key {0}.", key);

            // Only Tare and the three door keys do real work. Every other listed key shows a
            // Production error box. An unlisted key throws ArgumentOutOfRangeException on the
            // worker.
            switch (key)
            {
                case Key.TopFlyIn:
                    ProductionTerminalError("Top Fly-In function is not available in production terminal!");
                    break;

                case Key.RightFlyIn:
                    ProductionTerminalError("Right Fly-In function is not available in production terminal!");
                    break;

                case Key.LeftFlyIn:
                    ProductionTerminalError("Left Fly-In function is not available in production terminal!");
                    break;

                case Key.Standby:
                    OnHandleStandby();
                    break;

                case Key.PowerOn:
                    OnHandlePowerOn();
                    break;

                case Key.Tare:
                    OnHandleTare();
                    break;

                case Key.Zero:
                    ProductionTerminalError("Zero function is not available in production terminal!");
                    break;

                case Key.Home:
                    ProductionTerminalError("Home function is not available in production terminal!");
                    break;

                case Key.DoorRight:
                    ToggleDoor(Key.DoorRight);
                    break;

                case Key.DoorLeft:
                    ToggleDoor(Key.DoorLeft);
                    break;

                case Key.DoorOpenTop:
                    ToggleDoor(Key.DoorOpenTop);
                    break;

                case Key.Add:
                    ProductionTerminalError("Add result function is not available in production terminal!");
                    break;

                default:
                    throw new ArgumentOutOfRangeException("key");
            }
        }

        private void OnHandleStandby()
        {
            ProductionTerminalError("Standby function is not available in production terminal!");
        }

        private void OnHandlePowerOn()
        {
            ProductionTerminalError("PowerOn is not available in production terminal!");
        }

        private void OnHandleTare()
        {
            try
            {
                _loadcell.StartTare(null, Initiator.User);
            }
            catch (SpectraException ex)
            {
                // OperationRefusedException gets the busy text, and any other SpectraException
                // gets the generic text. Exceptions of other types are not caught here.
                string content = ex is OperationRefusedException ? "Cannot execute tare! Loadcell is busy" : "Error while taring";
                HandleError("Tare error", content, ex);
            }
        }

        /// <summary>
        /// The affected doors are opened only when every one reports Closed. If any is in another
        /// state, all of them are closed. Example: Left open and UpperLeft closed leads to both
        /// being closed.
        /// </summary>
        private void ToggleDoor(Key doorKey)
        {
            var availableDoors = _doorService.AvailableDoors.ToList();
            if (!availableDoors.Any())
            {
                ShowInformationMessageBox("Door not available", "The automatic door is not available.");
                return;
            }

            var affectedDoors = GetAffectedDoors(doorKey);

            // An empty list is possible, for example DoorOpenTop when more than the radial door is
            // available, and the key then does nothing.
            if (!affectedDoors.Any())
            {
                return;
            }

            var allClosed = affectedDoors.All(door => _doorService.GetDoorStatus(door) == Devices.Door.Generated.Status.Closed);
            if (allClosed)
            {
                OpenDoor(doorKey, affectedDoors);
            }
            else
            {
                _doorService.Close(affectedDoors);
            }
        }

        private void OpenDoor(Key doorKey, List<DoorIdentifier> affectedDoors)
        {
            // For a lone radial door, only DoorLeft opens it to the left. DoorRight and
            // DoorOpenTop both open it to the right.
            if (ContainsOnlyRadialDoor(affectedDoors))
            {
                if (doorKey == Key.DoorLeft)
                {
                    _doorService.OpenRadialLeft();
                }
                else
                {
                    _doorService.OpenRadialRight();
                }
            }
            else
            {
                // Each door maps to FullOpenPosition, so Left and UpperLeft become {Left: 100,
                // UpperLeft: 100}.
                var targets = affectedDoors.ToDictionary(identifier => identifier, identifier => FullOpenPosition);
                _doorService.Open(targets);
            }
        }

        private static bool ContainsOnlyRadialDoor(List<DoorIdentifier> affectedDoors)
        {
            return affectedDoors.Count == 1 && affectedDoors.Contains(DoorIdentifier.Radial);
        }

        /// <summary>
        /// When only the radial door is available, every door key maps to it. Otherwise the left
        /// and right sets both include LowerCenter, so either key toggles it. Any other key gets an
        /// empty list.
        /// </summary>
        private List<DoorIdentifier> GetAffectedDoors(Key doorKey)
        {
            if (IsRadialDoor)
            {
                return _doorService.AvailableDoors.Where(identifier => identifier == DoorIdentifier.Radial).ToList();
            }

            if (doorKey == Key.DoorLeft)
            {
                return _doorService.AvailableDoors
                    .Where(identifier => identifier == DoorIdentifier.UpperLeft ||
                                         identifier == DoorIdentifier.Left ||
                                         identifier == DoorIdentifier.LowerCenter).ToList();
            }
            if (doorKey == Key.DoorRight)
            {
                return _doorService.AvailableDoors
                    .Where(identifier => identifier == DoorIdentifier.UpperRight ||
                                         identifier == DoorIdentifier.Right ||
                                         identifier == DoorIdentifier.LowerCenter).ToList();
            }

            return new List<DoorIdentifier>();
        }

        private void ProductionTerminalError(string content)
        {
            HandleError("Production", content, null);
        }

        /// <summary>
        /// Both error paths log at debug level and show a critical box with a single Close action.
        /// A passed exception adds its message to the log line only.
        /// </summary>
        private void HandleError(string title, string content, Exception ex)
        {
            if (ex == null)
            {
                Log.Debug(content);
            }
            else
            {
                Log.DebugFormat(content + ": {0}", ex.Message);
            }

            _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Critical, null, new[] { Workaction.Close }, content, null);
        }

        private void ShowInformationMessageBox(string title, string content)
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Information, null, new[] { Workaction.Close }, content, null);
        }

        /// <summary>
        /// True only when exactly one door is available and it is the radial door. It queries
        /// AvailableDoors again on each read.
        /// </summary>
        private bool IsRadialDoor
        {
            get
            {
                var availableDoors = _doorService.AvailableDoors.ToList();
                return availableDoors.Count == 1 && availableDoors[0] == DoorIdentifier.Radial;
            }
        }
    }
}
