using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Localization
{
    /// <summary>
    /// This class allows to set the localization context, that
    /// can be used by all of the code running within it.
    /// </summary>
    /// <remarks>
    /// To localize the business logic, call the code under the
    /// localization context like this:
    /// <code>
    /// using (new CultureScope(CultureInfo.GetCultureInfo("it-IT"))) {
    ///   //My business logic code
    /// }
    /// </code>
    /// The thread culture is restored when the scope is disposed, allowing
    /// one to easily nest culture scoping.
    /// <par />
    /// A new culture scope is usually created:
    /// <list type="bullet">
    ///     <item>when a new culture is selected by the user (to reload data in the selected culture).</item>
    ///     <item>when the host application is started, or activated (culture typically retrieved from settings).</item>
    ///     <item>when some external parameter is received (e.g. web request).</item>
    /// </list>
    /// </remarks>
    public class CultureScope: IDisposable {
        /// <summary>
        /// Returns the culture set for the current thread (or <c>null</c> it it has not been set).
        /// </summary>
        public static CultureInfo ThreadScopeCulture {
            get {
                CultureScope currentScope = GetThreadScope();
                // This is null when no scope is open on the current thread.
                return currentScope == null ? null : currentScope._cultureInfo;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CultureScope"/> class.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        public CultureScope(CultureInfo cultureInfo) {
            ParameterHelper.ThrowIfNull(cultureInfo, "cultureInfo");
            // Only specific cultures such as "it-IT" are accepted. Neutral ones such as "it" are
            // rejected.
            if (cultureInfo.IsNeutralCulture) {
                throw new ArgumentException("Expecting a specific culture.", "cultureInfo");
            }
            _cultureInfo = cultureInfo;
            // The outer scope must be captured before the slot is overwritten. Each scope links to
            // its predecessor, forming a per-thread stack.
            _previousScope = GetThreadScope();
            // The slot is per thread, so this scope is invisible to code running on other threads.
            Thread.SetData(Slot, this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <see langword="true"/> to release both managed and unmanaged 
        /// resources; <see langword="false"/> to release only unmanaged resources.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Exception should never happen.")]
        protected virtual void Dispose(bool disposing) {
            // A second Dispose does nothing. With disposing false, the slot is left untouched.
            if (disposing && !_isDisposed) {
                CultureScope currentScope = GetThreadScope();
                // The scope is marked disposed before the possible throw, so a repeated call does
                // not throw again.
                _isDisposed = true;
                // Scopes must be disposed in reverse order of creation on the creating thread.
                // Otherwise the slot is cleared entirely, dropping every outer scope too.
                if (currentScope != this) {
                    // Leave the state clean in case someone is stupid enough to 
                    // dispose this more than once.
                    Thread.SetData(Slot, null);
                    throw new InvalidOperationException("Invalid Dispose() call order detected. Always use the using() statement and do not call Dispose() manually.");
                }

                // This restores the enclosing scope, or null when this was the outermost one.
                Thread.SetData(Slot, _previousScope);
            }
        }

        /// <summary>
        /// Returns the culture scope relative to the current executing thread.
        /// </summary>
        /// <returns></returns>
        private static CultureScope GetThreadScope() {
            return (CultureScope)Thread.GetData(Slot);
        }

        private readonly CultureInfo _cultureInfo;
        private readonly CultureScope _previousScope;
        private bool _isDisposed;

        /// <summary>
        /// A named slot is allocated once when the type initializes. Allocation fails if another
        /// slot with this name already exists in the application domain.
        /// </summary>
        private static readonly LocalDataStoreSlot Slot = Thread.AllocateNamedDataSlot(typeof(CultureScope).Name);
    }
}
