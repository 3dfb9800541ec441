/*
 * Routes position-control requests for five named devices to the controller that owns each one,
 * passing a fixed device index with every call. Three controllers are injected and kept for the
 * object's lifetime. The sample changer's controller is instead looked up among the connected USB
 * peripherals on every call, so it can appear or vanish between calls. Move, cancel, position and
 * capability requests each switch on the device, and a sample-changer request throws when no such
 * peripheral is found. The available-devices list is rebuilt from the controllers' availability
 * flags each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    public class PositionControlService : IPositionControlService
    {
        /// <summary>
        /// Each index selects the axis on the controller that owns the device. The puller (7) and
        /// the coupling pin (6) share the dosing-module controller and differ only by index.
        /// </summary>
        const int DosingLiftDeviceIndex = 5;
        const int DosingModuleCouplingPinDeviceIndex = 6;
        const int DosingModulePullerDeviceIndex = 7;
        const int SampleChangerDeviceIndex = 8;
        const int McpDeviceIndex = 9;

        readonly IPeripheralManager _peripheralManager;
        readonly IPositionController _dosingModulePositionController;
        readonly IPositionController _dosingLiftPositionController;
        readonly IPositionController _mcpPositionController;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "mcp")]
        public PositionControlService(IPositionController dosingModulePositionController, IPositionController dosingLiftPositionController, IPositionController mcpPositionController, IPeripheralManager peripheralManager)
        {
            // A null argument fails here at construction, so the methods below use these fields
            // without further null checks.
            _dosingModulePositionController = dosingModulePositionController.ThrowIfNull("dosingModulePositionController");
            _dosingLiftPositionController = dosingLiftPositionController.ThrowIfNull("dosingLiftPositionController");
            _mcpPositionController = mcpPositionController.ThrowIfNull("mcpPositionController");
            _peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
        }

        /// <summary>
        /// Returns null when no connected USB peripheral has the sample-changer type, or when the
        /// matching peripheral is not an IPositionController, because of the as cast.
        /// SingleOrDefault throws if more than one sample changer is connected.
        /// </summary>
        IPositionController GetSampleChangerPositionController()
        {
            return _peripheralManager.ConnectedUsbPeripherals.SingleOrDefault(p => p.PeripheralType == PeripheralType.SampleChanger) as IPositionController;
        }

        public void MoveToAbsolutePosition(PositionControlDevice device, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback)
        {
            // Apart from the coupling-pin shortcut, this method only dispatches: it neither waits
            // for the move nor invokes the callback itself.
            switch (device)
            {
                case PositionControlDevice.DosingModulePuller:
                    _dosingModulePositionController.MoveToAbsolutePosition(DosingModulePullerDeviceIndex, position, asyncCallback);
                    break;
                case PositionControlDevice.DosingModuleCouplingPin:
                    // Only the coupling pin gets this pre-check, and decimal equality is exact. A
                    // current position of 2.0 matches a target of 2, but 2.001 does not, so in
                    // that case the move command is still sent.
                    if (_dosingModulePositionController.GetCurrentPosition(DosingModuleCouplingPinDeviceIndex) == position)
                    {
                        //ako smo vec u zeljenoj poziciji, odmah javimo da je gotovo
                        if (asyncCallback != null)
                        {
                            // Reports Positioned with the requested position without sending any
                            // device command. With a null callback the request completes silently.
                            AsyncResult<MoveToAbsolutePositionResult>.NotifyCompleted(asyncCallback, new MoveToAbsolutePositionResult(MoveToAbsolutePositionStatus.Positioned, position));
                        }
                        break;
                    }

                    _dosingModulePositionController.MoveToAbsolutePosition(DosingModuleCouplingPinDeviceIndex, position, asyncCallback);
                    break;
                case PositionControlDevice.DosingLift:
                    _dosingLiftPositionController.MoveToAbsolutePosition(DosingLiftDeviceIndex, position, asyncCallback);
                    break;
                case PositionControlDevice.SampleChanger:
                    // The controller is fetched fresh, so a sample changer plugged in or removed
                    // since the last call is noticed. The helper throws before the null value
                    // would be dereferenced.
                    var sampleChangerPositionController = GetSampleChangerPositionController();
                    ThrowSpectraExceptionIfSampleChangerNotAttached(sampleChangerPositionController);
                    sampleChangerPositionController.MoveToAbsolutePosition(SampleChangerDeviceIndex, position, asyncCallback);
                    break;
                case PositionControlDevice.Mcp:
                    _mcpPositionController.MoveToAbsolutePosition(McpDeviceIndex, position, asyncCallback);
                    break;
                default:
                    // Any enum value without a case ends here, including an integer cast to the
                    // enum that is not defined.
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        public void CancelMoveToAbsolutePosition(PositionControlDevice device, AsyncCallback<bool> asyncCallback)
        {
            // Cancel mirrors the move routing, so each device must map to the same controller and
            // index in both switches.
            switch (device)
            {
                case PositionControlDevice.DosingModulePuller:
                    _dosingModulePositionController.CancelMoveToAbsolutePosition(DosingModulePullerDeviceIndex, asyncCallback);
                    break;
                case PositionControlDevice.DosingModuleCouplingPin:
                    _dosingModulePositionController.CancelMoveToAbsolutePosition(DosingModuleCouplingPinDeviceIndex, asyncCallback);
                    break;
                case PositionControlDevice.DosingLift:
                    _dosingLiftPositionController.CancelMoveToAbsolutePosition(DosingLiftDeviceIndex, asyncCallback);
                    break;
                case PositionControlDevice.SampleChanger:
                    var sampleChangerPositionController = GetSampleChangerPositionController();
                    ThrowSpectraExceptionIfSampleChangerNotAttached(sampleChangerPositionController);
                    sampleChangerPositionController.CancelMoveToAbsolutePosition(SampleChangerDeviceIndex, asyncCallback);
                    break;
                case PositionControlDevice.Mcp:
                    _mcpPositionController.CancelMoveToAbsolutePosition(McpDeviceIndex, asyncCallback);
                    break;
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        /// <summary>
        /// Returns synchronously whatever the owning controller reports for that index. A missing
        /// sample changer throws instead of returning a default.
        /// </summary>
        public decimal GetCurrentPosition(PositionControlDevice device)
        {
            switch (device)
            {
                case PositionControlDevice.DosingModulePuller:
                    return _dosingModulePositionController.GetCurrentPosition(DosingModulePullerDeviceIndex);
                case PositionControlDevice.DosingModuleCouplingPin:
                    return _dosingModulePositionController.GetCurrentPosition(DosingModuleCouplingPinDeviceIndex);
                case PositionControlDevice.DosingLift:
                    return _dosingLiftPositionController.GetCurrentPosition(DosingLiftDeviceIndex);
                case PositionControlDevice.SampleChanger:
                    var sampleChangerPositionController = GetSampleChangerPositionController();
                    ThrowSpectraExceptionIfSampleChangerNotAttached(sampleChangerPositionController);
                    return sampleChangerPositionController.GetCurrentPosition(SampleChangerDeviceIndex);
                case PositionControlDevice.Mcp:
                    return _mcpPositionController.GetCurrentPosition(McpDeviceIndex);
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        /// <summary>
        /// The list is built anew on every read, so it reflects current availability. Devices
        /// always appear in the order puller, coupling pin, lift, sample changer, Mcp.
        /// </summary>
        public IEnumerable<PositionControlDevice> AvailableDevices
        {
            get
            {
                var availableDevices = new List<PositionControlDevice>();
                // Both dosing-module devices share one controller, so they are listed or left out
                // together.
                if (_dosingModulePositionController.IsAvailable)
                {
                    availableDevices.Add(PositionControlDevice.DosingModulePuller);
                    availableDevices.Add(PositionControlDevice.DosingModuleCouplingPin);
                }

                if (_dosingLiftPositionController.IsAvailable)
                {
                    availableDevices.Add(PositionControlDevice.DosingLift);
                }

                var sampleChangerPositionController = GetSampleChangerPositionController();
                // Unlike the other methods, this one skips a missing sample changer instead of
                // throwing. Callers can check this list to avoid the exception those methods
                // raise.
                if (sampleChangerPositionController != null && sampleChangerPositionController.IsAvailable)
                {
                    availableDevices.Add(PositionControlDevice.SampleChanger);
                }

                if (_mcpPositionController.IsAvailable)
                {
                    availableDevices.Add(PositionControlDevice.Mcp);
                }

                return availableDevices;
            }
        }

        /// <summary>
        /// Uses the same device-to-controller-and-index mapping as the move, cancel and position
        /// methods; any change to one switch must be made in all of them.
        /// </summary>
        public PositionControlCapabilities GetPositionControlDeviceCapabilities(PositionControlDevice device)
        {
            switch (device)
            {
                case PositionControlDevice.DosingModulePuller:
                    return _dosingModulePositionController.GetPositionControlCapabilities(DosingModulePullerDeviceIndex);
                case PositionControlDevice.DosingModuleCouplingPin:
                    return _dosingModulePositionController.GetPositionControlCapabilities(DosingModuleCouplingPinDeviceIndex);
                case PositionControlDevice.DosingLift:
                    return _dosingLiftPositionController.GetPositionControlCapabilities(DosingLiftDeviceIndex);
                case PositionControlDevice.SampleChanger:
                    var sampleChangerPositionController = GetSampleChangerPositionController();
                    ThrowSpectraExceptionIfSampleChangerNotAttached(sampleChangerPositionController);
                    return sampleChangerPositionController.GetPositionControlCapabilities(SampleChangerDeviceIndex);
                case PositionControlDevice.Mcp:
                    return _mcpPositionController.GetPositionControlCapabilities(McpDeviceIndex);
                default:
                    throw new InvalidOperationException("Unknown device: " + device);
            }
        }

        /// <summary>
        /// Shared guard for every sample-changer branch. Its SpectraUnavailableResourceException
        /// lets callers tell a detached peripheral apart from the InvalidOperationException thrown
        /// for an unknown device.
        /// </summary>
        static void ThrowSpectraExceptionIfSampleChangerNotAttached(IPositionController positionController)
        {
            if (positionController == null)
            {
                throw new SpectraUnavailableResourceException("SampleChanger is not attached.");
            }
        }
    }
}
