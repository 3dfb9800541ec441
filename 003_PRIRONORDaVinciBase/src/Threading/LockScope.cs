using System;

namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// Allows access to a resource in a certain lock (reentrant) scope.
    /// </summary>
    public sealed class LockScope : IDisposable
    {
        private readonly ReentrantLock _reentrantLock;

        public LockScope(ReentrantLock reentrantLock)
        {
            _reentrantLock = reentrantLock;
            // The lock is taken in the constructor, so a using block holds it for exactly its
            // body.
            _reentrantLock.Acquire();
        }

        public void Dispose()
        {
            // Disposing twice releases twice, so each scope must be disposed only once.
            _reentrantLock.Release();
            GC.SuppressFinalize(this);
        }
    }
}
