namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using System.Linq;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the services ILabXDataServiceDriver provides.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXWeighingServiceServer : IServer  {
                /// <summary>        
/// Gets a weight as measurement value from balance.<para/> 
/// This weight is not mapped to LabX result. Returns the value from GetCurrentWeightMeasurement notification.<para/> 
/// In LabX this weight can be used for preloads (MTDV-12579)<para/> 
/// and for log book or statistics result entries (MTDV-12578).<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void GetWeightMeasurement(GetWeightMeasurementRequest parameters);				
                /// <summary>        
/// Start detecting a balance weight.<para/> 
/// This weight is not mapped to LabX result. Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void DetectWeight(DetectWeightRequest parameters);				
                /// <summary>        
/// Perform the zeroing procedure of the balance.<para/> 
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void DoZero(DoZeroRequest parameters);				
                /// <summary>        
/// Perform the tare procedure of the balance.<para/> 
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void DoTare(DoTareRequest parameters);				
                /// <summary>        
/// Apply a new tare value to the balance.<para/> 
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetTare(SetTareRequest parameters);				
                /// <summary>        
/// Get the tare value from balance.<para/> 
/// </summary>
GetTareReply GetTare();				
                /// <summary>        
/// Perform a weigh test on the balance.<para/> 
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void PerformTest(PerformTestRequest parameters);				
                /// <summary>        
/// Device maps those to the balances internal test weights.<para/>
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetTestWeights(SetTestWeightsRequest parameters);				
                /// <summary>        
/// Device maps this to the selected balance internal test weight.<para/> 
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetTestWeight(SetTestWeightRequest parameters);				
                /// <summary>        
/// Gets a weight as a filtered dynamic weighing result value from balance.<para/> 
/// This weight is not mapped to LabX result.<para/> 
/// The weight value is an average of the available weight change behavior measurements.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void GetFilteredDynamicWeight(GetFilteredDynamicWeightRequest parameters);				
                /// <summary>        
/// Gets a weight as a timed dynamic weighing result value from balance.<para/> 
/// This weight is not mapped to LabX result.<para/> 
/// The weight value is an average of the available weight change behavior measurements.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void GetTimedDynamicWeight(GetTimedDynamicWeightRequest parameters);				
                /// <summary>
/// Perform an balance adjustment.<para/>
/// Device starts a balance adjustment and maps this to the selected balance internal adjustment weight.<para/>
/// Returns the value from OnGetCurrentWeightMeasurement notification.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void PerformAdjustment(PerformAdjustmentRequest parameters);				
                /// <summary>
/// Starts an intervalled-weigh-test on the balance.
/// Returns the value from OnIntervalData notifications.<para/> 
/// </summary>
/// <param name="parameters">Input parameters.</param>
void StartIntervalWeighing(StartIntervalWeighingRequest parameters);				
    }
}
