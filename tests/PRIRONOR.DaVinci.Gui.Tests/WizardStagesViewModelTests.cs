using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The wizard stages: when no stage is selected yet and the user picks one but refuses the change,
    /// the stages are shown as they were and no stage is selected.
    /// </summary>
    public class WizardStagesViewModelTests
    {
        [Fact]
        public void RefusingTheFirstStagePickLeavesNoStageSelected()
        {
            int selectedStage = -1;
            bool secondStageCurrent = true;

            BridgeRunner.Run(() =>
            {
                var viewModel = new WizardStagesViewModel(confirm => confirm(false));
                var stages = new ObservableCollection<WizardStageViewModel>();
                stages.Add(new WizardStageViewModel("Type"));
                stages.Add(new WizardStageViewModel("Name"));
                viewModel.AssignWizardStages(stages);

                stages[1].IsCurrent = true;

                selectedStage = viewModel.SelectedStageNumber;
                secondStageCurrent = stages[1].IsCurrent;
            });

            Assert.Equal(0, selectedStage);
            Assert.False(secondStageCurrent);
        }
    }
}
