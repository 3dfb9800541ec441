namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection.Emit;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.Communication;

    /// <summary>
    /// <para>Callbacks of calls from View to GuiHmiService in HMI.</para>
    /// <seealso cref="ILabXGuiServiceCallbackServer" />
    /// <seealso cref="ILabXGuiServiceCallbackProxy" />
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXGuiServiceCallbackProxy : ProxyBase, ILabXGuiServiceCallbackProxy
    {
        /// <summary>
        /// <para>
        /// Gets a value indicating the maximum size for the serialization of the request.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXGuiServiceCallbackMtu = 2327;

        /// <summary>
        /// <para>
        /// Gets a value indicating the id of the interface.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXGuiServiceCallbackInterfaceId = 3;

        /// <summary>
        /// <para>
        /// Gets a value indicating the version of the interface.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXGuiServiceCallbackInterfaceVersion = 0;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnLoginScreen&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnLoginScreenProcedureIndex = 0;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnFlyIn&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnFlyInProcedureIndex = 1;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnInput&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnInputProcedureIndex = 2;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnHardKey&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnHardKeyProcedureIndex = 3;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnSystemStatusButton&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnSystemStatusButtonProcedureIndex = 4;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnInclinometerWizard&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnInclinometerWizardProcedureIndex = 5;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnStartInclinometerWizardButton&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStartInclinometerWizardButtonProcedureIndex = 6;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnPnPDeviceWizard&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnPnPDeviceWizardProcedureIndex = 7;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnBalanceInfoScreenExit&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnBalanceInfoScreenExitProcedureIndex = 8;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnSettingsScreenExit&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnSettingsScreenExitProcedureIndex = 9;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnUserInactivity&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnUserInactivityProcedureIndex = 10;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnStandbyStateChanged&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStandbyStateChangedProcedureIndex = 11;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnDefineDosingPositionCompleted&apos; procedure.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDefineDosingPositionCompletedProcedureIndex = 12;

        /// <summary>
        /// <para>
        /// Variables to track if the object is disposed.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackProxy" /> class.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXGuiServiceCallbackProxy(byte targetNodeId)
            : base(targetNodeId, 3, 0)
        {
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackProxy" /> class.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXGuiServiceCallbackProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackProxy" /> class.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXGuiServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, 3, 0, dispatcher)
        {
        }

        /// <summary>
        /// <para>
        /// Gets the &apos;ResponseHandlerDefinitions&apos;.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            // No response handlers are registered because every procedure in this interface is
            // sent one-way, so no reply ever comes back to be matched against a request.
            get
            {
                // An empty array rather than null keeps callers that enumerate the definitions
                // working without a null check.
                return new ResponseHandlerDefinition[0];
            }
        }

        /// <summary>
        /// <para>
        /// Informs View that screen on HMI should be switched to RAL Login Screen.
        /// </para>
        /// <param name="notification">[Input] Notification, that contains data about LoginScreen.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnLoginScreen( LoginScreenNotification notification)
        {
            // The buffer limit passed here is the interface-wide maximum, the same value the stub
            // registers for procedure 0, so a login notification may use the whole 2327-byte
            // limit.
            IRpcMessage requestMessage = this.CreateOneWayRequest(0 /* protocol generated constant for 'OnLoginScreenProcedureIndex' */, LabXGuiServiceCallbackMtu);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            // The cast selects the custom serialization overload; the stub rebuilds the object
            // with Read of the same type, so field order must stay identical on both sides.
            writer.Write( (ICustomSerializable)notification);
            // The message is sent one-way, so the caller never learns whether the view received or
            // handled the notification.
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Used to parse and send FlyIn data from MidL to View.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about data, which is used in FlyIn.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnFlyIn( FlyInNotification notification)
        {
            // The size 22 must equal the limit the stub registers for procedure 1; if the
            // notification grows past it, both sides must be changed together.
            IRpcMessage requestMessage = this.CreateOneWayRequest(1 /* protocol generated constant for 'OnFlyInProcedureIndex' */, 22);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            // Field order written here must match what the stub reads for this procedure, or the
            // view will decode garbage.
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Parses and sends Input data from MidL to View.
        /// </para>
        /// <param name="notification">[Input] </param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnInput( InputNotification notification)
        {
            // A limit of 2079 is reserved here because input notifications can carry larger
            // payloads; it stays below the interface maximum of 2327.
            IRpcMessage requestMessage = this.CreateOneWayRequest(2 /* protocol generated constant for 'OnInputProcedureIndex' */, 2079);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            // The serialized input notification must fit within 2079 bytes, the same limit the
            // stub registers for procedure 2.
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Parses and sends HardKey data from MidL to View.
        /// </para>
        /// <param name="notification">[Input] Notification about HardKey.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnHardKey( HardKeyNotification notification)
        {
            // Procedure 3 uses a 16-byte limit, mirrored by the stub's registration for hard key
            // notifications.
            IRpcMessage requestMessage = this.CreateOneWayRequest(3 /* protocol generated constant for 'OnHardKeyProcedureIndex' */, 16);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Invokes event, which sends data from MidL Subsystem Controller to View.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnSystemStatusButton()
        {
            // Only the request header is sent, with no writer, so the limit of 11 matches the
            // other argument-free procedures; the stub reads nothing from the stream.
            IRpcMessage requestMessage = this.CreateOneWayRequest(4 /* protocol generated constant for 'OnSystemStatusButtonProcedureIndex' */, 11);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Issues notification to HMI that inclinometer change is detected.
        /// </para>
        /// <param name="notification">[Input] Notification about inclinometer change.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnInclinometerWizard( InclinometerWizardNotification notification)
        {
            // The limit of 18 for procedure 5 must match the stub's registration for inclinometer
            // wizard notifications.
            IRpcMessage requestMessage = this.CreateOneWayRequest(5 /* protocol generated constant for 'OnInclinometerWizardProcedureIndex' */, 18);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Issues notification to MidL Subsystem Controller about calibration button press, which is used when inclinometer wizard is started.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStartInclinometerWizardButton()
        {
            // Procedure 6 carries no arguments, so only the 11-byte base size is reserved, the
            // same as the other empty notifications.
            IRpcMessage requestMessage = this.CreateOneWayRequest(6 /* protocol generated constant for 'OnStartInclinometerWizardButtonProcedureIndex' */, 11);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Issues notification to HMI that PnP change is detected.
        /// </para>
        /// <param name="notification">[Input] Notification about PnP change.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnPnPDeviceWizard( PnPDeviceWizardNotification notification)
        {
            // Procedure 7 reserves 16 bytes, which must equal the stub's registered size for
            // device wizard notifications.
            IRpcMessage requestMessage = this.CreateOneWayRequest(7 /* protocol generated constant for 'OnPnPDeviceWizardProcedureIndex' */, 16);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Invoked by View when exiting Info Balance screen.
        /// </para>
        /// <para>Tells classes that listen to this event, that user exited Info Balance Screen.</para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnBalanceInfoScreenExit()
        {
            // This screen-exit signal has no payload; the view only learns that the event
            // happened.
            IRpcMessage requestMessage = this.CreateOneWayRequest(8 /* protocol generated constant for 'OnBalanceInfoScreenExitProcedureIndex' */, 11);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Invoked by View when exiting Settings screen.
        /// </para>
        /// <para>Tells classes that listen to this event, that user exited Settings Screen.</para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnSettingsScreenExit()
        {
            // The index 9 must stay paired with the stub's OnSettingsScreenExit handler, because
            // dispatch relies only on the number.
            IRpcMessage requestMessage = this.CreateOneWayRequest(9 /* protocol generated constant for 'OnSettingsScreenExitProcedureIndex' */, 11);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Invoked by View when the time of inactivity exceeds defined limit.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnUserInactivity()
        {
            // The message has no payload, so the receiver cannot tell how long the user was
            // inactive, only that the limit was reached.
            IRpcMessage requestMessage = this.CreateOneWayRequest(10 /* protocol generated constant for 'OnUserInactivityProcedureIndex' */, 11);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Invoked by a state of the standby mode change.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about state of the standby mode change.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStandbyStateChanged( StandbyStateChangedNotification notification)
        {
            // Procedure 11 reserves 15 bytes, which must equal the stub's registered size for
            // standby notifications.
            IRpcMessage requestMessage = this.CreateOneWayRequest(11 /* protocol generated constant for 'OnStandbyStateChangedProcedureIndex' */, 15);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Issues completion of Dosing position definition to Subsystem Controller in MIDL.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about completion of Dosing position definition.</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDefineDosingPositionCompleted( DefineDosingPositionCompletedNotification notification)
        {
            // The dosing position notification reserves 1061 bytes, mirrored by the stub entry for
            // procedure 12.
            IRpcMessage requestMessage = this.CreateOneWayRequest(12 /* protocol generated constant for 'OnDefineDosingPositionCompletedProcedureIndex' */, 1061);
            SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write( (ICustomSerializable)notification);
            this.SendOneWayRequest(requestMessage);
        }

        /// <summary>
        /// <para>
        /// Creates an exception from the protocol on known exceptions.
        /// </para>
        /// <param name="exceptionId">[Input]</param>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            // All exception ids are mapped through the framework, because this interface defines
            // none of its own.
            return CreateFrameworkException(exceptionId);
        }

        /// <summary>
        /// <para>
        /// Releases resources.
        /// </para>
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless here, but the base class is still
            // called each time.
            if (!_disposed)
            {
                _disposed = true;
            }

            // The base is called outside the guard, so the base class must tolerate being disposed
            // more than once.
            base.Dispose(disposing);
        }
    }
}
