/*
 * A framework element whose Children collection reports each insertion, removal and replacement to
 * the view bridge, with this panel as owner.
 */
namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    using Bridge;

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection _children;

        internal Panel(object handle)
            : base(handle)
        {
            _children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return _children; }
        }
    }
}
