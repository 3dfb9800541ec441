/*
 * Completion callbacks receiving an AsyncResult; the generic form's AsyncResult carries a TResult.
 */
namespace PRIRONOR.DaVinci.Base.Threading
{
   public delegate void AsyncCallback(AsyncResult asyncResult);

   public delegate void AsyncCallback<TResult>(AsyncResult<TResult> asyncResult);
}
