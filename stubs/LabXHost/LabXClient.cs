// Stand-in: the LabX side of the link (LabX, the laboratory PC software, is a host these machines lack). It
// connects to the terminal's LabX server over TCP as an MtRpc client with a dynamic node id, calls the terminal
// through 008's client proxies and serves 008's callback interfaces, whose notifications it queues as they arrive.
// It computes nothing: every answer comes from the terminal.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace LabXHost
{
    /// <summary>A notification of the terminal: the callback's name and its argument (null for none).</summary>
    public sealed class Notification
    {
        public Notification(string name, ICustomSerializable argument)
        {
            Name = name;
            Argument = argument;
        }

        public string Name { get; private set; }

        public ICustomSerializable Argument { get; private set; }

        public override string ToString()
        {
            return Argument == null ? Name : Name + " " + Describe(Argument);
        }

        /// <summary>A short text of a contract value: decimals and times as text, empty parts left out.</summary>
        public static string Describe(object value)
        {
            var number = value as RpcDecimal;
            var time = value as RpcDateTime;
            var mass = value as MassValue;
            var array = value as Array;
            if (number != null)
            {
                return new decimal(number.Low, number.Mid, number.High, number.IsNegative, number.Scale).ToString(CultureInfo.InvariantCulture);
            }

            if (time != null)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}", time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
            }

            if (mass != null)
            {
                return Describe(mass.Value) + " " + mass.Unit;
            }

            if (array != null)
            {
                return "[" + string.Join(", ", array.Cast<object>().Select(Describe)) + "]";
            }

            if (!(value is ICustomSerializable))
            {
                return value is string ? "'" + value + "'" : Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            return "{" + string.Join(", ", value.GetType().GetProperties()
                .Where(p => p.Name != "HierarchyId" && p.GetIndexParameters().Length == 0 && p.GetValue(value, null) != null)
                .Select(p => p.Name + "=" + Describe(p.GetValue(value, null)))) + "}";
        }
    }

    public sealed class LabXClient : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("labx-client");
        private readonly FactoryBasedRpcClient<Context> _client;

        public LabXClient(string host, int port)
        {
            _worker.Start();
            _client = new FactoryBasedRpcClient<Context>(
                new Uri("tcp://" + host + ":" + port),
                p => new Context(new RpcChannel(p, ContextAwareRpcChannelBase.DynamicNodeId, _worker, 3), _worker, new Callbacks(Notifications)),
                new SingleWorkerProvider(_worker));
        }

        /// <summary>The terminal's notifications in the order they arrived.</summary>
        public BlockingCollection<Notification> Notifications { get; } = new BlockingCollection<Notification>();

        public ILabXCommonServiceProxy Common { get { return _client.GetProxy<ILabXCommonServiceProxy>(); } }

        public ILabXDataServiceProxy Data { get { return _client.GetProxy<ILabXDataServiceProxy>(); } }

        public ILabXWeighingServiceProxy Weighing { get { return _client.GetProxy<ILabXWeighingServiceProxy>(); } }

        public ILabXGuiServiceProxy Gui { get { return _client.GetProxy<ILabXGuiServiceProxy>(); } }

        public void Connect(TimeSpan timeout)
        {
            _client.Connect(timeout);
        }

        /// <summary>Takes notifications until the named one arrives; null when none arrives within the timeout.</summary>
        public Notification Await(string name, TimeSpan timeout, Action<Notification> passed = null)
        {
            DateTime end = DateTime.UtcNow + timeout;
            Notification notification;
            while (Notifications.TryTake(out notification, Max(end - DateTime.UtcNow)))
            {
                if (notification.Name == name)
                {
                    return notification;
                }

                if (passed != null)
                {
                    passed(notification);
                }
            }

            return null;
        }

        private static TimeSpan Max(TimeSpan left)
        {
            return left < TimeSpan.Zero ? TimeSpan.Zero : left;
        }

        public void Dispose()
        {
            _client.Dispose();
            _worker.Stop();
        }

        private sealed class Context : RpcContext
        {
            public Context(RpcChannel channel, IWorker worker, Callbacks callbacks)
                : base(ContextAwareRpcChannelBase.DynamicNodeId, channel, new RpcDispatcher(new SingleWorkerProvider(worker), 10000), worker)
            {
                AddProxy<ILabXCommonServiceProxy>(new LabXCommonServiceProxy(Dispatcher));
                AddProxy<ILabXDataServiceProxy>(new LabXDataServiceProxy(Dispatcher));
                AddProxy<ILabXWeighingServiceProxy>(new LabXWeighingServiceProxy(Dispatcher));
                AddProxy<ILabXGuiServiceProxy>(new LabXGuiServiceProxy(Dispatcher));
                AddStub<ILabXCommonServiceCallbackServer>(new LabXCommonServiceCallbackStub(), callbacks);
                AddStub<ILabXDataServiceCallbackServer>(new LabXDataServiceCallbackStub(), callbacks);
                AddStub<ILabXWeighingServiceCallbackServer>(new LabXWeighingServiceCallbackStub(), callbacks);
                AddStub<ILabXGuiServiceCallbackServer>(new LabXGuiServiceCallbackStub(), callbacks);
            }
        }

        /// <summary>Queues every callback of the common, data, weighing and GUI services.</summary>
        private sealed class Callbacks : ILabXCommonServiceCallbackServer, ILabXDataServiceCallbackServer, ILabXWeighingServiceCallbackServer, ILabXGuiServiceCallbackServer
        {
            private readonly BlockingCollection<Notification> _queue;

            public Callbacks(BlockingCollection<Notification> queue)
            {
                _queue = queue;
            }

            private void Add(ICustomSerializable argument = null, [CallerMemberName] string name = null)
            {
                _queue.Add(new Notification(name, argument));
            }

            public void OnCancelAll() { Add(); }

            public void OnSystemStateChanged(SystemStateChangedNotification notification) { Add(notification); }
            public void OnProposedStatusLightChanged(ProposedStatusLightChangedNotification notification) { Add(notification); }
            public void OnGetAdjustmentHistory(GetAdjustmentHistoryAnswer notification) { Add(notification); }
            public void OnAdjustmentTrigger(AdjustmentTriggerNotification notification) { Add(notification); }
            public void OnInclinometerStateChanged(OnInclinometerStateChangedNotification notification) { Add(notification); }
            public void OnDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer answer) { Add(answer); }
            public void OnDraftShieldStateChangedNotification(DraftShieldStateChangedNotification notification) { Add(notification); }
            public void OnUserSettingsChanged(OnUserSettingsChangedNotification answer) { Add(answer); }

            public void OnGetWeightMeasurement(GetWeightMeasurementAnswer notification) { Add(notification); }
            public void OnDetectWeight(DetectWeightAnswer notification) { Add(notification); }
            public void OnDoZero(DoZeroAnswer notification) { Add(notification); }
            public void OnDoTare(DoTareAnswer notification) { Add(notification); }
            public void OnGetTestWeightsForTest(OnGetTestWeightsForTestNotification notification) { Add(notification); }
            public void OnGetTestWeightDetails(OnGetTestWeightDetailsNotification notification) { Add(notification); }
            public void OnTestResultCreated(OnTestResultCreatedNotification notification) { Add(notification); }
            public void OnTestFinished() { Add(); }
            public void OnPerformTest(OnPerformTestNotification notification) { Add(notification); }
            public void OnPerformAdjustment(OnPerformAdjustmentNotification notification) { Add(notification); }
            public void OnGetTestWeightsForAdjustment() { Add(); }
            public void OnAdjustmentResultCreated(OnAdjustmentResultCreatedNotification notification) { Add(notification); }
            public void OnAdjustmentFinished() { Add(); }
            public void OnGetFilteredDynamicWeight(GetFilteredDynamicWeightNotification notification) { Add(notification); }
            public void OnGetTimedDynamicWeight(GetTimedDynamicWeightNotification notification) { Add(notification); }
            public void OnStartIntervalWeighing(StartIntervalWeighingAnswer notification) { Add(notification); }
            public void OnIntervalData(IntervalDataNotification notification) { Add(notification); }
            public void OnIntervalWeighingStateChanged(IntervalWeighingNotification notification) { Add(notification); }

            public void OnLoginScreen(LoginScreenNotification notification) { Add(notification); }
            public void OnFlyIn(FlyInNotification notification) { Add(notification); }
            public void OnInput(InputNotification notification) { Add(notification); }
            public void OnHardKey(HardKeyNotification notification) { Add(notification); }
            public void OnSystemStatusButton() { Add(); }
            public void OnInclinometerWizard(InclinometerWizardNotification notification) { Add(notification); }
            public void OnStartInclinometerWizardButton() { Add(); }
            public void OnPnPDeviceWizard(PnPDeviceWizardNotification notification) { Add(notification); }
            public void OnBalanceInfoScreenExit() { Add(); }
            public void OnSettingsScreenExit() { Add(); }
            public void OnUserInactivity() { Add(); }
            public void OnStandbyStateChanged(StandbyStateChangedNotification notification) { Add(notification); }
            public void OnDefineDosingPositionCompleted(DefineDosingPositionCompletedNotification notification) { Add(notification); }
        }
    }
}
