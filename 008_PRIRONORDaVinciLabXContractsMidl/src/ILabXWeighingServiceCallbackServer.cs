namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the services ILabXDataServiceCallbackServer provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXWeighingServiceCallbackServer : IServer  {
                /// <summary>
/// Occurs when the request to retrieve the balance weight as measurement value was completed or failed.
/// </summary>
void OnGetWeightMeasurement(GetWeightMeasurementAnswer notification);				
                /// <summary>
/// Occurs when the request to detect a weight was completed or failed.
/// </summary>
void OnDetectWeight(DetectWeightAnswer notification);				
                /// <summary>
/// Occurs when the balance zero-setting is completed or failed.
/// </summary>
void OnDoZero(DoZeroAnswer notification);				
                /// <summary>
/// Occurs when the balance tare-setting is completed or failed.
/// </summary>
void OnDoTare(DoTareAnswer notification);				
                /// <summary>
/// In LabX SetConfiguration mode: Occurs when the balance test weights should be prepared.
/// In LabX SetResult mode: Occurs when the test weight selection has changed.
/// </summary>
void OnGetTestWeightsForTest(OnGetTestWeightsForTestNotification notification);				
                /// <summary>
/// In LabX SetConfiguration mode: Occurs when test weight details are requested explicitly.
/// In LabX SetResult mode: Occurs when test weight details are requested due to arrow-left/right keys navigation.
/// </summary>
void OnGetTestWeightDetails(OnGetTestWeightDetailsNotification notification);				
                /// <summary>
/// Occurs when a LabX result row is created.
/// </summary>
void OnTestResultCreated(OnTestResultCreatedNotification notification);				
                /// <summary>
/// Occurs when a running weigh test was stopped. LabX expects that the driver turns OFF the application interface.
/// </summary>
void OnTestFinished();				
                /// <summary>
/// Occurs when the LabX system test kicks off the balance weigh test.
/// </summary>
void OnPerformTest(OnPerformTestNotification notification);				
                /// <summary>
/// Occurs when the balance adjustment process starts.
/// </summary>
void OnPerformAdjustment(OnPerformAdjustmentNotification notification);				
                /// <summary>
/// Occurs when the LabX adjustment wizard sends a request with all available internal LabX weights to the balance driver.
/// </summary>
void OnGetTestWeightsForAdjustment();				
                /// <summary>
/// Occurs when a LabX adjustment result contains a list of calibration weights with detailed information.
/// </summary>
void OnAdjustmentResultCreated(OnAdjustmentResultCreatedNotification notification);				
                /// <summary>
/// Occurs when the process for the balance adjustment routine ends. 
/// </summary>
void OnAdjustmentFinished();				
                void OnGetFilteredDynamicWeight(GetFilteredDynamicWeightNotification notification);				
                void OnGetTimedDynamicWeight(GetTimedDynamicWeightNotification notification);				
                void OnStartIntervalWeighing(StartIntervalWeighingAnswer notification);				
                void OnIntervalData(IntervalDataNotification notification);				
                void OnIntervalWeighingStateChanged(IntervalWeighingNotification notification);				
    }
}
