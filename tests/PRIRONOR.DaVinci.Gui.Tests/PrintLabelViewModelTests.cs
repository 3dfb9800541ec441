using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The label settings of a method: the task label and then the item label are opened on the same view
    /// model, and the second label shows its own template.
    /// </summary>
    public class PrintLabelViewModelTests
    {
        [Fact]
        public void ASecondLabelOpenedOnTheSameScreenShowsItsTemplate()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var taskLabel = new Mock<ILabelConfiguration<LabelFieldId>>();
            taskLabel.Setup(l => l.Clone()).Returns(taskLabel.Object);
            taskLabel.Setup(l => l.AvailableFields).Returns(new System.Collections.ObjectModel.ReadOnlyCollection<LabelFieldId>(new LabelFieldId[0]));
            var itemLabel = new Mock<ILabelConfiguration<LabelFieldId>>();
            itemLabel.Setup(l => l.Clone()).Returns(itemLabel.Object);
            itemLabel.Setup(l => l.AvailableFields).Returns(new System.Collections.ObjectModel.ReadOnlyCollection<LabelFieldId>(new LabelFieldId[0]));
            itemLabel.Setup(l => l.TemplateId).Returns(LabelTemplateId.Equals3);
            string templateName = null;

            BridgeRunner.Run(() =>
            {
                var viewModel = new PrintLabelViewModel<LabelFieldId>(new Mock<ISelectionService>().Object, () => { }, () => { });
                viewModel.Initialize(taskLabel.Object, false);
                viewModel.Initialize(itemLabel.Object, false);
                templateName = viewModel.LabelTemplateName;
            });

            Assert.Equal("{PrintLabelTemplateEquals3}", templateName);
        }
    }
}
