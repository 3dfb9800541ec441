/*
 * Sends strings to a port on the output worker, at most one batch at a time, with a queue capped
 * at 10 entries. Send enqueues under _sendlock and, if no batch is in flight, drains the queue and
 * posts SendDequeuedMessages. That method writes each message under _portlock, then drains again
 * and reposts itself until the queue is empty. A timeout ends the batch and makes Send discard
 * messages for 10 seconds.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
  public class SicsPortQueueWriter : IDisposable
  {
    public SicsPortQueueWriter(ISicsPort sicsPort, IDateTimeAccess dateTimeAccess, IWorker outputWorker)
    {
      _sicsPort = sicsPort.ThrowIfNull("sicsPort");
      _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
      _outputWorker = outputWorker.ThrowIfNull("outputWorker");
    }

    /// <summary>
    /// Returns without blocking. During the timeout backoff the message is discarded rather than
    /// queued, and while a batch is running it is only queued for the next batch.
    /// </summary>
    public void Send(String message)
    {
      String[] messages;
      lock (_sendlock)
      {
        if (SkipMessagesBecauseOfTimeoutOnLastSend)
        {
          return;
        }

        EnqueueMessage(message);

        if (_isSending)
        {
          return;
        }

        messages = DequeueAllMessages();
        _isSending = true;
      }

      _outputWorker.DoTask(() => { SendDequeuedMessages(messages); });
    }

    private void SendDequeuedMessages(String[] messages)
    {
      // The first exception ends the batch, and the rest of that batch is dropped.
      foreach (var message in messages)
      {
        try
        {
          lock (_portlock)
          {
            // Checked inside _portlock so Dispose cannot null _sicsPort while SendCommand runs.
            if (_disposed)
              return;
            _sicsPort.SendCommand(message, null);
          }
          if (_timeoutOnLastSend)
          {
            _timeoutOnLastSend = false;
            Log.Warn("Continuous weight value updates are sent again.");
          }
        }
        catch (TimeoutException)
        {
          // Only the first timeout in a run is logged, but every timeout restarts the backoff
          // period.
          _lastTimeoutExceptionDateTime = _dateTimeAccess.Now;
          if (!_timeoutOnLastSend)
          {
            _timeoutOnLastSend = true;
            Log.Warn("Timeout while sending a continuous weight value update.");
          }

          break;
        }
        catch (InvalidOperationException)
        {
          // port no longer available 
          Log.Warn("Port is closed while sending a continuous weight value update.");
          break;
        }
        catch (SpectraCommunicationException)
        {
          // port no longer available
          Log.Warn("Port is closed while sending a continuous weight value update.");
          break;
        }
      }

      // Draining under _sendlock means a concurrent Send either sees _isSending true and has its
      // message picked up here, or sees it false and starts its own batch. When the backoff
      // applies, the drained messages are discarded.
      lock (_sendlock)
      {
        messages = DequeueAllMessages();
        if (messages.Length == 0 || SkipMessagesBecauseOfTimeoutOnLastSend)
        {
          _isSending = false;
          return;
        }
      }

      _outputWorker.DoTask(() => { SendDequeuedMessages(messages); });
    }

    /// <summary>
    /// For example, after a timeout at time t, a Send at t+4s is skipped and a Send at t+12s goes
    /// through.
    /// </summary>
    private Boolean SkipMessagesBecauseOfTimeoutOnLastSend
    {
      get
      {
        if (!_timeoutOnLastSend)
        {
          return false;
        }

        var timeElapsed = _dateTimeAccess.Now - _lastTimeoutExceptionDateTime;
        return timeElapsed.TotalMilliseconds < MinRetryTimeAfterTimeoutException;
      }
    }

    /// <summary>
    /// With 10 messages queued, an 11th drops the oldest, so the newest 10 remain.
    /// </summary>
    private void EnqueueMessage(String message)
    {
      lock (_queuelock)
      {
        _queue.Enqueue(message);
        while (_queue.Count > MaxQueueSize)
        {
          _queue.Dequeue();
        }
      }
    }

    private String[] DequeueAllMessages()
    {
      String[] messages;
      lock (_queuelock)
      {
        messages = _queue.ToArray();
        _queue.Clear();
      }

      return messages;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(Boolean disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          // Taking _portlock makes Dispose wait for any SendCommand in progress before releasing
          // the port.
          lock (_portlock)
          {
            _disposed = true;
            _sicsPort = null!;
          }

          lock (_queuelock)
          {
            _queue.Clear();
          }
        }
      }
    }
    
    private static readonly ILog Log = LogManager.GetLogger(typeof(SicsPortQueueWriter));

    private const Int32 MaxQueueSize = 10;
    private volatile Boolean _disposed;
    private volatile Boolean _isSending;
    private const Int32 MinRetryTimeAfterTimeoutException = 10000;
    private Boolean _timeoutOnLastSend;
    private ISicsPort _sicsPort;
    private readonly IDateTimeAccess _dateTimeAccess;
    private readonly IWorker _outputWorker;
    private readonly Object _queuelock = new();
    private readonly Object _sendlock = new();
    private readonly Object _portlock = new();
    private Queue<String> _queue = new(MaxQueueSize);
    private DateTime _lastTimeoutExceptionDateTime = DateTime.MinValue;
  }
}
