namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
  using PRIRONOR.Spectra.MtRpc;
  using System;
  using System.Collections.Generic;
  using PRIRONOR.Spectra.MtRpc.Serializer;
  using System.CodeDom.Compiler;

  /// <summary>
  /// ILabX weighing service callback interface proxy
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
  public class LabXWeighingServiceCallbackProxy : PRIRONOR.Spectra.MtRpc.ProxyBase, ILabXWeighingServiceCallbackProxy
  {
    /// <summary>
    /// The proxies MTU
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const int LabXWeighingServiceCallbackMtu = 1104111;

#pragma warning disable 1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const short LabXWeighingServiceCallbackInterfaceId = 6;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const byte LabXWeighingServiceCallbackInterfaceVersion = 0;
#pragma warning restore 1591

#pragma warning disable 1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetWeightMeasurementProcedureIndex = (byte) 0;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnDetectWeightProcedureIndex = (byte) 1;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnDoZeroProcedureIndex = (byte) 2;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnDoTareProcedureIndex = (byte) 3;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetTestWeightsForTestProcedureIndex = (byte) 4;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetTestWeightDetailsProcedureIndex = (byte) 5;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnTestResultCreatedProcedureIndex = (byte) 6;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnTestFinishedProcedureIndex = (byte) 7;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnPerformTestProcedureIndex = (byte) 8;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnPerformAdjustmentProcedureIndex = (byte) 9;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetTestWeightsForAdjustmentProcedureIndex = (byte) 10;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnAdjustmentResultCreatedProcedureIndex = (byte) 11;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnAdjustmentFinishedProcedureIndex = (byte) 12;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetFilteredDynamicWeightProcedureIndex = (byte) 13;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnGetTimedDynamicWeightProcedureIndex = (byte) 14;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnStartIntervalWeighingProcedureIndex = (byte) 15;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnIntervalDataProcedureIndex = (byte) 16;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const int OnIntervalWeighingStateChangedProcedureIndex = (byte) 17;
#pragma warning restore 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private bool _disposed = false;

    /// <summary>
    /// Initializezs a new instance of the <see cref="LabXWeighingServiceCallbackProxy"/> class
    /// </summary>
    /// <param name="targetNodeId">target node id</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXWeighingServiceCallbackProxy(byte targetNodeId)
      : base (targetNodeId, LabXWeighingServiceCallbackInterfaceId, LabXWeighingServiceCallbackInterfaceVersion) { }

    /// <summary>
    /// Initializezs a new instance of the <see cref="LabXWeighingServiceCallbackProxy"/> class
    /// </summary>
    /// <param name="dispatcher">dispatcher</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXWeighingServiceCallbackProxy(IRpcDispatcher dispatcher)
      : this(0, dispatcher) { }

    /// <summary>
    /// Initializezs a new instance of the <see cref="LabXWeighingServiceCallbackProxy"/> class
    /// </summary>
    /// <param name="targetNodeId">target node id</param>
    /// <param name="dispatcher">dispatcher</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public LabXWeighingServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
      : base (targetNodeId, LabXWeighingServiceCallbackInterfaceId, LabXWeighingServiceCallbackInterfaceVersion, dispatcher) { }

    /// <summary>
    /// Gets the response handler definitions
    /// </summary>
      [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
    {
      get { return new ResponseHandlerDefinition[0]; }
    }

#pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetWeightMeasurement(GetWeightMeasurementAnswer notification)
    {
      var message = CreateOneWayRequest(OnGetWeightMeasurementProcedureIndex, 474);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnDetectWeight(DetectWeightAnswer notification)
    {
      var message = CreateOneWayRequest(OnDetectWeightProcedureIndex, 448);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnDoZero(DoZeroAnswer notification)
    {
      var message = CreateOneWayRequest(OnDoZeroProcedureIndex, 447);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnDoTare(DoTareAnswer notification)
    {
      var message = CreateOneWayRequest(OnDoTareProcedureIndex, 447);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetTestWeightsForTest(OnGetTestWeightsForTestNotification notification)
    {
      var message = CreateOneWayRequest(OnGetTestWeightsForTestProcedureIndex, 54);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetTestWeightDetails(OnGetTestWeightDetailsNotification notification)
    {
      var message = CreateOneWayRequest(OnGetTestWeightDetailsProcedureIndex, 49);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnTestResultCreated(OnTestResultCreatedNotification notification)
    {
      var message = CreateOneWayRequest(OnTestResultCreatedProcedureIndex, 151871);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnTestFinished()
    {
      var message = CreateOneWayRequest(OnTestFinishedProcedureIndex, 11);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnPerformTest(OnPerformTestNotification notification)
    {
      var message = CreateOneWayRequest(OnPerformTestProcedureIndex, 15);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnPerformAdjustment(OnPerformAdjustmentNotification notification)
    {
      var message = CreateOneWayRequest(OnPerformAdjustmentProcedureIndex, 15);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetTestWeightsForAdjustment()
    {
      var message = CreateOneWayRequest(OnGetTestWeightsForAdjustmentProcedureIndex, 11);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnAdjustmentResultCreated(OnAdjustmentResultCreatedNotification notification)
    {
      var message = CreateOneWayRequest(OnAdjustmentResultCreatedProcedureIndex, LabXWeighingServiceCallbackMtu);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnAdjustmentFinished()
    {
      var message = CreateOneWayRequest(OnAdjustmentFinishedProcedureIndex, 11);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetFilteredDynamicWeight(GetFilteredDynamicWeightNotification notification)
    {
      var message = CreateOneWayRequest(OnGetFilteredDynamicWeightProcedureIndex, 443);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnGetTimedDynamicWeight(GetTimedDynamicWeightNotification notification)
    {
      var message = CreateOneWayRequest(OnGetTimedDynamicWeightProcedureIndex, 443);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnStartIntervalWeighing(StartIntervalWeighingAnswer notification)
    {
      var message = CreateOneWayRequest(OnStartIntervalWeighingProcedureIndex, 110);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnIntervalData(IntervalDataNotification notification)
    {
      var message = CreateOneWayRequest(OnIntervalDataProcedureIndex, 5615);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnIntervalWeighingStateChanged(IntervalWeighingNotification notification)
    {
      var message = CreateOneWayRequest(OnIntervalWeighingStateChangedProcedureIndex, 16);
      var writer = new SerializerWriter(message.Arguments);
      writer.Write(notification);
      this.SendOneWayRequest(message);
    }
#pragma warning restore 1591

    /// <summary>
    /// Creates a framework exception based on the exception id
    /// </summary>
    /// <param name="exceptionId">exception id of the framework exception</param>
    /// <returns>created framework exception</returns>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private Exception CreateException(short exceptionId)
    {
      return CreateFrameworkException(exceptionId);
    }

    /// <summary>
    /// Called when objects should be disposed
    /// </summary>
    /// <param name="disposing">indicates if objects should be disposed</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected override void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _disposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
