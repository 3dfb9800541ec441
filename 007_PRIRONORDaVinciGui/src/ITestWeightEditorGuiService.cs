/*
 * Shows and hides the test weight editor in several contexts; the variants used during test or
 * adjustment execution receive a list of new test weights to add.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;

namespace PRIRONOR.DaVinci.Gui
{
    public interface ITestWeightEditorGuiService : INotifyPropertyChanged
    {
        bool IsEditorShown { get; }

        void ShowEditor();

        void ShowEditorDuringTestOrAdjustmentEditing();

        void ShowEditorDuringTestExecution(IList<ITestWeight> newTestWeightsToAdd);

        void ShowEditorDuringAdjustmentExecution(IList<ITestWeight> newTestWeightsToAdd);

        void HideEditor();
    }
}
