namespace PRIRONOR.Spectra.WebService.TwoWayChannel {
    /// <summary>
    /// Enumerates the different message types in the instrument port message protocol.
    /// </summary>
    public enum MessageType {
        /// <summary> Request from instrument client. Message must contain a TALK id. </summary>
        Request = 0,
        /// <summary> Response from instrument server. Message must contain a TALK id. </summary>
        Response = 1,
    }

    /// <summary>
    /// Indicates the overall state of the instrument port message parser (state machine).
    /// </summary>
    public enum WsParserState {
        /// <summary> Ready to accept a message. </summary>
        Idle,
        /// <summary> Reading a message id </summary>
        InIdentifier,
        /// <summary> Reading message length </summary>
        InMessageLength,
        /// <summary> Reading message type </summary>
        InMessageType,
        /// <summary> Reading the talk id </summary>
        InTalkId,
        /// <summary> Reading the the message envelope (XML web service message). </summary>
        InEnvelope,
    }
}
