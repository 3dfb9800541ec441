using PRIRONOR.Spectra.GuiFramework.Navigation;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Registers the default nudge editor view and view model with the navigation.
    /// </summary>
    public class DefaultNudgeEditorViewManager : INudgeEditorViewManager
    {
        #region INudgeEditorViewManager Members

        /// <summary>
        /// Registers the navigation.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="frameName">The frame name.</param>
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName)
        {
            // The view is registered once per application and reused for every nudge editor
            // session.
            navigationRoot.RegisterView<NudgeEditorView>(ViewKeys.NudgeEditorViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            // The context ties the nudge editor view model to that single view inside the nudge
            // editor scope.
            navigationRoot.RegisterContext<NudgeEditorViewModel>(ScopeKeys.NudgeEditorScopeKey, ContextKeys.NudgeEditorContextKey, new List<string>() { ViewKeys.NudgeEditorViewKey });
        }

        /// <summary>
        /// Gets the nudge editor view key.
        /// </summary>
        public string NudgeEditorView
        {
            // Returns the same keys used in registration, so callers navigate to what was
            // registered.
            get { return ViewKeys.NudgeEditorViewKey; }
        }

        /// <summary>
        /// Gets the nudge editor context key.
        /// </summary>
        public string NudgeEditorContext
        {
            get 
            { 
                return ContextKeys.NudgeEditorContextKey; 
            }
        }
        #endregion
    }
}
