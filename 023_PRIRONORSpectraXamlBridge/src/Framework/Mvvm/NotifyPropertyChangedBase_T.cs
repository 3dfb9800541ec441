/*
 * Hands the base constructor the type descriptor obtained for T when a derived instance is built.
 */
namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    using Framework.Base;
    using Bridge;

    public abstract class NotifyPropertyChangedBase<T> : NotifyPropertyChangedBase
    {
        protected NotifyPropertyChangedBase()
            : base(GetTypeDescriptor<T>())
        {
        }
    }
}
