using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    /// <summary>
    /// One subject of a reservation manager offered as a reservable resource.
    /// </summary>
    internal class ManagedSubject : IReservableResource<Guid>
    {
        private readonly ReservationManager<string> _manager;
        private readonly string _subject;

        public ManagedSubject(ReservationManager<string> manager, string subject)
        {
            _manager = manager;
            _subject = subject;
        }

        public void Reserve(int timeout, AsyncCallback<Guid> onResourceReserved)
        {
            _manager.Reserve(_subject, timeout, onResourceReserved);
        }

        public void Release(Guid reservationId)
        {
            _manager.Release(reservationId);
        }
    }

    /// <summary>
    /// A reserver whose resource does not answer in time.
    /// </summary>
    internal class TimingOutReserver : IReserver
    {
        public void Release()
        {
        }

        public void Reserve(int timeout, PRIRONOR.DaVinci.Base.Threading.AsyncCallback onReserved)
        {
            AsyncResult.NotifyFaulted(onReserved, new TimeoutException("no answer"));
        }

        public string ResourceName
        {
            get { return "door"; }
        }
    }

    public class ResourceReservationTests : IDisposable
    {
        private readonly SimpleWorker _worker = new SimpleWorker("ReservationTests");
        private readonly ReservationManager<string> _manager;

        public ResourceReservationTests()
        {
            _worker.Start();
            _manager = new ReservationManager<string>(new TimerFactory(), _worker);
            _manager.RegisterSubject("lift");
            _manager.RegisterSubject("pump");
        }

        public void Dispose()
        {
            _manager.Dispose();
            _worker.Dispose();
        }

        [Fact]
        public void QueuedReservationIsGrantedWhenHolderReleases()
        {
            Guid first;
            Assert.True(_manager.TryReserve("lift", out first));
            var granted = new ManualResetEvent(false);
            var second = Guid.Empty;
            _manager.Reserve("lift", 5000, r => { second = r.Result; granted.Set(); });

            Assert.False(granted.WaitOne(200));
            _manager.Release(first);

            Assert.True(granted.WaitOne(5000));
            Assert.NotEqual(first, second);
            Assert.Equal("lift", _manager.GetReservationSubject(second));
        }

        [Fact]
        public void GroupReservationFailsAsWholeAndReleasesWhatItGot()
        {
            Guid held;
            Assert.True(_manager.TryReserve("pump", out held));
            var lift = new ReservableResourceReserver<Guid>(new ManagedSubject(_manager, "lift"), "lift");
            var pump = new ReservableResourceReserver<Guid>(new ManagedSubject(_manager, "pump"), "pump");
            var reserver = new ResourcesReserver(_worker, 100, lift, pump);

            var done = new ManualResetEvent(false);
            AsyncResult result = null;
            reserver.ReserveResources(r => { result = r; done.Set(); });

            Assert.True(done.WaitOne(5000));
            Assert.Equal(AsyncResultStatus.Faulted, result.Status);
            Assert.IsType<SpectraOperationFailedException>(result.Exception);
            Guid lifted;
            Assert.True(_manager.TryReserve("lift", out lifted));
        }

        [Fact]
        public void GroupReservationFailsAsWholeWhenAReserverFailsWithAnotherException()
        {
            var lift = new ReservableResourceReserver<Guid>(new ManagedSubject(_manager, "lift"), "lift");
            var reserver = new ResourcesReserver(_worker, 100, lift, new TimingOutReserver());

            var done = new ManualResetEvent(false);
            var status = AsyncResultStatus.Completed;
            Record.Exception(() => reserver.ReserveResources(r =>
            {
                status = r.Status;
                Record.Exception(() => r.RethrowException());
                done.Set();
            }));

            Assert.True(done.WaitOne(5000));
            Assert.Equal(AsyncResultStatus.Faulted, status);
            Guid lifted;
            Assert.True(SpinWait.SpinUntil(() => _manager.TryReserve("lift", out lifted), 5000));
        }
    }
}
