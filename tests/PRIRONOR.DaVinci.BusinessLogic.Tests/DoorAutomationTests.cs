using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DoorAutomationTests
    {
        private static Mock<IAutomaticDoorSettings> Settings(int aperture)
        {
            var settings = new Mock<IAutomaticDoorSettings>();
            settings.Setup(s => s.DoorMode).Returns(AutomaticDoorMode.Automated);
            settings.Setup(s => s.DoorAutomationAperture).Returns(aperture);
            settings.Setup(s => s.TareZeroResultAction).Returns(DoorAutomationAction.Toggle);
            return settings;
        }

        [Fact]
        public void APushOnTheOuterDoorOfASideWithoutInnerDoorMovesNoInnerDoor()
        {
            var doorService = new Mock<IDoorService>();
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(task => task());
            var left = Settings(30).Object;
            var right = Settings(30).Object;
            var doorSettings = new[]
            {
                new DoorSettingsAdapter(left, DoorIdentifier.LeftOuter), new DoorSettingsAdapter(left, DoorIdentifier.LeftInner),
                new DoorSettingsAdapter(right, DoorIdentifier.RightOuter)
            };

            new DoorMirroring(doorService.Object, worker.Object).Execute(new DoorStatusChangedEventArgs(DoorIdentifier.RightOuter, Status.Closed, true), doorSettings);

            doorService.Verify(d => d.Open(It.IsAny<IDictionary<DoorIdentifier, int>>()), Times.Never());
        }
    }
}
