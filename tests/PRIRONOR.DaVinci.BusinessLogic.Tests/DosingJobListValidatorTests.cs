using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// A dosing job list runs on a task of an automated-dosing method, on the Q3 powder module without a
    /// sample changer; otherwise the list is refused before any job starts.
    /// </summary>
    public class DosingJobListValidatorTests
    {
        [Fact]
        public void AListIsRefusedWithoutAnAutomatedDosingTaskOrOnOtherDosingHardware()
        {
            var facade = new Mock<IWeighingTaskApplicationFacade>();
            var module = new Mock<IDosingModuleService>();
            var sampleChanger = new Mock<ISampleChangerService>();
            var validator = new DosingJobListValidator(new Mock<IDosingHeadDataValidator>().Object, facade.Object, module.Object, sampleChanger.Object);

            Assert.Equal(StartDosingJobListError.NoAutomatedDosingTaskFound, validator.ValidateDosingJobList(null).StartDosingJobListError);

            var method = new Mock<IAutomatedDosingMethod>();
            method.Setup(m => m.DosingPositionConfiguration).Returns(new DosingPositionConfiguration(new Mock<IDosingPositionConfigurationDefaultsProvider>().Object, true, false, false, null, null));
            var task = new Mock<IAutomatedDosingTask>();
            task.Setup(t => t.Method).Returns(method.Object);
            facade.Setup(f => f.CurrentTask).Returns(task.Object);
            module.Setup(m => m.ModuleType).Returns(DosingModuleType.QLX3);
            Assert.Equal(StartDosingJobListError.HardwareNotSupportedByDosingAutomationService, validator.ValidateDosingJobList(null).StartDosingJobListError);

            module.Setup(m => m.ModuleType).Returns(DosingModuleType.Q3);
            sampleChanger.Setup(s => s.IsSampleChangerAvailable).Returns(true);
            Assert.Equal(StartDosingJobListError.HardwareNotSupportedByDosingAutomationService, validator.ValidateDosingJobList(null).StartDosingJobListError);

            sampleChanger.Setup(s => s.IsSampleChangerAvailable).Returns(false);
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text.Trim('{', '}'));
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            Assert.Null(validator.ValidateDosingJobList(null).StartDosingJobListError);
        }
    }
}
