using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.XamlBridge.Bridge;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Defines a composite of existing elements and associated behavior that is reusable. This class can be used as the root class for a user control.
    /// </summary>
    public class UserControl : Control
    {
        /// <summary>
        /// Holds only proxy content; assigning a value that is not an IDependencyObjectProxy leaves
        /// Content null.
        /// </summary>
        IDependencyObjectProxy _content;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControl"/> class.
        /// </summary>
        /// <param name="handle">The native handle to associate with the control.</param>
        /// <remarks>
        /// This is the contstructor that is being called when creating a native serialized peer.
        /// </remarks>
        public UserControl(object handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControl"/> class.
        /// </summary>
        protected UserControl()
            : base()
        {
            // GetType gives the most derived type, so the descriptor looked up is the one for the
            // concrete user control.
            Type type = this.GetType();

            // The cast throws InvalidCastException if the registered descriptor is not an
            // IDependencyObjectTypeDescriptor.
            var desc = (IDependencyObjectTypeDescriptor)BridgeRoot.GetTypeDescriptor(type);
            if(desc == null)
            {
                // A type is registered through XamlControlAttribute scanning; without that
                // registration, construction always fails here.
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "The UserControl {0} has not been registered.", type.FullName));
            }

            // The native peer is created during base construction, before any derived constructor
            // body runs.
            this.Bridge.CreateUserControl(desc, this);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Compatibility to .NET Framework BCL")]
        protected virtual void InitializeComponent()
        {
        }

        /// <summary>
        /// Gets or sets the content of a UserControl.
        /// </summary>
        /// <value>The object contained in this UserControl.</value>
        public object Content
        {
            get
            {
                return _content;
            }
            set
            {
                if(!object.ReferenceEquals(_content, value))
                {
                    if(_content != null)
                    {
                        // The old content is removed as a component before the native content is
                        // cleared.
                        RemoveComponent(_content);
                    }

                    if(_content != null)
                    {
                        this.Bridge.SetFrameworkElementContent(this, null, 0, false);
                    }
                    // Reset before the new value is checked, so a value that is not a proxy leaves
                    // the control empty.
                    _content = null;

                    IDependencyObjectProxy proxyContent = value as IDependencyObjectProxy;
                    if(proxyContent != null)
                    {
                        this.Bridge.SetFrameworkElementContent(this, proxyContent, 0, false);
                        _content = proxyContent;
                        // Registered as a component only after the native content has been set
                        // successfully.
                        this.AddComponent(proxyContent);

                    }
                }
            }
        }
    }
}
