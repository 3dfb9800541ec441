namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection.Emit;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// <para>Callbacks of calls from View to GuiHmiService in HMI.</para>
    /// <seealso cref="ILabXGuiServiceCallbackServer" />
    /// <seealso cref="ILabXGuiServiceCallbackProxy" />
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXGuiServiceCallbackStub : StubBase<ILabXGuiServiceCallbackServer>, ILabXGuiServiceCallbackStub
    {
        /// <summary>
        /// This value must equal the proxy's constant, because it is also used as the registered
        /// size of the login procedure.
        /// </summary>
        public const int LabXGuiServiceCallbackMtu = 2327;

        /// <summary>
        /// The interface id 3 and version 0 passed to the base constructors must equal the proxy's,
        /// or requests will not be routed to this stub.
        /// </summary>
        public const short LabXGuiServiceCallbackInterfaceId = 3;

        public const byte LabXGuiServiceCallbackInterfaceVersion = 0;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnLoginScreen&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnLoginScreenProcedureIndex = 0;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnFlyIn&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnFlyInProcedureIndex = 1;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnInput&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnInputProcedureIndex = 2;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnHardKey&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnHardKeyProcedureIndex = 3;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnSystemStatusButton&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnSystemStatusButtonProcedureIndex = 4;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnInclinometerWizard&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnInclinometerWizardProcedureIndex = 5;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnStartInclinometerWizardButton&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnStartInclinometerWizardButtonProcedureIndex = 6;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnPnPDeviceWizard&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnPnPDeviceWizardProcedureIndex = 7;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnBalanceInfoScreenExit&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnBalanceInfoScreenExitProcedureIndex = 8;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnSettingsScreenExit&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnSettingsScreenExitProcedureIndex = 9;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnUserInactivity&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnUserInactivityProcedureIndex = 10;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnStandbyStateChanged&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnStandbyStateChangedProcedureIndex = 11;

        /// <summary>
        /// <para>
        /// Procedure index for the &apos;OnDefineDosingPositionCompleted&apos; procedure.
        /// </para>
        /// </summary>
        private const byte OnDefineDosingPositionCompletedProcedureIndex = 12;

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackStub" /> class.
        /// </para>
        /// </summary>
        public LabXGuiServiceCallbackStub(ILabXGuiServiceCallbackServer target)
            : base(3, 0, target)
        {
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackStub" /> class.
        /// </para>
        /// </summary>
        public LabXGuiServiceCallbackStub(ILabXGuiServiceCallbackServer target, IRpcDispatcher dispatcher)
            : base(3, 0, target, dispatcher)
        {
        }

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="LabXGuiServiceCallbackStub" /> class.
        /// </para>
        /// </summary>
        public LabXGuiServiceCallbackStub()
            : base(3, 0)
        {
        }

        /// <summary>
        /// <para>
        /// Gets the &apos;RequestHandlerDefinitions&apos;.
        /// </para>
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXGuiServiceCallbackServer>> RequestHandlerDefinitions
        {
            // A new array is built on every read, so the caller should enumerate it once when it
            // registers the handlers.
            get
            {
                // Each entry pairs an index and a size limit with its handler, and these must
                // mirror the proxy's CreateOneWayRequest calls exactly; false marks the procedure
                // as having no response.
                return new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>[]
                {
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnLoginScreenProcedureIndex, false, LabXGuiServiceCallbackMtu, OnLoginScreen),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnFlyInProcedureIndex, false, 22, OnFlyIn),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnInputProcedureIndex, false, 2079, OnInput),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnHardKeyProcedureIndex, false, 16, OnHardKey),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnSystemStatusButtonProcedureIndex, false, 11, OnSystemStatusButton),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnInclinometerWizardProcedureIndex, false, 18, OnInclinometerWizard),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnStartInclinometerWizardButtonProcedureIndex, false, 11, OnStartInclinometerWizardButton),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnPnPDeviceWizardProcedureIndex, false, 16, OnPnPDeviceWizard),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnBalanceInfoScreenExitProcedureIndex, false, 11, OnBalanceInfoScreenExit),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnSettingsScreenExitProcedureIndex, false, 11, OnSettingsScreenExit),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnUserInactivityProcedureIndex, false, 11, OnUserInactivity),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnStandbyStateChangedProcedureIndex, false, 15, OnStandbyStateChanged),
                    new RequestHandlerDefinition<ILabXGuiServiceCallbackServer>(OnDefineDosingPositionCompletedProcedureIndex, false, 1061, OnDefineDosingPositionCompleted)
                };
            }
        }

        /// <summary>
        /// <para>
        /// Informs View that screen on HMI should be switched to RAL Login Screen.
        /// </para>
        /// <param name="notification">[Input] Notification, that contains data about LoginScreen.</param>
        /// </summary>
        private void OnLoginScreen(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // The stream holds only what the proxy wrote, so reading a type other than the one
            // that was serialized would misparse the buffer.
            SerializerReader reader = new SerializerReader(arguments);
            // Deserialization runs before the target is called; if it throws, the target is never
            // invoked for this message.
            LoginScreenNotification notification = reader.Read<LoginScreenNotification>();
            target.OnLoginScreen(notification);
        }

        /// <summary>
        /// <para>
        /// Used to parse and send FlyIn data from MidL to View.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about data, which is used in FlyIn.</param>
        /// </summary>
        private void OnFlyIn(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The read order of FlyInNotification fields must match the proxy's write order.
            FlyInNotification notification = reader.Read<FlyInNotification>();
            target.OnFlyIn(notification);
        }

        /// <summary>
        /// <para>
        /// Parses and sends Input data from MidL to View.
        /// </para>
        /// <param name="notification">[Input] </param>
        /// </summary>
        private void OnInput(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The payload is bounded by the 2079-byte limit registered for this procedure.
            InputNotification notification = reader.Read<InputNotification>();
            target.OnInput(notification);
        }

        /// <summary>
        /// <para>
        /// Parses and sends HardKey data from MidL to View.
        /// </para>
        /// <param name="notification">[Input] Notification about HardKey.</param>
        /// </summary>
        private void OnHardKey(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // Any exception from the read or from the target cannot be reported to the sender,
            // because the procedure is one-way.
            HardKeyNotification notification = reader.Read<HardKeyNotification>();
            target.OnHardKey(notification);
        }

        /// <summary>
        /// <para>
        /// Invokes event, which sends data from MidL Subsystem Controller to View.
        /// </para>
        /// </summary>
        private void OnSystemStatusButton(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // The arguments stream is not read, because the proxy writes no payload for this
            // procedure.
            target.OnSystemStatusButton();
        }

        /// <summary>
        /// <para>
        /// Issues notification to HMI that inclinometer change is detected.
        /// </para>
        /// <param name="notification">[Input] Notification about inclinometer change.</param>
        /// </summary>
        private void OnInclinometerWizard(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The type read here must be the same type the proxy serialized for procedure 5.
            InclinometerWizardNotification notification = reader.Read<InclinometerWizardNotification>();
            target.OnInclinometerWizard(notification);
        }

        /// <summary>
        /// <para>
        /// Issues notification to MidL Subsystem Controller about calibration button press, which is used when inclinometer wizard is started.
        /// </para>
        /// </summary>
        private void OnStartInclinometerWizardButton(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // No payload is expected; the argument stream is not read.
            target.OnStartInclinometerWizardButton();
        }

        /// <summary>
        /// <para>
        /// Issues notification to HMI that PnP change is detected.
        /// </para>
        /// <param name="notification">[Input] Notification about PnP change.</param>
        /// </summary>
        private void OnPnPDeviceWizard(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The handler for procedure 7 decodes the device wizard notification the proxy wrote
            // and then forwards it to the target.
            PnPDeviceWizardNotification notification = reader.Read<PnPDeviceWizardNotification>();
            target.OnPnPDeviceWizard(notification);
        }

        /// <summary>
        /// <para>
        /// Invoked by View when exiting Info Balance screen.
        /// </para>
        /// <para>Tells classes that listen to this event, that user exited Info Balance Screen.</para>
        /// </summary>
        private void OnBalanceInfoScreenExit(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // No payload is sent for this procedure, so the target is called directly.
            target.OnBalanceInfoScreenExit();
        }

        /// <summary>
        /// <para>
        /// Invoked by View when exiting Settings screen.
        /// </para>
        /// <para>Tells classes that listen to this event, that user exited Settings Screen.</para>
        /// </summary>
        private void OnSettingsScreenExit(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // The target is called directly because the proxy sends nothing after the header.
            target.OnSettingsScreenExit();
        }

        /// <summary>
        /// <para>
        /// Invoked by View when the time of inactivity exceeds defined limit.
        /// </para>
        /// </summary>
        private void OnUserInactivity(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // The target is called directly, with no data to read.
            target.OnUserInactivity();
        }

        /// <summary>
        /// <para>
        /// Invoked by a state of the standby mode change.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about state of the standby mode change.</param>
        /// </summary>
        private void OnStandbyStateChanged(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The read must stay within the 15 bytes registered for procedure 11.
            StandbyStateChangedNotification notification = reader.Read<StandbyStateChangedNotification>();
            target.OnStandbyStateChanged(notification);
        }

        /// <summary>
        /// <para>
        /// Issues completion of Dosing position definition to Subsystem Controller in MIDL.
        /// </para>
        /// <param name="notification">[Input/Output] Notification about completion of Dosing position definition.</param>
        /// </summary>
        private void OnDefineDosingPositionCompleted(ILabXGuiServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            // The read must stay within the 1061 bytes registered for procedure 12, matching the
            // proxy's send size.
            DefineDosingPositionCompletedNotification notification = reader.Read<DefineDosingPositionCompletedNotification>();
            target.OnDefineDosingPositionCompleted(notification);
        }
    }
}
