using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc.Commands;
using PRIRONOR.Spectra.MtRpc.Port;
using PRIRONOR.Spectra.MtRpc.Serializer;
using Stateless;
using log4net;
using log4net.Core;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtRpc
{
  /// <summary>
  /// This class makes a <see cref="IRpcChannel"/> reconnectable. In case the 
  /// encapsulated channel goes into <see cref="RpcChannelState.Error"/> state and the channel is 
  /// a client channel it tries to reconnect to the target PRIRONOR-Rpc node. If the channel is a 
  /// server channel the channel will be closed and the server channel is switched to listen 
  /// mode.
  /// </summary>
  public sealed partial class ReconnectableRpcChannel
      : IRpcChannel, IDisposable
  {
    #region Inner types

    /// <summary>
    /// Possible reconnectable channel states.
    /// </summary>
    private enum ReconnectableChannelState
    {
      Closed,
      Open,
      Reconnecting,
      Failed
    }

    /// <summary>
    /// Base class of the different strategies used by the ReconnectableRpcChannel 
    /// implementation. Depending on the inner channel type (client/server) a specific 
    /// strategy has to be applied.
    /// </summary>
    private abstract class ChannelStrategy
        : IDisposable
    {
      public void Dispose()
      {
        OnDispose(true);
        GC.SuppressFinalize(this);
      }

      internal virtual void StartReconnect(ReconnectableRpcChannel channel)
      { }

      internal virtual void StopReconnect()
      { }

      protected virtual void OnDispose(bool isDisposing)
      { }
    }

    /// <summary>
    /// Implements the reconnection strategy appliable for a client channel.
    /// </summary>
    private sealed partial class ClientStrategy
        : ChannelStrategy
    {
      private readonly TimeSpan _interval;
      private readonly object _timerLock = new object();
      private readonly IReconnectableRpcPort _port;
      private readonly Timer _reconnectionTimer;
      private bool _continueReconnection;

      internal ClientStrategy(IReconnectableRpcPort port, TimeSpan interval)
      {
        if (port == null)
        {
          throw new ArgumentNullException("port");
        }

        _port = port;
        _interval = interval;
        _reconnectionTimer = new Timer(TryReconnect, null, InfinteTimeout, InfinteTimeout);
      }

      internal override void StartReconnect(ReconnectableRpcChannel channel)
      {
        base.StartReconnect(channel);
        // The port is closed before the retry timer starts. Each tick then attempts a fresh open
        // after the given interval.
        _port.Close();

        lock (_timerLock)
        {
          _continueReconnection = true;
          StartReconnectionTimer();
        }
      }

      internal override void StopReconnect()
      {
        base.StopReconnect();
        lock (_timerLock)
        {
          _continueReconnection = false;
          _reconnectionTimer.Change(InfinteTimeout, InfinteTimeout);
        }
      }

      private void StartReconnectionTimer()
      {
        lock (_timerLock)
        {
          // The flag is checked under the lock so that a StopReconnect racing with a timer
          // callback prevents the timer from being rearmed.
          if (_continueReconnection)
          {
            _reconnectionTimer.Change(_interval, InfinteTimeout);
          }
        }
      }

      protected override void OnDispose(bool isDisposing)
      {
        if (isDisposing)
        {
          StopReconnect();
          _reconnectionTimer.Dispose();
        }

        base.OnDispose(isDisposing);
      }
    }

    /// <summary>
    /// Implements the reconnection strategy on a server channel.
    /// </summary>
    private sealed class ServerStrategy
        : ChannelStrategy
    {
      internal override void StartReconnect(ReconnectableRpcChannel channel)
      {
        base.StartReconnect(channel);
        // A server cannot redial. It drops the broken link and expects a new one to be supplied
        // through ConnectInnerChannel.
        channel.DisposeInnerChannel();
      }
    }

    #endregion // Inner types

    private const int MaxMessageBufferSize = 10;
    private static readonly ILog Tracer = LogManager.GetLogger(typeof(ReconnectableRpcChannel));
    private static readonly TimeSpan InfinteTimeout = TimeSpan.FromMilliseconds(-1);
    private readonly TimeSpan _reconnectionTimeout;
    private readonly Timer _reconnectionTimer;
    private readonly ManualResetEvent _channelAvailable = new ManualResetEvent(false);
    private readonly StateMachine<ReconnectableChannelState, RpcChannelState> _machine =
        new StateMachine<ReconnectableChannelState, RpcChannelState>(ReconnectableChannelState.Closed);
    private readonly Dictionary<uint, IRpcMessage> _pendingRequests = new Dictionary<uint, IRpcMessage>();
    private readonly Queue<uint> _receivedMessages = new Queue<uint>();
    private readonly ChannelStrategy _strategy;
    private readonly LinkedList<IRpcMessage> _sentMessages = new LinkedList<IRpcMessage>();
    private IRpcChannel _innerChannel;
    private string _lastNodeId = "n/a";
    private volatile bool _isDisposed;

    /// <summary>
    /// Standard .ctor.
    /// </summary>
    /// <param name="innerChannel">internally used non-reconnectable channel.</param>
    /// <param name="reconnectionTimeout"> time to reconnect</param>
    private ReconnectableRpcChannel(IRpcChannel innerChannel, TimeSpan reconnectionTimeout, ChannelStrategy strategy)
    {
      _reconnectionTimeout = reconnectionTimeout;
      _strategy = strategy;
      _reconnectionTimer = new Timer(ReconnectionTimeoutElapsed, null, InfinteTimeout, InfinteTimeout);
      SetupStateMachine();
      ConnectInnerChannel(innerChannel);
    }

    /// <summary>
    /// Creates a new reconnectable channel for a client, reconnecting on the specific port.
    /// </summary>
    public static ReconnectableRpcChannel CreateClientChannel(
        IRpcChannel innerChannel, TimeSpan reconnectionTimeout, TimeSpan reconnectionInterval)
    {
      // The port cast may yield null, in which case the ClientStrategy constructor throws
      // ArgumentNullException.
      ClientStrategy strategy = new ClientStrategy(
          innerChannel.Port as IReconnectableRpcPort, reconnectionInterval);
      ReconnectableRpcChannel channel = new ReconnectableRpcChannel(
          innerChannel, reconnectionTimeout, strategy);

      return channel;
    }

    /// <summary>
    /// Creates a new reconnectable channel for a server.
    /// </summary>
    public static ReconnectableRpcChannel CreateServerChannel(
        IRpcChannel innerChannel, TimeSpan reconnectionTimeout)
    {
      ServerStrategy strategy = new ServerStrategy();
      ReconnectableRpcChannel channel = new ReconnectableRpcChannel(
          innerChannel, reconnectionTimeout, strategy);

      return channel;
    }

    /// <summary>
    /// Setup the inner state machine that represents the reconnectable RPC channel state.
    /// The state machine consists of 4 states where each state represents an RPC channel state.
    /// </summary>
    private void SetupStateMachine()
    {
      _machine.Configure(ReconnectableChannelState.Closed)
          .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
          .Permit(RpcChannelState.Error, ReconnectableChannelState.Failed)
          .Permit(RpcChannelState.Open, ReconnectableChannelState.Open);
      // OnEntry actions run in the order they are registered. Buffered messages are resent before
      // the state-change event fires and before blocked senders are released, so new sends cannot
      // overtake the resends.
      _machine.Configure(ReconnectableChannelState.Open)
          .OnEntry(ResendMessages, "Resend messages.")
          .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
          .OnEntry(ReleaseCallingThreads, "Release calling threads.")
          .Permit(RpcChannelState.Closed, ReconnectableChannelState.Closed)
          .Permit(RpcChannelState.Error, ReconnectableChannelState.Reconnecting);
      // The state machine ignores Closed while reconnecting, because the client strategy closes
      // the port itself and the inner channel reports that closing.
      _machine.Configure(ReconnectableChannelState.Reconnecting)
          .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
          .OnEntry(StartReconnection, "Start to reconnect.")
          .OnExit(StopReconnection, "Stop to reconnect.")
          .Permit(RpcChannelState.Open, ReconnectableChannelState.Open)
          .Permit(RpcChannelState.Error, ReconnectableChannelState.Failed)
          .Ignore(RpcChannelState.Closed);
      // In Failed, blocked senders are released so they fail on the Open state check in
      // SendOnInnerChannel instead of waiting.
      _machine.Configure(ReconnectableChannelState.Failed)
          .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
          .OnEntry(SendExceptionToBlockedThreads, "Send exceptions to blocked threads.")
          .OnEntry(ReleaseCallingThreads, "Release calling threads.")
          .Ignore(RpcChannelState.Closed)
          .Ignore(RpcChannelState.Open)
          .Ignore(RpcChannelState.Error);
    }

    private string GetLoggingContext()
    {
      string nodeIdText = string.Empty;

      // Only a ContextAwareRpcChannelBase exposes a node id. Otherwise the last known id is shown
      // in parentheses.
      ContextAwareRpcChannelBase channel = InnerChannel as ContextAwareRpcChannelBase;
      if (channel != null)
      {
        switch (channel.AssignedNodeId)
        {
          case 254:
            nodeIdText = "---";
            break;

          case 253:
            nodeIdText = "dyn";
            break;

          default:
            nodeIdText = channel.AssignedNodeId.ToString();
            break;
        }

        _lastNodeId = nodeIdText;
      }
      else
      {
        nodeIdText = string.Format("({0})", _lastNodeId);
      }

      return string.Format("{0}|{1}", nodeIdText, (InnerChannel != null) ? Port.RemoteUri() : "no inner");
    }

    /// <summary>
    /// Handle a RPC channel state change.
    /// </summary>
    /// <param name="transition"></param>
    private void OnRpcStateChanged(StateMachine<ReconnectableChannelState, RpcChannelState>.Transition transition)
    {
      RpcChannelState oldState = ToRpcChannelState(transition.Source);
      RpcChannelState currentState = ToRpcChannelState(transition.Destination);
      if (Tracer.IsDebugEnabled)
      {
        Tracer.Log(Level.Debug, m => m("State change: internal={0} external={1}", transition.Destination, currentState), GetLoggingContext);
      }

      // The event fires only when the external state actually changes. Failed and Error map to the
      // same external value.
      if ((oldState != currentState) && (StateChanged != null))
      {
        StateChanged.Invoke(this, new RpcChannelStateChangedEventArgs(currentState, null));
      }
    }

    /// <summary>
    /// Release all threads blocked in SendMessage(..) method.
    /// </summary>
    private void ReleaseCallingThreads()
    {
      // Once disposed, the wait handle is closed, so Set must not be called on it.
      if (!_isDisposed)
      {
        _channelAvailable.Set();
      }
    }

    /// <summary>
    /// Resend messages that where saved in buffer because they couldn't be sent because of a wrong state.
    /// </summary>
    private void ResendMessages()
    {
      lock (_sentMessages)
      {
        if (_sentMessages.Any())
        {
          Tracer.Log(Level.Debug, m => "re-sending last messages", GetLoggingContext);

          // The list is kept newest first by AddFirst, so it is walked in reverse to resend the
          // messages in their original order.
          foreach (IRpcMessage message in _sentMessages.Reverse())
          {
            _innerChannel.SendMessage(message);
          }
        }
      }
    }

    /// <summary>
    /// Stops the timer for reconnection and the reconnection itself.
    /// </summary>
    private void StopReconnection()
    {
      Tracer.Log(Level.Debug, m => "stop reconnection", GetLoggingContext);
      // Any transition out of Reconnecting, to Open or to Failed, cancels the timeout so a late
      // tick cannot fail a recovered channel.
      _reconnectionTimer.Change(InfinteTimeout, InfinteTimeout);
      _strategy.StopReconnect();
    }

    /// <summary>
    /// Stars the timer for reconnection and the reconnection itself. All threads that 
    /// are waiting for message sending are released and a RpcException is send to them.
    /// </summary>
    private void StartReconnection()
    {
      Tracer.Log(Level.Debug, m => "start reconnection", GetLoggingContext);

      // The event is reset first so that senders block for the duration of the reconnect instead
      // of using a broken inner channel.
      _channelAvailable.Reset();
      _strategy.StartReconnect(this);

      // Release all threads that are waiting for a pending request response.
      SendExceptionToBlockedThreads();

      // Bounds the whole reconnect attempt. When the timer elapses, ReconnectionTimeoutElapsed
      // fires Error, which moves the channel from Reconnecting to Failed.
      _reconnectionTimer.Change(_reconnectionTimeout, InfinteTimeout);
    }

    /// <summary>
    /// Dispatch an exception message for all pending RPC requests.
    /// </summary>
    private void SendExceptionToBlockedThreads()
    {
      lock (_sentMessages)
      {
        // A synthetic exception reply, with source and target swapped and the same sequence
        // number, is raised for every pending request so waiting callers are released. The pending
        // entries themselves are removed only when these replies pass through MarkAsDispatched.
        foreach (IRpcMessage request in _pendingRequests.Values)
        {
          if (MessageReceived != null)
          {
            RpcMessage exceptionMessage = new RpcMessage(RpcMessageType.Exception, w => w.Write((short)4))
            {
              InterfaceId = request.InterfaceId,
              InterfaceVersion = request.InterfaceVersion,
              TargetNodeId = request.SourceNodeId,
              SourceNodeId = request.TargetNodeId,
              SequenceNumber = request.SequenceNumber,
              ProcedureIndex = request.ProcedureIndex
            };
            Tracer.Log(Level.Debug, m => m("sending exception for {0}.{1}", exceptionMessage.InterfaceId, exceptionMessage.ProcedureIndex), GetLoggingContext);
            MessageReceived(exceptionMessage);
          }
        }
      }
    }

    /// <summary>
    /// Handle a message of inner channel.
    /// </summary>
    /// <param name="message"></param>
    private void HandleInnerChannelMessageReceived(IRpcMessage message)
    {
      Tracer.Log(Level.Debug, m => "Message of inner channel received", GetLoggingContext);
      uint messageId = FormMessageId(message);
      if (!WasMessageDispatched(messageId))
      {
        MarkAsDispatched(messageId, message.MessageType);

        if (MessageReceived != null)
        {
          MessageReceived(message);
        }
      }
      else
      {
        Tracer.Log(Level.Debug, m => m("Message 0x{0:X8} was already dispatched", messageId), GetLoggingContext);
      }
    }

    /// <summary>
    /// Mark a message as already dispatched. With this information, duplicated message because
    /// of re-sending or out-dated information can be suppressed.
    /// </summary>
    private void MarkAsDispatched(uint messageId, RpcMessageType type)
    {
      Tracer.Log(Level.Debug, m => m("marking message 0x{0:X8} as dispatched", messageId), GetLoggingContext);
      lock (_receivedMessages)
      {
        // Collecting the last message IDs received.
        _receivedMessages.Enqueue(messageId);
        // Only the last 10 message IDs are remembered. A duplicate that arrives after ten newer
        // messages is dispatched again.
        while (_receivedMessages.Count > MaxMessageBufferSize)
        {
          _receivedMessages.Dequeue();
        }
      }

      // Only replies clear pending state. Requests are recorded solely for duplicate suppression.
      if ((type == RpcMessageType.Response) || (type == RpcMessageType.Exception))
      {
        // Remove from sent requests for possible resend.
        uint untypedMessageId = messageId & 0x0FFFFFFF;
        lock (_sentMessages)
        {
          IRpcMessage sentMessage;
          if (_pendingRequests.TryGetValue(untypedMessageId, out sentMessage))
          {
            Tracer.Log(Level.Debug, m => m("removing message 0x{0:X8} from pending requests", untypedMessageId), GetLoggingContext);
            _pendingRequests.Remove(untypedMessageId);
            _sentMessages.Remove(sentMessage);
          }
          else
          {
            // A reply with no pending request is still dispatched to MessageReceived by the
            // caller. It is only logged here.
            Tracer.Log(Level.Warn, m => m("no pending request found for 0x{0:X8} -> {1}", untypedMessageId, string.Join("; ", _pendingRequests.Keys.Select(v => string.Format("0x{0:X8}", v)).ToArray())), GetLoggingContext);
          }
        }
      }
    }

    /// <summary>
    /// Check whether the specific message was already dispatched in the current session.
    /// </summary>
    /// <param name="messageId">message ID that identifies the message</param>
    /// <returns>true if message was already dispatched; otherwise false.</returns>
    private bool WasMessageDispatched(uint messageId)
    {
      bool dispatched;
      lock (_receivedMessages)
      {
        dispatched = _receivedMessages.Contains(messageId);
      }

      return dispatched;
    }

    /// <summary>
    /// Form a message ID out of the message properties.
    /// </summary>
    private static uint FormMessageId(IRpcMessage message)
    {
      uint typeValue = (uint)message.MessageType;
      uint seqNo = message.SequenceNumber;
      // checked makes a negative interface id throw OverflowException instead of wrapping to a
      // large unsigned value.
      uint interfaceId = checked((uint)message.InterfaceId);
      uint procIndex = message.ProcedureIndex;
      // Message ID packs four fields into 32 bits: type in bits 28-31, interface id in bits 12-27,
      // procedure index in bits 4-11, and only the low 4 bits of the sequence number. Example:
      // type 2, interface 0x0123, procedure 5, sequence 0x37 gives 0x20123057. Sequence numbers 16
      // apart therefore collide.
      uint messageId = ((typeValue << 28) & 0xF0000000) |
                       ((interfaceId << 12) & 0x0FFFF000) |
                       ((procIndex << 4) & 0x00000FF0) |
                       seqNo & 0x0000000F;
      return messageId;
    }

    /// <summary>
    /// Handle reconnection timeout.
    /// </summary>
    /// <param name="state">not used</param>
    private void ReconnectionTimeoutElapsed(object state)
    {
      Tracer.Log(Level.Debug, m => "reconnection timeout elapsed.", GetLoggingContext);
      _machine.Fire(RpcChannelState.Error);
    }

    /// <summary>
    /// Handles a state change for inner channel.
    /// </summary>
    private void HandleInnerChannelStateChanged(object sender, RpcChannelStateChangedEventArgs e)
    {
      if (_isDisposed)
      {
        return;
      }

      Tracer.Log(Level.Debug, m => m("Handle inner state change to '{0}' (current state '{1}')", e.NewState, _machine.State), GetLoggingContext);
      try
      {
        _machine.Fire(e.NewState);
      }
      catch (InvalidOperationException)
      {
        Tracer.Log(Level.Error, m => m("state transition failed trigger '{0}' (current state '{1}')", e.NewState, _machine.State), GetLoggingContext);
        throw;
      }
    }

    /// <summary>
    /// Send a RPC message.
    /// </summary>
    /// <param name="message">Message to send.</param>
    public void SendMessage(IRpcMessage message)
    {
      int exceptionCount = 0;
      while (true)
      {
        try
        {
          SendOnInnerChannel(message);
        }
        catch (SpectraCommunicationException)
        {
          // The counter is checked before it is incremented, so a message gets up to seven
          // attempts in total before the exception is passed to the caller.
          if ((exceptionCount > 5) || _isDisposed)
          {
            throw;
          }

          ++exceptionCount;
          // The buffer-size constant of 10 is reused here as a 10 ms pause between attempts.
          Thread.Sleep(MaxMessageBufferSize);
          continue;
        }

        break;
      }
    }

    /// <summary>
    /// RPC port of underlying PRIRONOR-Rpc channel.
    /// </summary>
    public IRpcPort Port
    {
      get
      {
        if (_innerChannel == null)
        {
          return null;
        }

        return _innerChannel.Port;
      }
    }

    /// <summary>
    /// Enables/disables the hearbeat mechanism. Your application MUST enable the hearbeat mechanism in cyclic sequences.
    /// </summary>
    public bool HeartbeatActive
    {
      get { return _innerChannel.HeartbeatActive; }
      set { _innerChannel.HeartbeatActive = value; }
    }

    /// <summary>
    /// Sends a message. The channel can handle re-sequencing in cases a channel goes down 
    /// and back while messages are pending.
    /// </summary>
    /// <param name="message">Message</param>
    private void SendOnInnerChannel(IRpcMessage message)
    {
      if (!_isDisposed)
      {
        // A timed-out wait throws, so the message is not silently dropped. After dispose the wait
        // is skipped so that the disposed check below can throw.
        if (!_channelAvailable.WaitOne((int)_reconnectionTimeout.TotalMilliseconds, false))
        {
          throw new SpectraCommunicationException("The channel could not be re-connected");
        }
      }

      if (_isDisposed)
      {
        throw new SpectraCommunicationException(
            "the channel was disposed and can no longer be used for communication", new ObjectDisposedException("ReconnectableRpcChannel"));
      }

      if (!_machine.IsInState(ReconnectableChannelState.Open))
      {
        throw new SpectraCommunicationException("The channel could not be re-connected");
      }

      // The type bits are cleared so that the key matches the one MarkAsDispatched derives from
      // the response or exception.
      uint messageId = FormMessageId(message) & 0x0FFFFFFF;
      lock (_sentMessages)
      {
        // Sending message
        _innerChannel.SendMessage(message);

        // Store message in case we have to resend it later.
        _sentMessages.AddFirst(message);
        // While reconnecting the buffer is never trimmed, so every message sent in that phase
        // stays available for resending. Otherwise, once it holds more than 10 messages, it is cut
        // back to the newest 5.
        if ((_machine.State != ReconnectableChannelState.Reconnecting) && (_sentMessages.Count() > MaxMessageBufferSize))
        {
          while (_sentMessages.Count() > 5)
          {
            _sentMessages.RemoveLast();
          }
        }

        // Check for two-way request.
        if (message.MessageType == RpcMessageType.TwoWayRequest)
        {
          try
          {
            // Dictionary.Add throws on a duplicate key. Two outstanding two-way requests with the
            // same masked ID, for example sequence numbers that differ by 16, end up here.
            _pendingRequests.Add(messageId, message);
          }
          catch (ArgumentException)
          {
            Tracer.Log(Level.Error, m => m("could not add 0x{0:X8} -> {1}", messageId, string.Join("; ", _pendingRequests.Keys.Select(v => string.Format("0x{0:X8}", v)).ToArray())), GetLoggingContext);
            throw;
          }
        }
      }

      Tracer.Log(Level.Debug, m => m("added message 0x{0:X8} to sent messages", messageId), GetLoggingContext);
    }

    /// <summary>
    /// Connect a new inner channel that has been opened and connected to a 
    /// replaced/new instance of a RPC node.
    /// </summary>
    /// <param name="innerChannel">The connected non-raw RPC channel.</param>
    internal void ConnectInnerChannel(IRpcChannel innerChannel)
    {
      if (innerChannel == null)
      {
        throw new ArgumentNullException("innerChannel");
      }

      // Only one inner channel may be attached at a time. The previous one must be detached by
      // DisposeInnerChannel first.
      if (_innerChannel != null)
      {
        throw new InvalidOperationException("there is still an inner channel connected.");
      }

      // Connect inner channel.
      _innerChannel = innerChannel;
      _innerChannel.StateChanged += HandleInnerChannelStateChanged;
      _innerChannel.MessageReceived += HandleInnerChannelMessageReceived;
      Tracer.Log(Level.Debug, m => m("reconnect new inner channel in state {0}", innerChannel.State), GetLoggingContext);
    }

    /// <summary>
    /// Detach and disposes the current inner channel.
    /// </summary>
    private void DisposeInnerChannel()
    {
      if (_innerChannel != null)
      {
        Tracer.Log(Level.Debug, m => "disposing inner channel", GetLoggingContext);
        // Handlers are unsubscribed before disposing so that state events raised during disposal
        // do not drive the state machine.
        _innerChannel.StateChanged -= HandleInnerChannelStateChanged;
        _innerChannel.MessageReceived -= HandleInnerChannelMessageReceived;

        IDisposable disposable = _innerChannel as IDisposable;
        if (disposable != null)
        {
          disposable.Dispose();
        }

        _innerChannel = null;
      }
    }

    /// <summary>
    /// Disposes the current inner channel, all sync objects and reconnection timer.
    /// </summary>
    public void Dispose()
    {
      if (!_isDisposed)
      {
        _isDisposed = true;
        // Waiting callers receive their exception replies before the event handlers are cleared
        // below.
        SendExceptionToBlockedThreads();
        // Blocked senders wake up and throw, because the disposed flag is already set.
        _channelAvailable.Set();
        Tracer.Log(Level.Debug, m => "disposing reconnectable channel", GetLoggingContext);

        _reconnectionTimer.Change(InfinteTimeout, InfinteTimeout);
        _reconnectionTimer.Dispose();
        // Handlers are dropped so that no events reach subscribers during teardown.
        StateChanged = null;
        MessageReceived = null;
        DisposeInnerChannel();
        _strategy.Dispose();

        _channelAvailable.Close();
      }
    }

    #region IRpcChannel Members

    /// <summary>
    /// An incoming message was received.
    /// </summary>
    public event MessageReceivedEventHandler MessageReceived;

    /// <summary>
    /// The state of the RPC channel has changed.
    /// </summary>
    public event EventHandler<RpcChannelStateChangedEventArgs> StateChanged;

    /// <summary>
    /// The state of the RPC channel. The channel might be reconnecting or might have failed.
    /// </summary>
    public RpcChannelState State
    {
      get { return ToRpcChannelState(_machine.State); }
    }

    /// <summary>
    /// The inner channel used to communicate.
    /// </summary>
    public IRpcChannel InnerChannel
    {
      get { return _innerChannel; }
    }

    #endregion

    /// <summary>
    /// Converts a internal reconnectable RPC channel state.
    /// </summary>
    private static RpcChannelState ToRpcChannelState(ReconnectableChannelState state)
    {
      switch (state)
      {
        case ReconnectableChannelState.Closed:
          return RpcChannelState.Closed;

        case ReconnectableChannelState.Open:
          return RpcChannelState.Open;

        case ReconnectableChannelState.Reconnecting:
          return RpcChannelState.Reconnecting;

        // Failed maps to Error.
        default:
          return RpcChannelState.Error;
      }
    }
  }
}
