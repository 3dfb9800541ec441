using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Opens and closes the test weight editor in the second overlay level: the plain editor, or
    /// the editor used while a routine test or an adjustment runs, which starts with the weights
    /// that are to be added.
    /// </summary>
    public class TestWeightEditorGuiService : ITestWeightEditorGuiService, IDisposable
    {
        private readonly IOperationControllerGuiService _operationControllerGuiService;
        private readonly INavigationRoot _navigationRoot;
        private bool _disposed;

        public TestWeightEditorGuiService(IOperationControllerGuiService operationControllerGuiService, INavigationRoot navigationRoot)
        {
            _operationControllerGuiService = operationControllerGuiService;
            _navigationRoot = navigationRoot;
            _navigationRoot.ContextNavigated += OnContextNavigated;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsEditorShown
        {
            get
            {
                var activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.OverlayLevel2);
                return ContextKeys.TestWeightEditor.Equals(activeContextKey) || ContextKeys.TestWeightEditorDuringExecution.Equals(activeContextKey);
            }
        }

        public void ShowEditor()
        {
            _navigationRoot.NavigateToContext(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditor);
        }

        public void ShowEditorDuringTestOrAdjustmentEditing()
        {
            _navigationRoot.NavigateToContext(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditor);
        }

        public void ShowEditorDuringTestExecution(IList<ITestWeight> newTestWeightsToAdd)
        {
            GetDuringExecutionViewModel().PrepareToShowDuringTestExecution(newTestWeightsToAdd);
            _navigationRoot.NavigateToContext(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditorDuringExecution);
        }

        public void ShowEditorDuringAdjustmentExecution(IList<ITestWeight> newTestWeightsToAdd)
        {
            GetDuringExecutionViewModel().PrepareToShowDuringAdjustmentExecution(newTestWeightsToAdd);
            _navigationRoot.NavigateToContext(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditorDuringExecution);
        }

        public void HideEditor()
        {
            if (IsEditorShown)
            {
                _navigationRoot.LeaveContext(ScopeKeys.OverlayLevel2);
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _navigationRoot.ContextNavigated -= OnContextNavigated;
            }
        }

        private TestWeightEditorDuringExecutionViewModel GetDuringExecutionViewModel()
        {
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.OverlayLevel2, ContextKeys.TestWeightEditorDuringExecution) as TestWeightEditorDuringExecutionViewModel;
            if (viewModel == null)
            {
                throw new InvalidOperationException("TestWeightEditorDuringExecutionViewModel is required, but has not been registered.");
            }

            return viewModel;
        }

        private void OnContextNavigated(object sender, NavigatedEventArgs e)
        {
            if (!ScopeKeys.OverlayLevel2.Equals(e.ScopeKey))
            {
                return;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("IsEditorShown"));
            }
        }
    }
}
