using System;
using System.Globalization;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Editing a powder head read from its tag: a filling date or expiry date picked within the years a tag
    /// can hold is accepted and shown; a date the tag cannot hold is refused.
    /// </summary>
    public class PopupEditDosingHeadDataViewModelTests
    {
        [Fact]
        public void ADatePickedWithinTheTagsYearsIsAcceptedForFillingAndExpiry()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<IStatusBarService>().Object, "StatusBarServiceStandalone");
            container.RegisterStaticInstance(new Mock<ILockTransactionScopeFactory>().Object);
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var configuration = new Mock<IConfiguration>();
            configuration.Setup(c => c.GetProperty(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((name, value) => value);
            SystemSettings.Provider = configuration.Object;
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(action => action());
            var keyboard = new Mock<IKeyboardService>();
            keyboard.Setup(k => k.ActiveKeyboardLanguage).Returns(new KeyboardLanguage("en"));
            var heads = new Mock<IManageDosingHeadDataGuiService>();
            heads.Setup(h => h.PrioritizedDosingHead).Returns(new DosingHeadDescriptor(Guid.NewGuid(), DosingHeadType.Powder, "QH002", "1", DosingHeadLocation.DosingModule));
            var configurationService = new Mock<IDosingHeadConfigurationService>();
            configurationService.Setup(s => s.ReadPowderDosingHeadDataForEditing(It.IsAny<Guid>(), It.IsAny<Base.Threading.AsyncCallback<PowderDosingHeadDataForEditingData>>()))
                .Callback<Guid, Base.Threading.AsyncCallback<PowderDosingHeadDataForEditingData>>((id, callback) => callback(AsyncResult<PowderDosingHeadDataForEditingData>.CreateCompleted(
                    new PowderDosingHeadDataForEditingData
                    {
                        SubstanceData = new PowderDosingHeadSubstanceData("Salt", "L1", 10m, DateTime.MinValue, DateTime.MinValue, 0m,
                            "", "", "", "", "", "", null, null, 0, 0, 0, 0),
                        AlgorithmParameterData = new PowderAlgorithmParameterData()
                    })));
            var picker = new Mock<IPickerService>();
            Func<DateTime?, bool, bool> picked = null;
            picker.Setup(p => p.ShowDatePicker(It.IsAny<DateTime?>(), It.IsAny<CultureInfo>(), It.IsAny<string>(), It.IsAny<Func<DateTime?, bool, bool>>(), It.IsAny<Action<DateTime>>()))
                .Callback<DateTime?, CultureInfo, string, Func<DateTime?, bool, bool>, Action<DateTime>>((date, culture, title, callback, immediate) => picked = callback);
            bool fillingAccepted = false, expiryAccepted = false, tooLateAccepted = true;
            string fillingDate = null, expiryDate = null, shownFilling = "", shownExpiry = "";

            BridgeRunner.Run(() =>
            {
                var viewModel = new PopupEditDosingHeadDataViewModel(Mock.Of<IContext>(c => c.Scope == Mock.Of<IScope>(s => s.Key == "Test")), new Mock<INavigationRoot>().Object,
                    new Mock<IDosingHeadDataValidator>().Object, configurationService.Object, picker.Object, new Mock<ILocalizationManager>().Object,
                    new Mock<IDateTimeMonitor>().Object, new Mock<IDateTimeAccess>().Object, new Mock<IMessageBoxGuiService>().Object, keyboard.Object,
                    heads.Object, localization.Object, worker.Object);
                viewModel.OnEnterContext(null);

                viewModel.FillingDateCommand.Execute(null);
                fillingAccepted = picked(new DateTime(2026, 3, 1), true);
                fillingDate = viewModel.FillingDate;
                viewModel.ExpiryDateCommand.Execute(null);
                tooLateAccepted = picked(new DateTime(2064, 1, 1), true);
                expiryAccepted = picked(new DateTime(2027, 3, 1), true);
                expiryDate = viewModel.ExpiryDate;
                shownFilling = new DateTime(2026, 3, 1).ToDateString();
                shownExpiry = new DateTime(2027, 3, 1).ToDateString();
            });

            Assert.True(fillingAccepted);
            Assert.Equal(shownFilling, fillingDate);
            Assert.False(tooLateAccepted);
            Assert.True(expiryAccepted);
            Assert.Equal(shownExpiry, expiryDate);
        }
    }
}
