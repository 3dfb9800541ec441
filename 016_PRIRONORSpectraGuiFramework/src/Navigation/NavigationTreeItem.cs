/*
 * Holds six strings that tie a scope and a context to a view model type name, a view and its
 * frame, and a view model property name. The constructor sets all six, and the private setters
 * mean no code outside the class can change them.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    internal class NavigationTreeItem
    {
        public NavigationTreeItem(string scopeKey, string contextKey, string viewModelTypeName, string viewKey, string frameKey, string viewModelPropertyName)
        {
            this.ScopeKey = scopeKey;
            this.ContextKey = contextKey;
            this.ViewModelTypeName = viewModelTypeName;
            this.ViewKey = viewKey;
            this.FrameKey = frameKey;
            this.ViewModelPropertyName = viewModelPropertyName;
        }

        public string ScopeKey { get; private set; }

        public string ContextKey { get; private set; }

        public string ViewModelTypeName { get; private set; }

        public string ViewKey { get; private set; }

        public string FrameKey { get; private set; }

        public string ViewModelPropertyName { get; private set; }
    }
}
