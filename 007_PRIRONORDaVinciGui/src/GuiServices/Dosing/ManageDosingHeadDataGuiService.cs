/*
 * Tracks which connected dosing head is the prioritized one for the head-data popup, and opens
 * that popup in the normal or LabX dialog scope. The constructor subscribes to the configuration
 * service's connected-head list changes. The handler, run on the GUI worker, picks the head again
 * and raises PrioritizedDosingHeadChanged with connected or disconnected arguments when the choice
 * changes. The first head chosen pins its location, and later picks stay at that location until a
 * show method clears the pin and picks again before navigating. Dispose unsubscribes from the list
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing
{
    public class ManageDosingHeadDataGuiService : IManageDosingHeadDataGuiService, IDisposable
    {
        /// <summary>
        /// Guards _prioritizedDosingHead through the property, and the clear-and-pick sequence in
        /// GetPrioritizedDosingHeadAndNavigateToContext.
        /// </summary>
        private readonly object _lock = new object();
        private readonly INavigationRoot _navigationRoot;
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        private readonly IWorker _guiWorker;
        private DosingHeadDescriptor _prioritizedDosingHead;
        private bool _disposed;
        /// <summary>
        /// Once set, this pin limits InitializePrioritizedDosingHead to heads at this location;
        /// only GetPrioritizedDosingHeadAndNavigateToContext clears it.
        /// </summary>
        private DosingHeadLocation? _dosingHeadLocation;

        public ManageDosingHeadDataGuiService(INavigationRoot navigationRoot, IDosingHeadConfigurationService dosingHeadConfigurationService, IWorker guiWorker)
        {
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
            _dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _dosingHeadConfigurationService.ConnectedDosingHeadListChanged += OnConnectedDosingHeadListChanged;
        }

        private void OnConnectedDosingHeadListChanged(object sender, DosingHeadListChangedEventArgs e)
        {
            // After Dispose, late or already queued notifications are dropped.
            if (_disposed)
            {
                return;
            }
            // Off the GUI thread, the same handler is queued on the GUI worker and this call
            // returns, so the work runs only once, on the GUI thread.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() =>
                {
                    OnConnectedDosingHeadListChanged(sender, e);
                });
                return;
            }
            PrioritizedDosingHeadChangedEventArgs prioritizedDosingHeadChangedEventArgs = null;
            // Kept so that the new pick can be compared with it by reference to decide whether to
            // raise an event.
            DosingHeadDescriptor currentPrioritizedDosingHead = PrioritizedDosingHead;
            PrioritizedDosingHead = InitializePrioritizedDosingHead();
            if (PrioritizedDosingHead != null)
            {
                InitializeDosingHeadLocation();
                // A connected event needs e.HeadType, so a change without a head type raises
                // nothing. The id sent is the event's HeadId.
                if (currentPrioritizedDosingHead != PrioritizedDosingHead && e.HeadType != null)
                {
                    prioritizedDosingHeadChangedEventArgs = PrioritizedDosingHeadChangedEventArgs.CreateConnected(e.HeadId, e.HeadType.Value);
                }
            }
            else
            {
                // Reached when no head is left to pick; a disconnected event is raised only if a
                // head was prioritized before.
                if (currentPrioritizedDosingHead != PrioritizedDosingHead)
                {
                    prioritizedDosingHeadChangedEventArgs = PrioritizedDosingHeadChangedEventArgs.CreateDisconnected(e.HeadId);
                }
            }
            if(prioritizedDosingHeadChangedEventArgs != null)
                PrioritizedDosingHeadChanged.Raise(this, prioritizedDosingHeadChangedEventArgs);
        }

        public event EventHandler<PrioritizedDosingHeadChangedEventArgs> PrioritizedDosingHeadChanged;

        public DosingHeadDescriptor PrioritizedDosingHead
        {
            get
            {
                DosingHeadDescriptor dosingHeadDescriptor;
                lock (_lock)
                {
                    dosingHeadDescriptor = _prioritizedDosingHead;
                }
                return dosingHeadDescriptor;
            }
            private set
            {
                lock (_lock)
                {
                    _prioritizedDosingHead = value;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes only on the first explicit Dispose; _disposed is set in every case so the
        /// handler stops working.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _dosingHeadConfigurationService.ConnectedDosingHeadListChanged -= OnConnectedDosingHeadListChanged;
                }
            }
            _disposed = true;
        }

        public void ShowViewDosingHeadData()
        {
            GetPrioritizedDosingHeadAndNavigateToContext(false);
        }

        public void ShowLabXViewDosingHeadData()
        {
            GetPrioritizedDosingHeadAndNavigateToContext(true);
        }

        private void GetPrioritizedDosingHeadAndNavigateToContext(bool isLabXMode)
        {
            lock (_lock)
            {
                // Clearing the pinned location first makes the selection run the
                // DosingModule-then-EasyScan order again instead of sticking to the earlier
                // location.
                _dosingHeadLocation = null;
                PrioritizedDosingHead = null;
                PrioritizedDosingHead = InitializePrioritizedDosingHead();
                InitializeDosingHeadLocation();
            }
            if (isLabXMode)
                _navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.PopupViewHeadData);
            else
                _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupViewHeadData);
        }

        private void InitializeDosingHeadLocation()
        {
            if (PrioritizedDosingHead != null && _dosingHeadLocation == null)
            {
                // Only the first head picked while nothing is pinned sets the location, so later
                // picks stay at that location.
                _dosingHeadLocation = PrioritizedDosingHead.DosingHeadLocation;
            }
        }

        /// <summary>
        /// Returns the pinned location if there is one. Otherwise it infers one: an active dosing
        /// module with a connected external reader gives DosingModule, an inactive module with a
        /// disconnected reader gives EasyScan, and any other combination gives null.
        /// </summary>
        public DosingHeadLocation? PrioritizedDosingHeadLocation()
        {
            if (_dosingHeadLocation != null)
            {
                return _dosingHeadLocation;
            }
            if (_dosingHeadConfigurationService.IsDosingModuleActive && _dosingHeadConfigurationService.ExternalReaderConnectionState == BusinessLogic.Rfid.ExternalReaderConnectionState.Connected)
            {
                return DosingHeadLocation.DosingModule;
            }
            if (!_dosingHeadConfigurationService.IsDosingModuleActive && _dosingHeadConfigurationService.ExternalReaderConnectionState == BusinessLogic.Rfid.ExternalReaderConnectionState.Disconnected)
            {
                return DosingHeadLocation.EasyScan;
            }
            return null;
        }

        private DosingHeadDescriptor InitializePrioritizedDosingHead()
        {
            IDictionary<Guid, DosingHeadDescriptor> connectedDosingHeads = _dosingHeadConfigurationService.ConnectedDosingHeads;

            // With a pin, there is no fallback. For example, if the DosingModule head was picked
            // and later disconnects while an EasyScan head stays connected, this returns null
            // until a show method clears the pin.
            if (_dosingHeadLocation != null)
            {
                return connectedDosingHeads.Values.FirstOrDefault(x => x.DosingHeadLocation == _dosingHeadLocation);
            }

            // DosingModule heads win over EasyScan ones. Among several at one location, the first
            // one the dictionary enumerates is taken.
            List<DosingHeadDescriptor> dosingModuleHeads = connectedDosingHeads.Values.Where(x => x.DosingHeadLocation == DosingHeadLocation.DosingModule).ToList();
            // ToList runs the filter once, so Any and First read the same snapshot of the
            // dictionary's values.
            if (dosingModuleHeads.Any())
            {
                return dosingModuleHeads.First();
            }
            List<DosingHeadDescriptor> easyScanHeads = connectedDosingHeads.Values.Where(x => x.DosingHeadLocation == DosingHeadLocation.EasyScan).ToList();
            if (easyScanHeads.Any())
            {
                return easyScanHeads.First();
            }
            return null;
        }
    }
}
