using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    /// <summary>
    /// Allows to inform audit trail operations which user generated the request.
    /// </summary>
    public class AuditTrailUserScope : IDisposable
    {
        private readonly string _userId;
        private readonly AuditTrailUserScope _previousScope;
        private static readonly LocalDataStoreSlot Slot = Thread.AllocateNamedDataSlot(typeof(AuditTrailUserScope).Name);
        private bool _isDisposed;

        /// <summary>
        /// Gets the user id specified by the current thread scope.
        /// </summary>
        /// <value>The user id, or <c>null</c> if there is no scope or scope does not specify any user.</value>
        public static string ThreadScopeUserId
        {
            get
            {
                AuditTrailUserScope scope = GetThreadScope();
                return scope?._userId;
            }
        }

        private static AuditTrailUserScope GetThreadScope()
        {
            return (AuditTrailUserScope)Thread.GetData(Slot);
        }


        /// <summary>
        /// Creates a new scope which represents the specified user.
        /// </summary>
        /// <param name="userId">The user id or <c>null</c> if no user id is available.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="userId"/> is an empty string</exception>
        public AuditTrailUserScope(string userId)
        {
            // Null means "no user" and is allowed. A nested null scope hides an outer user, so
            // ThreadScopeUserId returns null inside it.
            if (userId != null && userId.Length == 0)
                throw new ArgumentOutOfRangeException("userId", "Expecting null reference or specific user id.");

            _userId = userId;
            _previousScope = GetThreadScope();
            // Scopes form a per-thread stack linked through _previousScope. A scope disposed on
            // another thread finds a different current scope and is treated as misuse.
            Thread.SetData(Slot, this);
        }

        /// <summary>
        /// Disposes this data scope.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        /// Releases the unmanaged resources used by the release and optionally releases the managed resources.
        ///</summary>
        ///<param name="disposing">Whether disposing should be performed.</param>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Exception should never happen.")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_isDisposed)
            {
                AuditTrailUserScope currentScope = GetThreadScope();
                // Marked before the order check so a repeated Dispose after the exception does
                // nothing.
                _isDisposed = true;

                if (currentScope != this)
                {
                    // When scopes are disposed out of order, the whole chain is dropped so no
                    // stale user stays attached to this thread.
                    Thread.SetData(Slot, null);
                    throw new InvalidOperationException("Invalid Dispose() call order detected. Always use the using() statement and do not call Dispose() manually.");
                }

                // With A then B opened, disposing B makes A current again.
                Thread.SetData(Slot, _previousScope);
            }
        }
    }
}
