using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The sample changer state of a solution workflow labels the substance data with the component being
    /// processed: Component1 while the first component is dosed, Component2 once the second is.
    /// </summary>
    public class SampleChangerStateViewModelTests
    {
        private static SampleChangerWorkflowState<SolutionWorkflowState> State(Component component)
        {
            return new SampleChangerWorkflowState<SolutionWorkflowState>(component, 2, 1, SolutionWorkflowState.EnteringTargetData, 1,
                false, false, true, new Dictionary<int, ItemOnSampleChangerQuickState>(), new int[0]);
        }

        [Fact]
        public void TheSubstanceLabelNamesTheComponentBeingProcessed()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var workflow = new Mock<ISolutionWorkflow>();
            workflow.Setup(w => w.WorkflowState).Returns(State(Component.FirstComponent));
            var facade = new Mock<IWeighingTaskApplicationFacade>();
            facade.Setup(f => f.CurrentSampleChangerWorkflow).Returns(workflow.Object);
            string first = null, second = null;

            BridgeRunner.Run(() =>
            {
                var viewModel = new SampleChangerStateViewModel(facade.Object, worker.Object, localization.Object);
                viewModel.Initialize();
                first = viewModel.SubstanceDataLabel;
                workflow.Raise(w => w.WorkflowStateChanged += null, new StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>>(
                    State(Component.FirstComponent), State(Component.SecondComponent)));
                second = viewModel.SubstanceDataLabel;
            });

            Assert.Equal("{SolutionWorkflowStateTextComponent1}", first);
            Assert.Equal("{SolutionWorkflowStateTextComponent2}", second);
        }
    }
}
