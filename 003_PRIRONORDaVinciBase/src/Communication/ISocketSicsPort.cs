using System;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Base.Communication
{
   /// <summary>
   /// This port wrapps a SocketBehindInterface component and defines some handling for
   /// SocketUnavailable. 
   /// </summary>
   public interface ISocketSicsPort : ISicsPort,IDisposable
   {
      /// <summary>
      /// Raised when the socket behind the port can no longer be used, so owners can react or
      /// rebuild the port.
      /// </summary>
      event EventHandler SocketUnavailable;

      /// <summary>
      /// Starts the port, must be called before connecting to a <see cref="ISicsPortConnection"/>.
      /// </summary>
      void Start();
   }
}
