using System;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Location for user control declarations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class XamlControlAttribute :  Attribute 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XamlControlAttribute"/> class.
        /// </summary>
        public XamlControlAttribute()
            : base()
        {
            // Controls register by default; a class opts out with Register = false, as Frame does.
            Register = true;
        }

        /// <summary>
        /// Gets or sets value indicating whether this UserControl registration is included in the form.
        /// </summary>
        /// <value><c>true</c> if the control is to be registered with the bridge; otherwise, <c>false</c>.</value>
        public bool Register
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the guid.
        /// </summary>
        /// <value>The guid.</value>
        public string Guid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the GUID value from the <see cref="Guid"/> property.
        /// </summary>
        /// <value>The guid value.</value>
        internal Guid GuidValue
        {
            get
            {
                // A null or empty Guid string maps to Guid.Empty instead of throwing.
                if(String.IsNullOrEmpty(Guid))
                {
                    return System.Guid.Empty;
                }

                // A non-empty string that is not a valid GUID throws FormatException from the Guid
                // constructor.
                return new Guid(Guid);
            }
        }

        /// <summary>
        /// Gets the XAML control attribute information on the provided type.
        /// </summary>
        /// <param name="type">The type that should be inspected for the XAML control attribute.</param>
        /// <returns>XAML control attribute instance if present on the type; otherwise, <c>null</c>.</returns>
        public static XamlControlAttribute Get(MemberInfo type)
        {
            // Inherited attributes are included, so a derived class without its own attribute gets
            // its base class's settings. Null is returned when none is present.
            return type.GetCustomAttributes(typeof(XamlControlAttribute), true).FirstOrDefault() as XamlControlAttribute;
        }
    }
}
