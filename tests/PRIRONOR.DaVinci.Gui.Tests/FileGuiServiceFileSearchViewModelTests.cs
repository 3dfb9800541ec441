using Moq;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The file search accepts only with a file selected: Next pressed after the selection was taken back
    /// leaves the list shown, Next with a file selected hands the file's path on.
    /// </summary>
    public class FileGuiServiceFileSearchViewModelTests
    {
        [Fact]
        public void NextAcceptsOnlyWithAFileSelected()
        {
            var worker = new Mock<ISyncWorker>();
            worker.Setup(w => w.DoSyncTask(It.IsAny<System.Func<bool>>(), It.IsAny<int>())).Returns(true);
            var container = new IocContainer();
            container.RegisterStaticInstance(worker.Object, "BlockableBusinessWorker");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var directory = new Mock<IDirectory>();
            directory.Setup(d => d.GetFiles("Import")).Returns(new[] { "Import/a.csv" });
            var fileSystem = new Mock<IFileSystem>();
            fileSystem.Setup(f => f.Directory).Returns(directory.Object);
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("FileService");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("FileGuiServiceFileSearch");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var accepted = new System.Collections.Generic.List<string>();

            BridgeRunner.Run(() =>
            {
                var search = new FileGuiServiceFileSearchViewModel(context.Object, new Mock<INavigationRoot>().Object, fileSystem.Object);
                search.OnEnterContext(new NavigationTicket());
                search.ShowMessageBox("Import", "save", "Import", ".csv", (w, name, t, c) => accepted.Add(name), FileServiceType.UsbDevice, null, false);
                search.Files[0].IsSelected = true;
                search.Files[0].IsSelected = false;
                search.NextCommand.Execute(null);
                search.Files[0].IsSelected = true;
                search.NextCommand.Execute(null);
            });

            Assert.Equal(new[] { System.IO.Path.Combine("Import", "a.csv") }, accepted);
        }
    }
}
