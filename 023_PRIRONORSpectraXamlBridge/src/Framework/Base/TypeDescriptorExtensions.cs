using System;
using System.Linq.Expressions;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Base
{
    /// <summary>
    /// Maps a property by naming it once: descriptor.MapProperty(vm => vm.Title) maps "Title"
    /// read-only to that getter.
    /// </summary>
    public static class TypeDescriptorExtensions
    {
        public static void MapProperty<TType, TValue>(this ITypeDescriptor<TType> typeDescriptor, Expression<Func<TType, TValue>> property)
        {
            var member = property.Body as MemberExpression;
            if (member == null)
            {
                var conversion = property.Body as UnaryExpression;
                member = conversion != null ? conversion.Operand as MemberExpression : null;
            }

            if (member == null)
            {
                throw new ArgumentException("The expression must name a property.", "property");
            }

            var getter = property.Compile();
            typeDescriptor.MapProperty<TValue>(member.Member.Name, instance => getter(instance));
        }
    }
}
