#region usings

using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Noemax.WCFX.Channels;

using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;

#endregion

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// A reply channel listener that is able to respond on requests
    /// </summary>
    public abstract partial class TwoWayChannelListener : ChannelListenerBase<IReplyChannel>
    {
        #region Private Memebrs

        private readonly MessageEncoderFactory _encoderFactory;
        private readonly Uri _uri;

        #endregion

        #region Protected Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.TwoWayChannelListener" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings")]
        protected TwoWayChannelListener(BindingContext context)
            : base(context.Binding)
        {
            // The listen URI joins the base and relative addresses; the COM listeners take the
            // port name from its host part.
            _uri = new Uri(context.ListenUriBaseAddress, context.ListenUriRelativeAddress);
            // At most one encoding element is allowed, since with two it would be unclear which
            // encoder to use, so construction fails instead.
            Collection<MessageEncodingBindingElement> encoderBindingElements = context.BindingParameters.FindAll<MessageEncodingBindingElement>();
            if (encoderBindingElements.Count > 1)
            {
                throw new InvalidOperationException("More than one MessageEncodingBindingElement was found in the BindingParameters of the BindingContext");
            }

            // With no encoding element the factory stays null, and EncoderFactory then returns
            // null to derived classes.
            if (encoderBindingElements.Count == 1)
            {
                _encoderFactory = encoderBindingElements[0].CreateMessageEncoderFactory();
            }
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public override Uri Uri
        {
            get
            {
                return _uri;
            } 
        }

        /// <summary>
        /// Gets the encoder factory used by the channel listener.
        /// </summary>
        /// <value>The encoder factory.</value>
        protected MessageEncoderFactory EncoderFactory
        {
            get
            {
                return _encoderFactory;
            }
        }

        /// <summary>
        /// Called when [closed].
        /// </summary>
        protected override void OnClosed()
        {
            base.OnClosed();
        }

        /// <summary>
        /// Called when [opened].
        /// </summary>
        protected override void OnOpened()
        {
            base.OnOpened();
        }
        #endregion
    }
}
