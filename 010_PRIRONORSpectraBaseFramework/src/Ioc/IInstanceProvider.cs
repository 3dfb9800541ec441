/*
 * Declares container lookups that resolve an instance by type, optionally narrowed by a string
 * key, each offered both as a generic call and as a System.Type call that returns object.
 */
namespace PRIRONOR.Spectra.BaseFramework.Ioc
{
    using System.Diagnostics.CodeAnalysis;

    public interface IInstanceProvider
    {
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        T GetInstance<T>(string key);

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        T GetInstance<T>();

        /// <summary>
        /// Callers must cast the object result to instanceType themselves.
        /// </summary>
        object GetInstance(System.Type instanceType, string key);

        /// <summary>
        /// Try forms report success through the bool result and hand the instance back through the
        /// out parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        bool TryGetInstance<T>(string key, out T instance);

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        bool TryGetInstance<T>(out T instance);

        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Non-template version of TryGetInstance")]
        bool TryGetInstance(System.Type instanceType, string key, out object instance);
    }
}
