using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's XP0624/XP0626 service adjustments in the load cell's User operating mode: only what the user flag
    /// allows may start there.
    /// </summary>
    public sealed class XP0624ActionTests
    {
        [Fact]
        public void InUserModeOnlyTheMethodsTheUserFlagAllowsStart()
        {
            var loadcell = new Mock<ILoadcell>();
            loadcell.Setup(l => l.InternalWeightCount).Returns(2);
            var container = new IocContainer();
            container.RegisterStaticInstance(loadcell.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            var settings = new Mock<ILoadcellSettings>();
            settings.Setup(s => s.OperatingMode).Returns(OperatingMode.User);
            var launcher = new Mock<IServiceAdjustmentLauncher>();
            var answers = new List<string>();

            new XP0624Action(launcher.Object, true, settings.Object).Execute(new SicsCommand("XP0624", "2"), (name, arguments) => answers.Add(name + " " + arguments));
            new XP0626Action(launcher.Object, false, settings.Object).Execute(new SicsCommand("XP0626", "2"), (name, arguments) => answers.Add(name + " " + arguments));

            Assert.Equal(new[] { "XP0624 I", "XP0626 I" }, answers);
            launcher.Verify(l => l.Start(It.IsAny<AdjustmentMethod>(), null, false, It.IsAny<System.Action<bool>>(), It.IsAny<System.Action<AdjustmentResult>>()), Times.Never);
        }
    }
}
