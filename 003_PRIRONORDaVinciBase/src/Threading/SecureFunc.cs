/*
 * Parameterless delegate returning a T, with the same shape as System.Func<T>.
 */
namespace PRIRONOR.DaVinci.Base.Threading
{
   public delegate T SecureFunc<T>();
}
