using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Represents an element that holds a single child element.
    /// </summary>
    public class Border : FrameworkElement
    {
        /// <summary>
        /// Mirrors the native child so the setter can skip redundant native calls.
        /// </summary>
        UIElement _child;

        /// <summary>
        /// Initializes a new instance of the <see cref="Border"/> class.
        /// </summary>
        public Border()
            : base()
        {
        }

        internal Border(object handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Gets or sets the content of a Border.
        /// </summary>
        /// <value>The object contained in this Border.</value>
        public UIElement Child
        {
            get
            {
                return _child;
            }
            set
            {
                // Assigning the same instance is a no-op, so the native side is not cleared and
                // set again.
                if(!object.ReferenceEquals(_child, value))
                {
                    if(_child != null)
                    {
                        // The native content is cleared first, so the old child is detached before
                        // the new one is attached.
                        this.Bridge.SetFrameworkElementContent(this, null, 0, false);
                    }
                    // With a null value this clears the content a second time, which leaves the
                    // border empty.
                    this.Bridge.SetFrameworkElementContent(this, value, 0, false);
                    // The managed field is updated only after both native calls return, so a
                    // throwing bridge call leaves the old child recorded.
                    _child = value;
                }
            }
        }
    }
}
