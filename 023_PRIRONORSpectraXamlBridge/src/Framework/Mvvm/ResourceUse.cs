using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    /// <summary>
    /// Runs the begin action when created and the end action when disposed, so a using block
    /// brackets the use of a resource.
    /// </summary>
    internal sealed class ResourceUse : IDisposable
    {
        private Action<ResourceUse> _end;

        public ResourceUse(Action<ResourceUse> begin, Action<ResourceUse> end)
        {
            _end = end;
            begin(this);
        }

        /// <summary>
        /// The end action runs once.
        /// </summary>
        public void Dispose()
        {
            var end = _end;
            _end = null;
            if (end != null)
            {
                end(this);
            }
        }
    }
}
