/*
 * Wraps an IAntistaticService and passes every event subscription, property read and command to
 * the wrapped instance, exposed by the base class as ManagedResource. Before forwarding, each
 * member runs a base-class check. Property reads and event add/remove call CheckValidReadOnly.
 * Commands that start or stop discharging call CheckValidManaged. The wrapper keeps no state of
 * its own, so all antistatic state lives in the wrapped service.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Antistatic
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Devices;

    /// <summary>
    /// The casts to INotifyPropertyChanged and IOptionalModuleProvider below need the wrapped
    /// service to implement those interfaces as well, or they throw InvalidCastException at
    /// runtime.
    /// </summary>
    internal sealed class ManagedAntistaticService : ManagedResourceWrapper<IAntistaticService>, IAntistaticService, IOptionalModuleProvider, INotifyPropertyChanged
    {
        public ManagedAntistaticService(IAntistaticService antistaticService)
            : base(antistaticService)
        {
        }

        /// <summary>
        /// The isReadOnly flag is handed unchanged to the base wrapper, which decides how the two
        /// check methods treat it.
        /// </summary>
        public ManagedAntistaticService(IAntistaticService antistaticService, bool isReadOnly)
            : base(antistaticService, isReadOnly)
        {
        }

        #region Events

        // foreward event:
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Handlers are stored on the wrapped service, not on this wrapper, so detaching
                // only works through remove with the same delegate.
                this.CheckValidReadOnly();
                ((INotifyPropertyChanged)this.ManagedResource).PropertyChanged += value;
            }
            remove
            {
                this.CheckValidReadOnly();
                ((INotifyPropertyChanged)this.ManagedResource).PropertyChanged -= value;
            }
        }

        #endregion

        #region Properties

        // foreward property:
        public bool IsAntistaticKitConnected
        {
            get
            {
                // Reads use CheckValidReadOnly, the same check as event subscription, unlike the
                // commands further down.
                this.CheckValidReadOnly();
                return this.ManagedResource.IsAntistaticKitConnected;
            }
        }

        // foreward property:
        public bool IsAntistaticModuleAvailable
        {
            get
            {
                this.CheckValidReadOnly();
                return this.ManagedResource.IsAntistaticModuleAvailable;
            }
        }

        // foreward property:
        public IEnumerable<OptionalModuleInfo> OptionalModuleInfos
        {
            get
            {
                // The sequence comes straight from the wrapped provider; this wrapper does not
                // buffer or copy it.
                this.CheckValidReadOnly();
                return ((IOptionalModuleProvider)this.ManagedResource).OptionalModuleInfos;
            }
        }

        // foreward property:
        public bool IsDischargingExternal
        {
            get
            {
                this.CheckValidReadOnly();
                return this.ManagedResource.IsDischargingExternal;
            }
        }

        // foreward property:
        public bool IsDischargingInternal
        {
            get
            {
                this.CheckValidReadOnly();
                return this.ManagedResource.IsDischargingInternal;
            }
        }

        #endregion

        #region Methods

        // foreward method:
        public void StartTimedDischargingExternal(int maxDurationInSeconds)
        {
            // Commands use CheckValidManaged instead of CheckValidReadOnly, so they pass through a
            // separate check from the reads.
            this.CheckValidManaged();
            this.ManagedResource.StartTimedDischargingExternal(maxDurationInSeconds);
        }

        // foreward method:
        public void StartTimedDischargingInternal(int maxDurationInSeconds)
        {
            this.CheckValidManaged();
            this.ManagedResource.StartTimedDischargingInternal(maxDurationInSeconds);
        }

        // foreward method:
        public void StartTimedDischargingInternal(int maxDurationInSeconds, Action onDischargingInternalFinished)
        {
            this.CheckValidManaged();
            // The completion callback is passed through untouched; when and on which thread it
            // runs depends on the wrapped service.
            this.ManagedResource.StartTimedDischargingInternal(maxDurationInSeconds, onDischargingInternalFinished);
        }

        // foreward method:
        public void StartDischargingExternal()
        {
            this.CheckValidManaged();
            this.ManagedResource.StartDischargingExternal();
        }

        // foreward method:
        public void StopDischarging()
        {
            // Forwards the stop request that names neither side; what it stops is left to the
            // wrapped service.
            this.CheckValidManaged();
            this.ManagedResource.StopDischarging();
        }

        // foreward method:
        public void StopDischargingExternal()
        {
            this.CheckValidManaged();
            this.ManagedResource.StopDischargingExternal();
        }

        // foreward method:
        public void StopDischargingExternal(Action onStopDischargingExternalFinished)
        {
            this.CheckValidManaged();
            // The callback overload forwards the delegate as given, null included; any handling of
            // it happens in the wrapped service.
            this.ManagedResource.StopDischargingExternal(onStopDischargingExternalFinished);
        }

        // foreward method:
        public void StopDischargingInternal()
        {
            this.CheckValidManaged();
            this.ManagedResource.StopDischargingInternal();
        }

        // foreward method:
        public void StopDischargingInternal(Action onStopDischargingInternalFinished)
        {
            this.CheckValidManaged();
            this.ManagedResource.StopDischargingInternal(onStopDischargingInternalFinished);
        }

        #endregion
    }
}
