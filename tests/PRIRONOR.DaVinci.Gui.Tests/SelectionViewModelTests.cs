using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A pick list whose result opens the next pick list: the next list keeps its items once the first
    /// one has closed.
    /// </summary>
    public class SelectionViewModelTests
    {
        [Fact]
        public void ASelectionDefinedByTheResultOfTheLastOneKeepsItsItems()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("Selection");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("Selection");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var root = new Mock<INavigationRoot>();
            int secondItemCount = -1;
            var results = new List<int>();

            BridgeRunner.Run(() =>
            {
                var viewModel = new SelectionViewModel(context.Object, root.Object);
                root.Setup(r => r.LeaveContext("Selection", It.IsAny<NavigationTicket>())).Callback(() => viewModel.OnLeaveContext(null));
                viewModel.DefineSelection("first", new[] { new SelectionItem("a", 0, false), new SelectionItem("b", 1, false) }, (items, index, accepted) =>
                {
                    results.Add(index);
                    viewModel.DefineSelection("second", new[] { new SelectionItem("c", 0, false), new SelectionItem("d", 1, false), new SelectionItem("e", 2, false) }, (i, n, a) => results.Add(n));
                });
                viewModel.OnEnterContext(null);
                viewModel.ItemViewModels[1].IsSelected = true;
                viewModel.SelectCommand.Execute(null);
                secondItemCount = viewModel.ItemViewModels.Count;
            });

            Assert.Equal(new[] { 1 }, results);
            Assert.Equal(3, secondItemCount);
        }
    }
}
