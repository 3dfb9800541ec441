/*
 * Frames WS messages for a byte transport and leaves the actual reading and writing of bytes to
 * subclasses. Outgoing messages are written by the WsParser into buffers from a pooled
 * BufferManager, handed to OnSendMessage, and then returned to the pool. Incoming bytes pass
 * through HandleMessageData to the same parser, whose MessageComplete event is relayed as
 * MessageReceived. IsOpen guards Open and Close so each hook runs once per change of state, and
 * Close resets the parser before it raises PortClosed.
 */
using System;
using System.ServiceModel.Channels;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract class WsPort : IWsPort, IDisposable
    {
        public const int MaxBufferPoolSize = 1048576;
        public const int MaxBufferSize = 524288;

        private readonly WsParser _wsParser;
        private readonly BufferManager _bufferManager;

        private EventHandler<WsMessageEventArgs> _messageReceived;
        private EventHandler<EventArgs> _portClosed;

        protected abstract void OnSendMessage(ArraySegment<byte> messageBuffer);

        protected abstract void Dispose(bool disposing);

        protected WsPort(MessageEncoder messageEncoder)
        {
            // The pool holds at most 1 MiB in total, with buffers of up to 512 KiB each: the
            // encoder takes a buffer of the parser's full message size, and Mono's pool refuses
            // buffers larger than its maximum.
            _bufferManager = BufferManager.CreateBufferManager(MaxBufferPoolSize, MaxBufferSize);
            // The parser draws from the same pool, so a buffer it returns from WriteMessage must
            // be given back to _bufferManager, as SendMessage does.
            _wsParser = new WsParser(ParameterHelper.ThrowIfNull(messageEncoder, "messageEncoder"), _bufferManager);
            _wsParser.MessageComplete += WsParserOnMessageComplete;
        }

        #region IWsPort Members

        public bool IsOpen
        {
            get; protected set;
        }

        public void Open()
        {
            if (IsOpen)
            {
                return;
            }

            OnOpen();

            IsOpen =  true;
        }

        protected virtual void OnOpen()
        {
        }

        public void Close()
        {

            if (!IsOpen)
            {
                return;
            }

            // IsOpen is cleared first, so a second Close made while the steps below run returns at
            // once.
            IsOpen = false;

            // The parser is reset before the subclass closes its transport and before PortClosed
            // handlers see the closed port.
            Reset();

            OnClose();

            FirePortClosed();
        }


        protected virtual void OnClose()
        {
        }

        public virtual void Reset()
        {
            _wsParser.Reset();
        }

        public void SendMessage(WsMessage message)
        {
            ParameterHelper.ThrowIfNull(message, "message");

            // A default segment has a null Array, which lets the finally block tell whether
            // WriteMessage ever produced a buffer.
            ArraySegment<byte> messageBuffer = new ArraySegment<byte>();

            try
            {
                messageBuffer = _wsParser.WriteMessage(message);

                OnSendMessage(messageBuffer);
            }
            finally
            {
                if (messageBuffer.Array != null)
                {
                    // The buffer goes back to the pool even when OnSendMessage throws, so failed
                    // sends do not drain the pool.
                    _bufferManager.ReturnBuffer(messageBuffer.Array);
                }
            }
        }

        public event EventHandler<WsMessageEventArgs> MessageReceived
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls do
            // not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
               _messageReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _messageReceived -= value;
            }
        }

        public event EventHandler<EventArgs> PortClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _portClosed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _portClosed -= value;
            }
        }

        #endregion

        private void WsParserOnMessageComplete(object sender, WsMessageEventArgs wsMessageEventArgs)
        {
            // Copying the delegate first means that an unsubscribe on another thread between the
            // check and the call cannot leave a null handler to invoke.
            var handler = _messageReceived;
            if (handler != null)
            {
                // Handlers receive the port, not the parser, as the sender.
                handler(this, wsMessageEventArgs);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected void FirePortClosed()
        {
            var handler = _portClosed;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        protected bool HandleMessageData(byte[] dataBuffer, int dataLength, ref int offset)
        {
             return _wsParser.HandleMessageData(dataBuffer, dataLength, ref offset);                 
        }     

        protected BufferManager BufferManager
        {
            get
            {
                return _bufferManager;
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            // The subclass releases its transport in Dispose(true), after which finalization is
            // suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
