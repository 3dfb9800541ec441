using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Mcp;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// Commands and services that act on what a device reports read its states under the device's own names:
    /// rotation (Stopped, Rotating, Intermediate, StoppedDueToError), position controller (Positioned, Error),
    /// container positioner (Success, PositionNotReached, MovementCancelled), SmartSens (Left, Right), doors and
    /// the bridge's serial device (Running).
    /// </summary>
    public class DeviceStatusTests
    {
        [Theory]
        [InlineData(RotationStatus.Rotating, "A 0 120 0")]
        [InlineData(RotationStatus.StoppedDueToError, "A 0 120 2")]
        public void XM0053ReportsTheRotationalSpeedWithTheDeviceStatusCode(RotationStatus status, string answer)
        {
            var rotation = new Mock<IRotationalSpeedControlService>();
            rotation.Setup(r => r.AvailableDevices).Returns(new[] { RotationalSpeedControlDevice.DosingModuleRotation });
            rotation.Setup(r => r.GetCurrentRotationalSpeed(RotationalSpeedControlDevice.DosingModuleRotation)).Returns(new RotationalSpeedAndStatus(status, 120));
            var responses = new List<string>();

            new XM0053Action(rotation.Object).Execute(new SicsCommand("XM0053", string.Empty), (name, argument) => responses.Add(argument));

            Assert.Equal(new[] { answer }, responses);
        }

        [Fact]
        public void XM0041AnswersTheReachedPosition()
        {
            var positioning = new Mock<IPositionControlService>();
            positioning.Setup(p => p.AvailableDevices).Returns(new[] { PositionControlDevice.DosingLift });
            positioning.Setup(p => p.GetPositionControlDeviceCapabilities(PositionControlDevice.DosingLift)).Returns(new PositionControlCapabilities(0, 100, 1, "mm"));
            positioning.Setup(p => p.MoveToAbsolutePosition(PositionControlDevice.DosingLift, 12.5m, It.IsAny<AsyncCallback<MoveToAbsolutePositionResult>>()))
                .Callback<PositionControlDevice, decimal, AsyncCallback<MoveToAbsolutePositionResult>>((device, position, callback) =>
                    AsyncResult<MoveToAbsolutePositionResult>.NotifyCompleted(callback, new MoveToAbsolutePositionResult(MoveToAbsolutePositionStatus.Positioned, position)));
            var responses = new List<string>();

            new XM0041Action(positioning.Object).Execute(new SicsCommand("XM0041", "5 12.5"), (name, argument) => responses.Add(argument));

            Assert.Equal(new[] { "B 5", "A 5 12.5" }, responses);
        }

        [Theory]
        [InlineData(McpMoveResult.Success, Outcome.Success, null)]
        [InlineData(McpMoveResult.PositionNotReached, Outcome.Error, McpDeviceMoveError.WrongContainerPosition)]
        [InlineData(McpMoveResult.MovementCancelled, Outcome.Canceled, null)]
        public void AContainerMoveAnswersTheOutcomeTheMoverReports(McpMoveResult moved, Outcome outcome, McpDeviceMoveError? error)
        {
            var mover = new Mock<IRemoteMcpService>();
            mover.Setup(m => m.MoveToContainerPosition(3, It.IsAny<AsyncCallback<McpMoveResult>>()))
                .Callback<int, AsyncCallback<McpMoveResult>>((position, callback) => AsyncResult<McpMoveResult>.NotifyCompleted(callback, moved));

            var response = new MoveToContainerPositionCommand(mover.Object).Execute(new MoveToContainerPositionRequest { ContainerPosition = 3 });

            Assert.Equal(outcome, response.Outcome);
            Assert.Equal(error, response.McpDeviceMoveError);
        }

        [Fact]
        public void XP0400RestartsTheRunningLoadCellBeforeTheTerminal()
        {
            var locator = new Mock<PRIRONOR.Spectra.BaseFramework.IServiceLocator>();
            locator.Setup(l => l.GetInstance<IOperatingSystemImageInstallerService>()).Returns(new Mock<IOperatingSystemImageInstallerService>().Object);
            OperatingSystemServicesLocator.Initialize(locator.Object);
            var loadcell = new Mock<IRpcDevice>();
            var bridge = new Mock<ISerialRpcDevice>();
            bridge.Setup(b => b.State).Returns(SerialRpcDeviceState.Running);
            bridge.Setup(b => b.Device).Returns(loadcell.Object);
            var reset = new Mock<IResetService>();

            new XP0400Action(reset.Object, bridge.Object).Execute(new SicsCommand("XP0400", string.Empty), (name, argument) => { });

            loadcell.Verify(l => l.Restart());
            reset.Verify(r => r.Reboot());
        }

        [Fact]
        public void TheLeftSmartSensSensorRequestsTheLeftDoor()
        {
            var sensor = new Mock<ISmartSens>();
            var strategy = new Mock<ICommandExecutionStrategy>();
            strategy.Setup(s => s.IsDoorAllowed).Returns(true);
            var service = new SmartSensService(sensor.Object);
            service.Initialize(strategy.Object);
            service.Activate();
            var triggers = new List<DoorTrigger>();
            service.DoorAutomationRequested += (sender, e) => triggers.Add(e.Trigger);

            sensor.Raise(s => s.SmartSensEvent += null, new SmartSensEventArgs(Event.Left));
            sensor.Raise(s => s.SmartSensEvent += null, new SmartSensEventArgs(Event.Right));

            Assert.Equal(new List<DoorTrigger> { DoorTrigger.SmartSensLeft, DoorTrigger.SmartSensRight }, triggers);
        }

        [Fact]
        public void APeripheralModelIsDesignatedByItsDeclaredName()
        {
            var scanner = new BarcodeScanner(new PeripheralEntity { Model = (int)BarcodeScannerModel.GD_4100 });

            Assert.Equal("GD_4100", scanner.ModelDesignation);
        }

        [Fact]
        public void EveryDoorOfTheBalanceHasADraftShieldDescription()
        {
            Assert.Equal("left inner door", DoorIdentifier.LeftInner.Description());
            Assert.Equal("left outer door", DoorIdentifier.LeftOuter.Description());
            Assert.Equal("right outer door", DoorIdentifier.RightOuter.Description());
            Assert.Equal("right inner door", DoorIdentifier.RightInner.Description());
            Assert.Equal("flap drive", DoorIdentifier.Flap.Description());
        }
    }
}
