using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WeighingResultItemLabelDataTests
    {
        [Fact]
        public void TheWeightCaptionOfAnItemWithoutResultIsTheGrossWeightCaption()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text.Trim('{', '}'));
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            var item = new Mock<IWeighingResultItem>();

            var labelData = new WeighingResultItemLabelData(item.Object, new Mock<ILabelData<LabelFieldId>>().Object);

            Assert.Equal("LabelPrintoutLabelFieldIdGrossWeight_FixedText_LFT", labelData.GetFieldLabel(LabelFieldId.Weight));
            Assert.Equal("---", labelData.GetFieldValue(LabelFieldId.Weight, null));
        }
    }
}
