/*
 * Simulates the dosing stream device without RPC by acting as both the proxy and the callback
 * stub. StartStream starts a background thread that reads the loadcell's display weight at the
 * requested rate. Each reading is posted as a DosingWeightSample to the business worker, which
 * calls OnDosingWeightUpdate on CallbackServer when one is set. StopStream only sets a flag that
 * the loop checks. Timeouts and the algorithm type are ignored, and both handler-definition lists
 * are empty.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
  using System.Collections.Generic;
  using System.Globalization;
  using System.Threading;

  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.MtRpc;

  public class DosingStreamProxyMock : IDosingStreamProxy, IDosingStreamCallbackStub
  {
    #region Member

    private readonly ILoadcell _loadcell;
    private readonly IWorker _businessWorker;
    private bool _isCanceled;
    private int _sleepRate;

    #endregion

    public DosingStreamProxyMock(ILoadcell loadcell, IWorker businessWorker)
    {
      _loadcell = loadcell.ThrowIfNull("loadcell");
      _businessWorker = businessWorker.ThrowIfNull("businessWorker");
    }

    #region IProxy members

    public short InterfaceId
    {
      // Matches the id and version constants that DosingStream uses for its lookup.
      get { return 95; }
    }

    public byte InterfaceVersion
    {
      get { return 0; }
    }

    public byte TargetNodeId { get; set; }

    #endregion

    #region IStub members

    public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
    {
      get
      {
        // A new empty list is built on each read, so no response handlers are registered.
        var responseHandlers = new List<ResponseHandlerDefinition>();
        return responseHandlers;
      }
    }

    public IEnumerable<RequestHandlerDefinition<IDosingStreamCallbackServer>> RequestHandlerDefinitions
    {
      get
      {
        var requestHandlers = new List<RequestHandlerDefinition<IDosingStreamCallbackServer>>();
        return requestHandlers;
      }
    }

    #endregion

    #region IDosingStream members

    public void StartStream(byte updateRate, AlgorithmType algoType, int? millisecondsTimeout)
    {
      // The flag is cleared before the thread starts; otherwise a stream stopped earlier would
      // exit its loop at once.
      _isCanceled = false;
      // The byte is promoted to int, giving the sleep in milliseconds: rate 10 gives 100 ms, rate
      // 3 gives 333 ms after integer truncation, and rate 0 throws DivideByZeroException before
      // any thread starts.
      _sleepRate = (int)1000 / updateRate;
      var worker = new Thread(UpdateDosingWeight)
      {
        IsBackground = true,
        Name = "Worker DosingStreamProxyMock"
      };

      worker.Start();
    }

    public void StartStream(byte updateRate, AlgorithmType algoType)
    {
      StartStream(updateRate, algoType, null);
    }

    public void StopStream(int? millisecondsTimeout)
    {
      // The loop exits only after its current sleep finishes; there is no wait for the thread to
      // end.
      _isCanceled = true;
    }

    public void StopStream()
    {
      StopStream(null);
    }

    #endregion

    #region IDosingStreamCallbackStub members

    public IDosingStreamCallbackServer CallbackServer { get; set; }

    #endregion

    #region Member methods

    private void UpdateDosingWeight()
    {
      while (!_isCanceled)
      {
        // The weight is read on the loop thread, but it is parsed later on the business worker
        // inside the closure.
        var grossWeight = _loadcell.DisplayWeight;

        // CallbackServer is read once, so this iteration uses one consistent target for both the
        // null check and the call.
        var callback = CallbackServer;
        if (callback != null)
        {
          _businessWorker.DoTask(() =>
          {
            var stream = new DosingWeightSample
            {
              SpDosingWeight = float.Parse(grossWeight.NetValue.Value, CultureInfo.InvariantCulture),
              NetValue = new RoundedWeight
              {
                Value = float.Parse(grossWeight.NetValue.Value, CultureInfo.InvariantCulture),
                Stable = grossWeight.Properties.Stable
              }
            };
            callback.OnDosingWeightUpdate(stream);
          });
        }

        // The sleep comes after the task is posted, so each cycle takes the read time plus
        // _sleepRate.
        Thread.Sleep(_sleepRate);
      }
    }

    #endregion
  }
}
