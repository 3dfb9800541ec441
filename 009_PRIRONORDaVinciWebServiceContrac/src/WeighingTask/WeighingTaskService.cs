/*
 * Declares the weighing-task service contract and the enums its messages use, all under one XML
 * namespace. Each operation takes one request object and returns its own response object, and its
 * Action string is the method name. The descriptions frame the calls around a current task.
 * StartTask begins one, and CancelCurrentTask or CompleteCurrentTask ends it. The other calls read
 * or change that task's targets, IDs, unit, items and protocol. The enums carry method kinds, ID
 * field numbers, result states and 'Add to protocol' outcomes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Clients dispatch on each operation's Action string, so renaming one changes the wire
    /// contract even if the C# method keeps its name. Every ReplyAction here is an empty string.
    /// </summary>
    [MultilineDescription(
        @"The weighing task service.")]
    [ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [XmlSerializerFormat(SupportFaults = true)]
    public interface IWeighingTaskService
    {
        [MultilineDescription(
            @"Gets a list of the configured methods.")]
        [OperationContract(
            Action = "GetListOfMethods",
            ReplyAction = "")]
        GetListOfMethodsResponse GetListOfMethods(GetListOfMethodsRequest getListOfMethodsRequest);

        /// <summary>
        /// The order of attributes varies between operations and carries no meaning, so either
        /// order is fine when adding one.
        /// </summary>
        [OperationContract(
            Action = "StartTask",
            ReplyAction = "")]
        [MultilineDescription(
            @"Starts a new task for the specified method.")]
        StartTaskResponse StartTask(StartTaskRequest startTaskRequest);

        [MultilineDescription(
            @"Cancels the current task.")]
        [OperationContract(
            Action = "CancelCurrentTask",
            ReplyAction = "")]

        CancelCurrentTaskResponse CancelCurrentTask(CancelCurrentTaskRequest cancelCurrentTaskRequest);

        /// <summary>
        /// Whether a call fails, and with which of the listed errors, depends on whether printer or
        /// USB output is configured. With neither configured, none of the listed errors applies.
        /// </summary>
        [OperationContract(
            Action = "CompleteCurrentTask",
            ReplyAction = "")]
        [MultilineDescription(
            @"Completes the current task. The command may fail because of one or multiple of the following errors. 1. If output to printer (strip / label) is configured: 1.1. The printer is off-line. 1.2 No strip printer is configured. 1.3 No label printer is configured. 1.4 No office printer is configured. 1.5 No label printer template is configured. 1.6 Unknown printer error. 2. If protocol export to USB is configured: 2.1 No USB devices found. 2.2 Multiple USB devices found. 2.3 Not enough memory. 2.4 Unknown export error. 2.5 File server connection error.")]
        CompleteCurrentTaskResponse CompleteCurrentTask(CompleteCurrentTaskRequest completeCurrentTaskRequest);

        [MultilineDescription(
            @"Resumes the task.")]
        [OperationContract(
            Action = "ResumeTask",
            ReplyAction = "")]
        ResumeTaskResponse ResumeTask(ResumeTaskRequest resumeTaskRequest);

        /// <summary>
        /// This forms a set with SetTargetValueAndTolerances and ClearTargetValueAndTolerances,
        /// which act on the same target weight and tolerances.
        /// </summary>
        [MultilineDescription(
            @"Gets the target weight and tolerances.")]
        [OperationContract(
            Action = "GetTargetValueAndTolerances",
            ReplyAction = "")]
        GetTargetValueAndTolerancesResponse GetTargetValueAndTolerances(GetTargetValueAndTolerancesRequest getTargetValueAndTolerancesRequest);

        [OperationContract(
            Action = "SetTargetValueAndTolerances",
            ReplyAction = "")]
        [MultilineDescription(
            @"Sets the target weight and tolerances.")]
        SetTargetValueAndTolerancesResponse SetTargetValueAndTolerances(SetTargetValueAndTolerancesRequest setTargetValueAndTolerancesRequest);

        [OperationContract(
            Action = "ClearTargetValueAndTolerances",
            ReplyAction = "")]
        [MultilineDescription(
            @"Clears the target weight and tolerances.")]
        ClearTargetValueAndTolerancesResponse ClearTargetValueAndTolerances(ClearTargetValueAndTolerancesRequest clearTargetValueAndTolerancesRequest);

        /// <summary>
        /// This pairs with SetTaskAndResultIds. The descriptions of LabelFieldId name the six task
        /// and result ID fields these calls refer to.
        /// </summary>
        [MultilineDescription(
            @"Gets the task and result ID(s).")]
        [OperationContract(
            Action = "GetTaskAndResultIds",
            ReplyAction = "")]
        GetTaskAndResultIdsResponse GetTaskAndResultIds(GetTaskAndResultIdsRequest getTaskAndResultIdsRequest);

        [MultilineDescription(
            @"Sets the task and result ID(s).")]
        [OperationContract(
            Action = "SetTaskAndResultIds",
            ReplyAction = "")]
        SetTaskAndResultIdsResponse SetTaskAndResultIds(SetTaskAndResultIdsRequest setTaskAndResultIdsRequest);

        [MultilineDescription(
            @"Sets the display and info unit.")]
        [OperationContract(
            Action = "SetUnit",
            ReplyAction = "")]
        SetUnitResponse SetUnit(SetUnitRequest setUnitRequest);

        /// <summary>
        /// The possible outcomes of this call, from success through timeout and alibi-memory
        /// errors, are the members of ResultOutput below.
        /// </summary>
        [MultilineDescription(
            @"Adds to protocol: 1. The weight value in the display unit (net, gross, and tare, if available, pretare: yes / no. 2. Stable / instable. 3. The alibi ID, if available. 4. The result and task ID(s), if available. 5. The result state.")]
        [OperationContract(
            Action = "AddToProtocol",
            ReplyAction = "")]
        AddToProtocolResponse AddToProtocol(AddToProtocolRequest addToProtocolRequest);

        /// <summary>
        /// This pairs with GetWeighingItems, which returns the items this call can select from.
        /// </summary>
        [MultilineDescription(
            @"Sets the active weighing item.")]
        [OperationContract(
            Action = "SetActiveWeighingItem",
            ReplyAction = "")]
        SetActiveWeighingItemResponse SetActiveWeighingItem(SetActiveWeighingItemRequest setActiveWeighingItemRequest);

        [MultilineDescription(
            @"Gets the weighing items.")]
        [OperationContract(
            Action = "GetWeighingItems",
            ReplyAction = "")]
        GetWeighingItemsResponse GetWeighingItems(GetWeighingItemsRequest getWeighingItemsRequest);
    }

    /// <summary>
    /// Members have no explicit numbers, so they count up from zero in declaration order:
    /// GeneralWeighing is 0 and Sqc is 8. Inserting a member in the middle shifts every later
    /// number. Renaming one changes its serialized name, because the serializer writes enum names.
    /// </summary>
    [MultilineDescription(
        @"The method type.")]
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [SuppressMessage("Microsoft.Performance", "CA1027:MarkEnumsWithFlags", Justification = "Enum is not a bitset")]
    public enum MethodType
    {
        [MultilineDescription(
            @"General weighing method.")]
        GeneralWeighing,

        [MultilineDescription(
            @"Simple formulation method.")]
        SimpleFormulation,

        [MultilineDescription(
            @"Piece counting method.")]
        PieceCounting,

        [MultilineDescription(
            @"Interval weighing method.")]
        IntervalWeighing,

        [MultilineDescription(
            @"Titration method.")]
        Titration,

        [MultilineDescription(
            @"Density determination method.")]
        DensityDetermination,

        [MultilineDescription(
            @"Automated dosing method.")]
        AutomatedDosing,

        [MultilineDescription(
            @"Solution method.")]
        Solution,

        [MultilineDescription(
            @"SQC weighing method.")]
        Sqc,
    }

    /// <summary>
    /// Numbering starts at 1, so TaskId1..TaskId3 are 1..3 and ResultId1..ResultId3 are 4..6. No
    /// member has the value 0, which is the default of an unset field, and the suppressed CA1008
    /// rule accepts that.
    /// </summary>
    [MultilineDescription(
        @"The task and result ID fields.")]
    [XmlType(TypeName = "LabelFieldId", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum LabelFieldId
    {
        [MultilineDescription(
            @"The task ID1 field.")]
        TaskId1 = 1,

        [MultilineDescription(
            @"The task ID2 field.")]
        TaskId2,

        [MultilineDescription(
            @"The task ID3 field.")]
        TaskId3,

        [MultilineDescription(
            @"The result ID1 field.")]
        ResultId1,

        [MultilineDescription(
            @"The result ID2 field.")]
        ResultId2,

        [MultilineDescription(
            @"The result ID3 field.")]
        ResultId3,
        /// <summary>
        /// Each alias shares the number of the member it names, so TaskIdValue1 == TaskId1 (both 1)
        /// and ResultIdValue3 == ResultId3 (both 6). Code can use either name. XmlIgnore keeps the
        /// alias names out of the serialized form, so only the TaskId/ResultId names appear on the
        /// wire.
        /// </summary>
        [XmlIgnore] TaskIdValue1 = TaskId1,
        [XmlIgnore] TaskIdValue2 = TaskId2,
        [XmlIgnore] TaskIdValue3 = TaskId3,
        [XmlIgnore] ResultIdValue1 = ResultId1,
        [XmlIgnore] ResultIdValue2 = ResultId2,
        [XmlIgnore] ResultIdValue3 = ResultId3,
    }

    /// <summary>
    /// Undefined is 0 and therefore the default for an unset field. The other states follow in
    /// order up to ItemSpecific at 4.
    /// </summary>
    [MultilineDescription(
        @"The result states.")]
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public enum ResultState
    {
        [MultilineDescription(
            @"Undefined state.")]
        Undefined,

        [MultilineDescription(
            @"Ok state.")]
        Ok,

        [MultilineDescription(
            @"Not Ok state.")]
        NotOk,

        [MultilineDescription(
            @"Excluded state.")]
        Excluded,

        [MultilineDescription(
            @"Item specific state.")]
        ItemSpecific
    }

    /// <summary>
    /// Members count up from 0 in declaration order, so Failed is 0 and is the default value. The
    /// last member, AddingToResultTakingTooLong, is 13.
    /// </summary>
    [MultilineDescription(
        @"The result output of 'Add to protocol'.")]
    public enum ResultOutput
    {
        [MultilineDescription(
            @"The entry was not created.")]
        Failed,

        [MultilineDescription(
            @"The result is added to the protocol.")]
        Ok,

        [MultilineDescription(
            @"'Add result' was timed out due to lack of stability.")]
        TimeoutDueInstability,

        [MultilineDescription(
            @"'Add result to protocol' was canceled.")]
        Cancel,

        [MultilineDescription(
            @"The alibi memory cannot be created, general failure.")]
        FailedAlibi,

        [MultilineDescription(
            @"The alibi memory is full.")]
        FailedAlibiFull,

        [MultilineDescription(
            @"Static detection failed.")]
        StaticDetectionFailed,

        /// <summary>
        /// The value is 7. Per its description, it reports that the current state of the weighing
        /// workflow does not allow the request.
        /// </summary>
        [MultilineDescription(
            @"Not possible because of current weighing workflow state.")]
        NotPossibleDueToCurrentWeighingWorkflowState,

        /// <summary>
        /// None is 8, not 0, so an unset ResultOutput reads as Failed rather than None.
        /// </summary>
        [MultilineDescription("No result output.")]
        None,

        [MultilineDescription("Adding to the result is not allowed.")]
        AddingToResultNotAllowed,

        [MultilineDescription("The result expired.")]
        ResultExpired,

        /// <summary>
        /// This member and the next report results that were accepted despite being terminated or
        /// calculated. Callers checking for success cannot test for Ok alone.
        /// </summary>
        [MultilineDescription("The result was terminated but accepted.")]
        ResultTerminatedButAccepted,

        [MultilineDescription("The result was calculated but accepted.")]
        ResultCalculatedButAccepted,

        [MultilineDescription("Adding to the result takes too long.")]
        AddingToResultTakingTooLong,
        /// <summary>
        /// This alias has the same number as Ok (1), so both names compare equal. XmlIgnore keeps
        /// the alias out of the serialized form, so Ok is the name written.
        /// </summary>
        [XmlIgnore] ResultAddedToProtocol = Ok,
    }
}
