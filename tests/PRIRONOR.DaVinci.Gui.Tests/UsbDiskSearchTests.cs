using Moq;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The USB disk search lists a disk that the device notifications report while it reads the disks already
    /// connected (the worker thread's attach racing the screen's first look), and preselects it.
    /// </summary>
    public class UsbDiskSearchTests
    {
        [Fact]
        public void ADiskReportedWhileTheConnectedDisksAreReadIsListed()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(key => key.Trim('{', '}'));
            var fileGui = new Mock<IFileGuiService>();
            fileGui.Setup(s => s.ConnectedUsbDevices).Returns(() =>
            {
                fileGui.Raise(s => s.UsbDeviceChanged += null, new UsbDeviceChangedEventArgs("UsbDisk", DeviceClass.DiskDrive, true));
                return new UsbDeviceChangedEventArgs[0];
            });
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(fileGui.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("FileService");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("FileGuiServiceUsbDiskSearch");
            context.Setup(c => c.Scope).Returns(scope.Object);

            BridgeRunner.Run(() =>
            {
                var search = new FileGuiServiceUsbSearchViewModel(context.Object, new Mock<INavigationRoot>().Object, new Mock<IFileSystem>().Object);
                search.OnEnterContext(new NavigationTicket());
                search.ShowMessageBox("Import", "UsbStick", (workaction, path) => { }, 0, true, true);

                Assert.Single(search.UsbSources);
                Assert.Equal("UsbDisk", search.UsbSources[0].Path);
                Assert.True(search.UsbSources[0].IsSelected);
            });
        }
    }
}
