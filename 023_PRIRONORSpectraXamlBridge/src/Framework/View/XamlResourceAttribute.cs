/*
 * Marks a class with a short resource id. Get searches the member's own and inherited attributes
 * and returns the first match, or null when there is none.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class XamlResourceAttribute : Attribute
    {
        public XamlResourceAttribute(short resourceId)
        {
            this.ResourceId = resourceId;
        }

        public short ResourceId
        {
            get;
            private set;
        }

        public static XamlResourceAttribute Get(MemberInfo type)
        {
            return type.GetCustomAttributes(typeof(XamlResourceAttribute), true).FirstOrDefault() as XamlResourceAttribute;
        }
    }
}
