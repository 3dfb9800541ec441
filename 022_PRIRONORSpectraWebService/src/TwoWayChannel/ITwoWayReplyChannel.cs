namespace PRIRONOR.Spectra.WebService.TwoWayChannel {
    using System;
    using System.ServiceModel.Channels;

    /// <summary>
    /// ReplyChannel defined with its creator interface which is a ReplyChannel.
    /// </summary>
    public interface ITwoWayReplyChannel {
        /// <summary>
        ///  Send a reply message.
        /// </summary>
        /// <param name="message">The reply message to send.</param>
        /// <param name="correlationId">The message id of the request.</param>
        void Reply(Message message, String correlationId);

        /// <summary>
        /// Send a reply message.
        /// </summary>
        /// <param name="message">The reply message to send.</param>
        /// <param name="correlationId">The message id of the request.</param>
        /// <param name="timeout">Message will be sent a max of the timeout parameter.</param>
        void Reply(Message message, String correlationId, TimeSpan timeout);
    }
}
