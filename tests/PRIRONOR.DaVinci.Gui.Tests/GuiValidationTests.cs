using System;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

// The tests share the program-wide service locator.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// GuiValidationHelper's contract with the status bar: a final check that fails shows one warning and
    /// replaces the one before it, a passing final check hides it, a check while typing leaves the bar alone.
    /// </summary>
    public class GuiValidationTests
    {
        [Fact]
        public void AFailedFinalCheckShowsOneWarningThatAPassingCheckHides()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var statusBar = new Mock<IStatusBarService>();
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            statusBar.SetupSequence(s => s.ShowStatus(StatusBarMode.Warning, It.IsAny<string>())).Returns(first).Returns(second);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(statusBar.Object, "StatusBarServiceStandalone");
            ServiceLocator.Initialize(container, "Gui.Tests");

            Assert.False(GuiValidationHelper.ValidateIndicatorText(IndicatorColor.Red, "PASS", true));
            statusBar.Verify(s => s.ShowStatus(It.IsAny<StatusBarMode>(), It.IsAny<string>()), Times.Never());

            Assert.False(GuiValidationHelper.ValidateIndicatorText(IndicatorColor.Red, "PASS", false));
            statusBar.Verify(s => s.ShowStatus(StatusBarMode.Warning, "{SystemSettingsToleranceProfileIndicatorTextToLongMessage}"));
            Assert.False(GuiValidationHelper.ValidateIndicatorText(IndicatorColor.Red, "", false));
            statusBar.Verify(s => s.ShowStatus(StatusBarMode.Warning, "{SystemSettingsToleranceProfileIndicatorTextNotSetValidationMessage}"));
            statusBar.Verify(s => s.Hide(first));

            Assert.True(GuiValidationHelper.ValidateIndicatorText(IndicatorColor.None, null, false));
            Assert.True(GuiValidationHelper.ValidateIndicatorText(IndicatorColor.Red, "OK", false));
            statusBar.Verify(s => s.Hide(second), Times.Exactly(2));
            statusBar.Verify(s => s.ShowStatus(It.IsAny<StatusBarMode>(), It.IsAny<string>()), Times.Exactly(2));
        }
    }
}
