namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The basic service.
    /// </summary>
    [ServiceContract(
        Namespace = ServiceContractConstants.Namespace)]
    [XmlSerializerFormat(
        SupportFaults = true)]
    [MultilineDescription(
        Lines = new[] { "The basic service." })]
    public interface IBasicService
    {
        /// <summary>
        ///     Turns on the beeper to indicate that something human-readable is done.
        /// </summary>
        /// <param name="beepRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        [OperationContract(
            Action = "Beep",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Beeps with medium volume (default) for 200 milliseconds." })]
        BeepResponse Beep(BeepRequest beepRequest);

        /// <summary>
        ///     Return some information about the balance.
        /// </summary>
        /// <param name="getDeviceInformationRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "GetDeviceInformation",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Gets device information." })]
        GetDeviceInformationResponse GetDeviceInformation(GetDeviceInformationRequest getDeviceInformationRequest);

        /// <summary>
        ///     Wake the balance from standby mode.
        /// </summary>
        /// <param name="wakeupFromStandbyRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "WakeupFromStandby",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Wakes the balance from standby mode." })]
        WakeupFromStandbyResponse WakeupFromStandby(WakeupFromStandbyRequest wakeupFromStandbyRequest);

        /// <summary>
        ///     Activates the standby mode on the balance.
        /// </summary>
        /// <param name="toStandbyRequest">
        ///     The request.
        ///     <remarks>This parameter is used for authentication.</remarks>
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        /// <remarks>
        ///     This operation will time out in the following situations:
        ///     1. LabX mode is active.
        ///     2. Firmware update is running.
        ///     3. Adjustment or routine test is running.
        /// </remarks>
        [OperationContract(
            Action = "GoToStandby",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[]
                        { "Activates the standby mode on the balance. This operation will time out in the following situations: 1. LabX mode is active. 2. Firmware update is running. 3. Adjustment or routine test is running." })]
        GoToStandbyResponse GoToStandby(GoToStandbyRequest toStandbyRequest);

        /// <summary>
        ///     Sets date and/or time on the balance. The provided UTC time is interpreted as local time.
        /// </summary>
        /// <param name="setDateAndTimeRequest">
        ///     The request containing the UTC time.
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "SetDateAndTime",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Sets date and / or time on the balance, interpreted as local time." })]
        SetDateAndTimeResponse SetDateAndTime(SetDateAndTimeRequest setDateAndTimeRequest);

        /// <summary>
        ///     Shows custom text on the display.
        /// </summary>
        /// <param name="showCustomTextOnDisplayRequest">
        ///     The request with the custom text to be shown.
        ///     <remarks>
        ///         There can be a maximum of 3 lines of text. Each line can have a maximum of 19 characters.
        ///     </remarks>
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "ShowCustomTextOnDisplay",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Shows custom text on the display." })]
        ShowCustomTextOnDisplayResponse ShowCustomTextOnDisplay(ShowCustomTextOnDisplayRequest showCustomTextOnDisplayRequest);
        
        /// <summary>
        ///     Clears the custom text on the display.
        /// </summary>
        /// <param name="clearCustomTextOnDisplayRequest">
        ///     The request.
        ///     <remarks>This parameter is used for authentication.</remarks>
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "ClearCustomTextOnDisplay",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Clears the custom text on the display." })]
        ClearCustomTextOnDisplayResponse ClearCustomTextOnDisplay(ClearCustomTextOnDisplayRequest clearCustomTextOnDisplayRequest);

        
        /// <summary>
        ///     Prints custom text on the strip printer (if available).
        /// </summary>
        /// <param name="printTextOnStripPrinterRequest">
        ///     The request.
        /// </param>
        /// <returns>
        ///     The response (OutputResult.Success in case of successful output to a printer).
        /// </returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "PrintTextOnStripPrinter",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Prints text on a strip printer." })]
        PrintTextOnStripPrinterResponse PrintTextOnStripPrinter(PrintTextOnStripPrinterRequest printTextOnStripPrinterRequest);
        
        /// <summary>
        ///     Listens for the following events and sends asynchronous notifications if they occur:
        ///     1. The system goes to standby.
        ///     2. The user logs out.
        ///     3. The Zero or Tare function was executed.
        ///     4. A new or updated entry in the result protocol.
        ///     5. The alibi memory is low or full.
        ///     6. The system memory is low.
        /// </summary>
        /// <param name="registerForEventsRequest">The request.</param>
        /// <returns>The response.</returns>
        /// <exception>
        ///     <cref>SessionIdFault</cref>
        /// </exception>
        [OperationContract(
            Action = "RegisterForEvents",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[]
                        { "Listens for the following events and sends asynchronous notifications if they occur: 1. The system goes to standby. 2. The user logs out. 3. The Zero or Tare function was executed. 4. A new or updated entry in the result protocol. 5. The alibi memory is low or full. 6. The system memory is low." })]
        RegisterForEventsResponse RegisterForEvents(RegisterForEventsRequest registerForEventsRequest);
    }
}
