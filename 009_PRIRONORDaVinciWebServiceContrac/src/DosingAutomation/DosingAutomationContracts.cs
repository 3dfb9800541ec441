/*
 * Defines the messages for automated dosing: cancelling a running job list, confirming a manual
 * action, and the asynchronous notifications sent while a job list runs. During a run, an action
 * notification names a DosingJobActionType and an ActionItem, such as a substance or vial name.
 * ConfirmDosingJobActionRequest carries the same two fields, so the reported action can be echoed
 * back once it has been done. The finished notifications report the outcome for each job and for
 * the whole list. Dosing head data is split between EditableDosingHeadInfo and DosingHeadInfo,
 * which adds the counters. Jobs describe their weights with WeightWithUnit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;
namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    [MultilineDescription("The parameters for the IDosingAutomationService.CancelCurrentDosingJobListAsync request. If a dosing job list was cancelled a DosingAutomationFinishedAsyncNotification will be provided by the NotificationService.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class CancelCurrentDosingJobListAsyncRequest : BaseRequest
    {
    }
    /// <summary>
    /// Derives from AsynchronousResponse instead of BaseResponse. It acknowledges only that the
    /// cancel request was accepted; the actual end of the list arrives later as a separate
    /// notification.
    /// </summary>
    [MultilineDescription("The response to the IDosingAutomationService.CancelCurrentDosingJobListAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class CancelCurrentDosingJobListAsyncResponse : AsynchronousResponse
    {
    }
    [MultilineDescription("The parameters for the IDosingAutomationService.ConfirmDosingJobAction request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ConfirmDosingJobActionRequest : BaseRequest
    {
        /// <summary>
        /// Pairs with ActionItem. For the two remove actions, ActionItem carries nothing, while the
        /// place actions name a substance or a vial.
        /// </summary>
        [MultilineDescription("Gets or sets the executed dosing job action.")]
        [MessageBodyMember(Order = 1)]
        public DosingJobActionType ExecutedDosingJobAction { get; set; }
        [MultilineDescription("Gets or sets the confirmed dosing job action item: " +
                              "A) PlaceDosingHead: 'SubstanceName' " + 
                              "B) RemoveDosingHead: - " +
                              "C) PlaceVial: 'VialName' " +
                              "D) RemoveVial: -")]
        [MessageBodyMember(Order = 2)]
        public string ActionItem { get; set; }
    }
    [MultilineDescription("The response to the IDosingAutomationService.ConfirmDosingJobAction request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ConfirmDosingJobActionResponse : BaseResponse
    {
    }
    /// <summary>
    /// Serves as the base type for the three notifications below. Outcome takes body order 1, and
    /// each subclass numbers its own members from 2 or higher.
    /// </summary>
    [MultilineDescription("The asynchronous notification for the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class DosingAutomationAsyncNotification : AsynchronousNotification
    {
        [MultilineDescription("Gets or sets the outcome.")]
        [MessageBodyMember(Order = 1)]
        public Outcome Outcome { get; set; } 
    }
    /// <summary>
    /// Tells the client which physical step is needed, and why, before dosing can continue. It
    /// carries no MessageContract attribute of its own and relies on the one declared on its base
    /// type.
    /// </summary>
    [MultilineDescription("The asynchronous notification for the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    public class DosingAutomationActionAsyncNotification : DosingAutomationAsyncNotification
    {
        [MultilineDescription("Gets or sets the dosing job action type.")]
        [MessageBodyMember(Order = 2)]
        public DosingJobActionType DosingJobActionType { get; set; }
        [MultilineDescription("Gets or sets the dosing action reason.")]
        [MessageBodyMember(Order = 3)]
        public DosingJobActionReason DosingJobActionReason { get; set; }
        /// <summary>
        /// Uses the same format as ConfirmDosingJobActionRequest.ActionItem, so this value can be
        /// passed back unchanged in the confirmation.
        /// </summary>
        [MultilineDescription("Gets or sets the required dosing job action item: " +
                              "A) PlaceDosingHead: 'SubstanceName' " +
                              "B) RemoveDosingHead: - " +
                              "C) PlaceVial: 'VialName' " +
                              "D) RemoveVial: -")]
        [MessageBodyMember(Order = 4)]
        public string ActionItem { get; set; }
        /// <summary>
        /// The SuppressMessage attribute only silences the CA1819 code-analysis rule and has no
        /// effect at run time.
        /// </summary>
        [MultilineDescription("Gets or sets the dosing head errors.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
                         Justification = "Only used by serializer.")]
        [MessageBodyMember(Order = 5)]
        public DosingHeadError[] DosingHeadError { get; set; }
    }
    [MultilineDescription("The asynchronous job list finished notification for the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class DosingAutomationFinishedAsyncNotification : DosingAutomationAsyncNotification
    {
        /// <summary>
        /// This is nullable, so a list that ends without a failure can leave it null instead of
        /// choosing an enum value.
        /// </summary>
        [MultilineDescription("Gets or sets the failure reason.")]
        [MessageBodyMember(Order = 2)]
        public DosingJobListError? FailureReason { get; set; }
        [MultilineDescription("Gets or sets the failure description.")]
        [MessageBodyMember(Order = 3)]
        public string FailureDescription { get; set; }
    }
    /// <summary>
    /// Numbers its own members from 3, so no member of this type or its base uses body order 2.
    /// </summary>
    [MultilineDescription("The asynchronous job finisehed notification for the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class DosingAutomationJobFinishedAsyncNotification : DosingAutomationAsyncNotification
    {
        [MultilineDescription("Gets or sets the dosing results.")]
        [MessageBodyMember(Order = 3)]
        public DosingResult DosingResult { get; set; }
        /// <summary>
        /// This is nullable, so a job that completes without error can leave it null while
        /// DosingResult holds the measured outcome.
        /// </summary>
        [MultilineDescription(" Gets or sets the dosing error.")]
        [MessageBodyMember(Order = 4)]
        public DosingError? DosingError { get; set; }
        
    }    
    /// <summary>
    /// Body order numbers skip 22, 33 and 34, which DosingHeadInfo fills. When the numbers are
    /// sorted, each read-only field sits next to the editable field it relates to.
    /// </summary>
    [MultilineDescription("The dosing head info provided by the IDosingAutomationService.ReadDosingHead request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class EditableDosingHeadInfo
    {
        /// <summary>
        /// Like every property in this class, this is a plain auto-property, so the length limits
        /// in the descriptions are not checked by this type.
        /// </summary>
        [MultilineDescription("Gets or sets the substance name (0 to 20 characters).")]
        [MessageBodyMember(Order = 10)]
        public string SubstanceName { get; set; }
        [MultilineDescription("Gets or sets the lot id (0 to 15 characters).")]
        [MessageBodyMember(Order = 11)]
        public string LotId { get; set; }
        /// <summary>
        /// A null value means the date is disabled. A set value is expected to carry only the date
        /// part, with the time at midnight and no zone.
        /// </summary>
        [MultilineDescription("Gets or sets the filling date or disabled. " +
                              "ISO 8601 format without time zone information 'Year-Month-DayT00:00:00'. Empty to disable.")]
        [MessageBodyMember(Order = 12)]
        public DateTime? FillingDate { get; set; }
        [MultilineDescription("Gets or sets the expiry date or disabled. " +
                              "ISO 8601 format without time zone information 'Year-Month-DayT00:00:00'. Empty to disable.")]
        [MessageBodyMember(Order = 13)]
        public DateTime? ExpiryDate { get; set; }
        [MultilineDescription("Gets or sets the ID 1 label (0 to 10 characters).")]
        [MessageBodyMember(Order = 14)]
        public string Id1Label { get; set; }
        [MultilineDescription("Gets or sets the ID 1 value (0 to 15 characters).")]
        [MessageBodyMember(Order = 15)]
        public string Id1Value { get; set; }
        [MultilineDescription("Gets or sets the ID 2 label (0 to 10 characters).")]
        [MessageBodyMember(Order = 16)]
        public string Id2Label { get; set; }
        [MultilineDescription("Gets or sets the ID 2 value (0 to 15 characters).")]
        [MessageBodyMember(Order = 17)]
        public string Id2Value { get; set; }
        [MultilineDescription("Gets or sets the ID 3 label (0 to 10 characters).")]
        [MessageBodyMember(Order = 18)]
        public string Id3Label { get; set; }
        [MultilineDescription("Gets or sets the ID 3 value (0 to 15 characters).")]
        [MessageBodyMember(Order = 19)]
        public string Id3Value { get; set; }
        /// <summary>
        /// ValueWithUnit carries its number as a string. Its decimal constructor formats with the
        /// invariant culture, so 12.5m always becomes "12.5", never "12,5".
        /// </summary>
        [MultilineDescription("Gets or sets the molar mass in g/mol: empty or 1 to 10'000, max 5 decimal places.")]
        [MessageBodyMember(Order = 20)]
        public ValueWithUnit MolarMass { get; set; }
        [MultilineDescription("Gets or sets the purity in %: empty or 0.001 to 100, max 3 decimal places.")]
        [MessageBodyMember(Order = 21)]
        public ValueWithUnit Purity { get; set; }
        [MultilineDescription("Gets or sets the filled up quantity. " +
                              "PowderDosing: in mg: 0.01 to 999'999 mg with 2 decimal places or disabled. " +
                              "Liquid Dosing: in g: 0.01 to 9'999 g with 2 decimal places or disabled.")]
        [MessageBodyMember(Order = 23)]
        public ValueWithUnit FilledUpQuantity { get; set; }
        /// <summary>
        /// The nullable bool gives three states: null leaves the setting unspecified, and true or
        /// false turns tapping on or off.
        /// </summary>
        [MultilineDescription("Gets or sets the tapping while dosing on / off.")]
        [MessageBodyMember(Order = 30)]
        public bool? TappingWhileDosing { get; set; }
        [MultilineDescription("Gets or sets the tapping before dosing on / off.")]
        [MessageBodyMember(Order = 31)]
        public bool? TappingBeforeDosing { get; set; }
        [MultilineDescription("Gets or sets the dosing limit.")]
        [MessageBodyMember(Order = 32)]
        public uint? DosingLimit { get; set; }
        [MultilineDescription("Gets or sets the density of liquid: empty or 0.01 to 10 in g/ml with max 6 decimal places.")]
        [MessageBodyMember(Order = 40)]
        public ValueWithUnit DensityOfLiquid { get; set; }
        /// <summary>
        /// With steps of 0.1 bar between 0.3 and 0.5, the only accepted values are 0.3, 0.4 and
        /// 0.5. In text form, new ValueWithUnit(0.4m, unit) produces the Value "0.4".
        /// </summary>
        [MultilineDescription("Gets or sets the pump pressure: 0.3 to 0.5 bar in steps of 0.1 bar, Default: 0.5 bar.")]
        [MessageBodyMember(Order = 41)]
        public ValueWithUnit PumpPressure { get; set; }
    }
    /// <summary>
    /// Extends the editable fields with counters that are only read back from a dosing head, so the
    /// same type can return the full head state.
    /// </summary>
    [MultilineDescription("The common info provided in the IDosingAutomationService.ReadDosingHead request.")]
    public class DosingHeadInfo : EditableDosingHeadInfo
    {
        [MultilineDescription("Gets or sets the remaining quantity. " +
                              "PowderDosing: in mg: 0.01 to 999'999 mg with 2 decimal places or disabled. " +
                              "Liquid Dosing: in g: 0.01 to 9'999 g with 2 decimal places or disabled.")]
        [MessageBodyMember(Order = 22)]
        public ValueWithUnit RemainingQuantity { get; set; }
        [MultilineDescription("Gets or sets the total number of dosages.")]
        [MessageBodyMember(Order = 33)]
        public uint? NumberOfDosages { get; set; }
        /// <summary>
        /// This value is delivered, not computed here. For example, a DosingLimit of 50 with 12
        /// dosages done gives 38 remaining dosages.
        /// </summary>
        [MultilineDescription("Gets or sets the remaining dosages: dosing Limit XPR - Number of Dosages Total (if not disabled, >0).")]
        [MessageBodyMember(Order = 34)]
        public uint? RemainingDosages { get; set; }
    }
    /// <summary>
    /// Weights use WeightWithUnit, whose Value is a nullable decimal. An optional tolerance can
    /// therefore be absent either as a null object or as a null Value.
    /// </summary>
    [MultilineDescription("The dosing job info provided in the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    [MessageContract]
    public class DosingJob
    {
        [MultilineDescription("Gets or sets the vial name (0 to 32 characters).")]
        [MessageBodyMember(Order = 1)]
        public string VialName { get; set; }
        [MultilineDescription("Gets or sets the substance name (0 to 20 characters).")]
        [MessageBodyMember(Order = 2)]
        public string SubstanceName { get; set; }
        [MultilineDescription("Gets or sets the target weight (mandatory).")]
        [MessageBodyMember(Order = 3)]
        public WeightWithUnit TargetWeight { get; set; }
        [MultilineDescription("Gets or sets the lower tolerance (optional).")]
        [MessageBodyMember(Order = 4)]
        public WeightWithUnit LowerTolerance { get; set; }
        [MultilineDescription("Gets or sets the upper tolerance (optional).")]
        [MessageBodyMember(Order = 5)]
        public WeightWithUnit UpperTolerance { get; set; }
    }
    [MultilineDescription("The error info provided by IDosingAutomationService.StartExecuteDosingJobListAsync response.")]
    [MessageContract]
    public class DosingJobError
    {
        /// <summary>
        /// Holds the whole failed DosingJob, not just its name, so the vial is read through
        /// DosingJob.VialName together with the job's substance and weights.
        /// </summary>
        [MultilineDescription("Gets or sets the vial name (0 to 32 characters).")]
        [MessageBodyMember(Order = 1)]
        public DosingJob DosingJob { get; set; }
        [MultilineDescription("Gets or sets the job error.")]
        [MessageBodyMember(Order = 2)]
        public string Error { get; set; }
    }
}
