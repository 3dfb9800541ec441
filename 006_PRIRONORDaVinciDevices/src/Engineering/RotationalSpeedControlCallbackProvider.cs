/*
 * Keeps a count of the clients that want rotational speed updates and passes each incoming update
 * to the event's subscribers. Activate gives each client a new Guid and builds the stub from this
 * object and the dispatcher on the first activation. Deactivate removes that Guid and disposes the
 * stub once no Guids remain, so a later Activate builds a new stub. One lock guards the activation
 * list, the stub and the disposed flag.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Engineering {
  public class RotationalSpeedControlCallbackProvider :
    IRotationalSpeedControlCallbackProvider,
    IDisposable,
    IRotationalSpeedControlCallbackServer,
    IServer {
    private readonly object _lock = new object();
    /// <summary>
    /// Activation ids still outstanding; the stub exists only while this list is non-empty.
    /// </summary>
    private readonly LinkedList<Guid> _activations = new LinkedList<Guid>();
    private readonly StubFactory<IRotationalSpeedControlCallbackServer, IRotationalSpeedControlCallbackStub> _stubFactory;
    private readonly IRpcDispatcher _rpcDispatcher;
    private IRotationalSpeedControlCallbackStub _stub;
    private bool _disposed;

    public RotationalSpeedControlCallbackProvider(
      StubFactory<IRotationalSpeedControlCallbackServer, IRotationalSpeedControlCallbackStub> stubFactory,
      IRpcDispatcher rpcDispatcher) {
      _stubFactory = stubFactory.ThrowIfNull("stubFactory");
      _rpcDispatcher = rpcDispatcher.ThrowIfNull("rpcDispatcher");
    }

    public event EventHandler<RotationalSpeedUpdateReceivedEventArgs> RotationalSpeedUpdateReceived;

    [RpcRequestHandler("BusinessWorker")]
    public void OnRotionalSpeedUpdate(
      IRpcRequestHeader header,
      byte index,
      MtRpc.Engineering.RotationStatus status,
      float rotationalSpeed) {
      RotationalSpeedUpdateReceivedEventArgs aArgs = new RotationalSpeedUpdateReceivedEventArgs(index, status, rotationalSpeed);
      // Copying the delegate first means an unsubscribe between the null check and the call cannot
      // cause a NullReferenceException.
      EventHandler<RotationalSpeedUpdateReceivedEventArgs> handler = RotationalSpeedUpdateReceived;
      if (handler != null) {
        handler(this, aArgs);
      }
    }

    public Guid Activate() {
      lock (_lock) {
        if (_disposed) {
          throw new ObjectDisposedException("RotionalSpeedUpdateProvider");
        }

        var activationId = Guid.NewGuid();
        _activations.AddLast(activationId);
        if (_stub == null) {
          _stub = _stubFactory(this, _rpcDispatcher);
        }

        return activationId;
      }
    }

    public void Deactivate(Guid activationId) {
      lock (_lock) {
        if (_disposed) {
          throw new ObjectDisposedException("RotionalSpeedUpdateProvider");
        }

        // An unknown id removes nothing; if the list is then empty, the stub is released again,
        // which does no harm because it is already null.
        _activations.Remove(activationId);
        if (_activations.Count == 0) {
          ReleaseResources();
        }
      }
    }

    private void ReleaseResources() {
      // A stub that does not implement IDisposable is simply dropped.
      IDisposable aDisposableStub = _stub as IDisposable;
      if (aDisposableStub != null) {
        aDisposableStub.Dispose();
      }

      _stub = null;
    }

    protected virtual void Dispose(bool disposing) {
      lock (_lock) {
        // Only the first Dispose call releases the stub; later calls do nothing, while Activate
        // and Deactivate throw from then on.
        if (disposing && !_disposed) {
          ReleaseResources();
          _disposed = true;
        }
      }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
