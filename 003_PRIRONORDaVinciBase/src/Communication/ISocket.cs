/*
 * Puts a socket behind an interface whose members mirror those of System.Net.Sockets.Socket,
 * except that accepted connections come back as ISocket instead of Socket. A listener goes through
 * Bind, then Listen, then BeginAccept. The IAsyncResult from BeginAccept is then passed to
 * EndAccept.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;

namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface ISocket : IDisposable
   {
      [SuppressMessage("Microsoft.Naming","CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EndPoint")]
      EndPoint LocalEndPoint { get; }

      [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EndPoint")]
      EndPoint RemoteEndPoint { get; }

      bool Connected { get; }

      int Available { get; }

      /// <summary>
      /// microSeconds is the wait time, and the SelectMode chooses whether readability, writability
      /// or an error condition is checked.
      /// </summary>
      [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "microSeconds")]
      bool Poll(int microSeconds, SelectMode mode);

      IAsyncResult BeginAccept(AsyncCallback callback,object state);

      void Bind(EndPoint localEP);

      void Listen(int backlog);

      void Close();

      /// <summary>
      /// Completes an accept started by BeginAccept, using the IAsyncResult that BeginAccept
      /// returned.
      /// </summary>
      ISocket EndAccept(IAsyncResult asyncResult);

      System.IO.Stream CreateStream();

      int Send(byte[] buffer);

      /// <summary>
      /// offset and size pick out the slice of buffer to send.
      /// </summary>
      [SuppressMessage("Microsoft.Naming","CA1726:UsePreferredTerms", MessageId = "Flags")]
      int Send(byte[] buffer,int offset,int size,SocketFlags socketFlags);
   }
}
