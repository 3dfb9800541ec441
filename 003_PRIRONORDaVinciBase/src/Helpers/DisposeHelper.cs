using System;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Disposes objects such as wait handles that may not have been created.
    /// </summary>
    public static class DisposeHelper
    {
        public static void Dispose(IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
