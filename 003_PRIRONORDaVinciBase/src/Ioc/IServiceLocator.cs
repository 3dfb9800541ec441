/*
 * Extends IInstanceProvider with a query that collects instances of a type and with checks for
 * whether a registration exists, with or without a key.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Base.Ioc
{
   public interface IServiceLocator : IInstanceProvider
   {
      /// <summary>
      /// T is never inferred from arguments, so callers must name it explicitly; that is why the
      /// CA1004 suppressions are here.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter",
      Justification = "Common practice for Ioc Containers")]
      Collection<T> CollectInstances<T>() where T:class;

      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
      bool ContainsRegistration<T>(string key);

      [SuppressMessage("Microsoft.Design","CA1004:GenericMethodsShouldProvideTypeParameter")]
      bool ContainsRegistration<T>();
   }
}
