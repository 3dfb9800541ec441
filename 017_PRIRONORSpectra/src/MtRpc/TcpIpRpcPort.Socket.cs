namespace PRIRONOR.Spectra.MtRpc
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    using log4net.Core;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Socket handling of the port. On the wire every frame is preceded by the four-byte header
    /// read in ListenForFrame, which holds the frame length as a little-endian Int32.
    /// </summary>
    public partial class TcpIpRpcPort
    {
        /// <summary>
        /// Assigns the connected socket whose stream carries the frames.
        /// </summary>
        protected void SetSocket(Socket socket)
        {
            ParameterHelper.ThrowIfNull(socket, "socket");
            lock (this._streamLock)
            {
                var endpoint = socket.RemoteEndPoint as IPEndPoint;
                this.RemoteEndpoint = endpoint == null ? null : new Uri(string.Format("tcp://{0}", endpoint));
                this._stream = new NetworkStream(socket, true);
            }
        }

        public void SendFrame(byte[] frame, int length)
        {
            var header = BitConverter.GetBytes(length);
            try
            {
                lock (this._streamLock)
                {
                    if (this._stream == null || this.State != RpcPortState.Open)
                    {
                        throw new PortNotAvailableAnymoreException("the port is not open");
                    }
                    this._stream.Write(header, 0, header.Length);
                    this._stream.Write(frame, 0, length);
                    this._wasUsedForSending = true;
                }
            }
            catch (IOException e)
            {
                throw new PortNotAvailableAnymoreException(e.Message, e);
            }
            catch (ObjectDisposedException e)
            {
                throw new PortNotAvailableAnymoreException(e.Message, e);
            }
        }

        /// <summary>
        /// Closes the connection; the port reports Closed.
        /// </summary>
        public void Close()
        {
            this.DisposeStream();
            if (this._state != RpcPortState.Closed)
            {
                this.State = RpcPortState.Closed;
            }
        }

        private void HandleFrameStart(IAsyncResult ar)
        {
            try
            {
                var stream = this._stream;
                var read = stream.EndRead(ar);
                if (read == 0)
                {
                    this.ConnectionLost(null);
                    return;
                }
                ReadFully(stream, this._tcpFrameHeaderBytes, read, this._tcpFrameHeaderBytes.Length - read);
                var frame = new byte[BitConverter.ToInt32(this._tcpFrameHeaderBytes, 0)];
                ReadFully(stream, frame, 0, frame.Length);

                var handler = this.FrameReceived;
                if (handler != null)
                {
                    handler(frame);
                }
                this.ListenForFrame();
            }
            catch (IOException e)
            {
                this.ConnectionLost(e);
            }
            catch (ObjectDisposedException e)
            {
                this.ConnectionLost(e);
            }
        }

        private static void ReadFully(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var read = stream.Read(buffer, offset, count);
                if (read == 0)
                {
                    throw new IOException("connection closed by the remote side");
                }
                offset += read;
                count -= read;
            }
        }

        private void ConnectionLost(Exception e)
        {
            Tracer.Log(Level.Debug, m => m("connection lost: {0}", e == null ? "closed by remote side" : e.Message));
            if (this._state != RpcPortState.Closed)
            {
                this.State = RpcPortState.Closed;
            }
        }
    }
}
