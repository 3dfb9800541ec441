/*
 * Registers the views and contexts of the second overlay level with the navigation root. These
 * cover a test weight editor, in a normal and a during-execution variant, and a data filter
 * configuration. Each view is registered with a lifetime and the frame key it is shown in. Each
 * context then ties a view model type to the OverlayLevel2 scope and to the view keys it owns.
 */
namespace PRIRONOR.DaVinci.Gui.Navigation
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Class Registration.
    /// </summary>
    public partial class Registration
    {
        private void RegisterOverlayLevel2Scope()
        {
            // Test Weight Editor
            this._navigationRoot.RegisterView<TestWeightEditorView>(ViewKeys.TestWeightEditor, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlayLevel2, new[] { FrameKeys.TestWeightEditorContent });
            this._navigationRoot.RegisterView<TestWeightEditorView>(ViewKeys.TestWeightEditorDuringExecution, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlayLevel2, new[] { FrameKeys.TestWeightEditorDuringExecutionContent });

            // Both selection registrations pass the same view model name string and differ only in
            // view key and target frame.
            this._navigationRoot.RegisterView<TestWeightsSelectionView>(ViewKeys.WeightSelection, InstanceLifetime.PerVisibility, FrameKeys.TestWeightEditorContent, "TestWeightsSelectionViewModel");
            this._navigationRoot.RegisterView<TestWeightsSelectionView>(ViewKeys.WeightSelectionDuringExecution, InstanceLifetime.PerVisibility, FrameKeys.TestWeightEditorDuringExecutionContent, "TestWeightsSelectionViewModel");

            this._navigationRoot.RegisterContext<TestWeightEditorViewModel>(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditor, new[] { ViewKeys.TestWeightEditor, ViewKeys.WeightSelection });
            // Each context pairs an editor view with the selection view placed in that editor's
            // content frame.
            this._navigationRoot.RegisterContext<TestWeightEditorDuringExecutionViewModel>(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditorDuringExecution, new[] { ViewKeys.TestWeightEditorDuringExecution, ViewKeys.WeightSelectionDuringExecution });

            // Data Filter
            this._navigationRoot.RegisterView<DataFilterConfigurationView>(ViewKeys.DataFilterConfiguration, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlayLevel2);
            this._navigationRoot.RegisterView<DataFilterConfigurationDateView>(ViewKeys.DataFilterConfigurationDate, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlayLevel2);
            // Only the users view is kept per active context, while the other filter views use
            // per-visibility lifetime.
            this._navigationRoot.RegisterView<DataFilterConfigurationUsersView>(ViewKeys.DataFilterConfigurationUsers, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlayLevel2);
            this._navigationRoot.RegisterView<DataFilterConfigurationIdView>(ViewKeys.DataFilterConfigurationIdRange, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlayLevel2);

            // One context owns all four filter views, which all target the same overlay frame.
            this._navigationRoot.RegisterContext<DataFilterConfigurationViewModel>(ScopeKeys.OverlayLevel2, ContextKeys.DataFilterConfiguration, new[] { ViewKeys.DataFilterConfiguration, ViewKeys.DataFilterConfigurationDate, ViewKeys.DataFilterConfigurationUsers, ViewKeys.DataFilterConfigurationIdRange });
        }
    }
}
