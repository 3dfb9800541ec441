using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// One condition that limits the quality state of the balance; the quality state service combines all of them.
    /// </summary>
    public abstract class BaseQualityLimitation : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Raised by <see cref="OnChanged"/> when the limitation has changed whether it is met or
        /// what it does to the status light or the GWP approval.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Whether the limitation applies now.
        /// </summary>
        public bool IsMet { get; protected set; }

        /// <summary>
        /// The status light the balance shows while the limitation is met.
        /// </summary>
        public StatusLightState StatusLightState { get; protected set; }

        /// <summary>
        /// The GWP approval of the balance while the limitation is met.
        /// </summary>
        public GwpApprovedState GwpApprovedBalanceState { get; protected set; }

        /// <summary>
        /// The GWP approval of the weighing indicator while the limitation is met.
        /// </summary>
        public GwpApprovedState GwpApprovedWeighingIndicatorState { get; protected set; }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            Changed = null;
            ReleaseResources();
        }

        protected void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Releases what the limitation watches; called once, by Dispose.
        /// </summary>
        protected abstract void ReleaseResources();
    }
}
