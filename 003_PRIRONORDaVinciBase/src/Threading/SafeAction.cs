/*
 * Parameterless delegate without a result, with the same shape as System.Action.
 */
namespace PRIRONOR.DaVinci.Base.Threading
{
   public delegate void SafeAction();
}
