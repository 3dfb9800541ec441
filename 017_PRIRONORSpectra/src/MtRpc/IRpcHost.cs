using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>This interface is used to be able to address this rpc endpoint, which makes it an rpc host</summary>
    public interface IRpcHost: IDisposable
    {
        /// <summary>Add a listener to the host</summary>
        /// <param name="listener">Listener to be added to the host</param>
        void AddListener(IRpcListener listener);
        
        /// <summary>
        /// Starts this host's listeners and enables them to detect incoming connections.
        /// </summary>
        void StartListening();
        
        /// <summary>
        /// Stops this host's listeners and thus disables them from detecting incoming connections.
        /// </summary>
        void StopListening();
    }
}
