/*
 * Declares a disposable locator that resolves a service from a runtime Type or from a type
 * argument; every resolved service is itself IDisposable.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework
{
    using System.Diagnostics.CodeAnalysis;

    public interface IServiceLocator : IDisposable
    {
        IDisposable GetInstance(Type serviceType);

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "False Positive - uses template arguments as return value")]
        T GetInstance<T>() where T : class, IDisposable;
    }
}
