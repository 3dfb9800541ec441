using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// A view element with a data context; setting the context binds the native element to the
    /// property bag.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        private object _dataContext;

        public FrameworkElement()
            : base()
        {
        }

        internal FrameworkElement(object handle)
            : base(handle)
        {
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                this.Bridge.SetDataContext(this, value as IPropertyBagProxy);
                _dataContext = value;
            }
        }
    }
}
