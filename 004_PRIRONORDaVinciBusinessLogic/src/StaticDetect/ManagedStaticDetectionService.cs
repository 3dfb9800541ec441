/*
 * Wraps an IStaticDetectionService and forwards every property, method and event to it, after a
 * check from the ManagedResourceWrapper base. Getters and event subscriptions call
 * CheckValidReadOnly. Calls that start or cancel detection, or change the robust mode, call
 * CheckValidManaged. The wrapper keeps no state of its own, so all results come from the wrapped
 * instance.
 */
using System;

using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.StaticDetect
{
    internal sealed class ManagedStaticDetectionService : ManagedResourceWrapper<IStaticDetectionService>, IStaticDetectionService
    {
        public ManagedStaticDetectionService(IStaticDetectionService staticDetectionService)
            : base(staticDetectionService)
        {
        }

        /// <summary>
        /// Passes the isReadOnly flag on to the base. The other constructor leaves that choice to
        /// the base's own default.
        /// </summary>
        public ManagedStaticDetectionService(IStaticDetectionService staticDetectionService, bool isReadOnly)
            : base(staticDetectionService, isReadOnly)
        {
        }

        public bool RobustStaticDetectionModeEnabled
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.RobustStaticDetectionModeEnabled;
            }
            set
            {
                // The setter changes the wrapped service's mode, so it uses the stricter managed
                // check rather than the read-only check its getter uses.
                CheckValidManaged();

                ManagedResource.RobustStaticDetectionModeEnabled = value;
            }
        }

        public void StartDetection(Weight threshold)
        {
            CheckValidManaged();

            ManagedResource.StartDetection(threshold);
        }

        /// <summary>
        /// Forwards the callback unchanged, so the wrapped service alone decides when it is invoked
        /// and with which status and weight.
        /// </summary>
        public void StartDetection(Weight threshold, Action<DetectionStatus, Weight> staticDetectionFinishedCallback)
        {
            CheckValidManaged();

            ManagedResource.StartDetection(threshold, staticDetectionFinishedCallback);
        }

        public void CancelDetection()
        {
            CheckValidManaged();

            ManagedResource.CancelDetection();
        }

        public void CancelDetectionAndResetStaticDetectionState()
        {
            CheckValidManaged();

            // The check and the forward are separate calls, so the reset happens only if
            // CheckValidManaged returns without throwing.
            ManagedResource.CancelDetectionAndResetStaticDetectionState();
        }

        public DetectionStatus DetectionStatus
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.DetectionStatus;
            }
        }

        public Weight WeighingError
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.WeighingError;
            }
        }

        public bool IsStaticDetectionAvailable
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.IsStaticDetectionAvailable;
            }
        }

        public bool IsSupportedByBalanceModel
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.IsSupportedByBalanceModel;
            }
        }

        public bool IsSupportedByBalanceHardware
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.IsSupportedByBalanceHardware;
            }
        }

        public bool IsWrongDripTrayMounted
        {
            get
            {
                CheckValidReadOnly();

                return ManagedResource.IsWrongDripTrayMounted;
            }
        }

        public event EventHandler<StaticDetectionStatusEventArgs> DetectionStateChanged
        {
            // Handlers are attached directly to the wrapped service's event, and this wrapper
            // never raises the event itself. Removing a handler also passes through the read-only
            // check, so it can fail for the same reasons that adding one can.
            add
            {
                CheckValidReadOnly();

                ManagedResource.DetectionStateChanged += value;
            }
            remove
            {
                CheckValidReadOnly();

                ManagedResource.DetectionStateChanged -= value;
            }
        }
    }
}
