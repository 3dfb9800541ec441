using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// SystemMessage class for incompatible dosing head connected to dosing module
    /// </summary>
    public class IncompatibleDosingHeadSystemMessage : SystemMessage
    {
        #region Fields

        /// <summary>
        /// All instances share the one service lock, so setting severity is serialized with other
        /// work that holds that lock.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of incompatible dosing head warning system message
        /// </summary>
        /// <param name="compatibility">Compatibility level of the connected dosing head to the dosing module.</param>
        /// <param name="dosingModuleType">Type of the dosing module</param>
        public IncompatibleDosingHeadSystemMessage(DosingHeadModuleCompatibility compatibility, DosingModuleType dosingModuleType)
        {
            DosingModuleType = dosingModuleType;
            // Compatibility values other than the two listed leave both flags false. The message
            // is still created as an interruptive warning.
            switch (compatibility)
            {
                case DosingHeadModuleCompatibility.IncompatibleWithModule:
                    IsModuleIncompatible = true;
                    break;
                case DosingHeadModuleCompatibility.MissingSampleChanger:
                    IsSampleChangerMissing = true;
                    break;
            }
            // Severity is set under the shared lock, while the other properties are set without
            // it.
            Lock.DoSafe(() => Severity = SystemMessageSeverity.Warning);
        }

        #endregion

        #region Interface Members

        /// <summary>
        /// Gets a value indicating whether this instance is interruptive.
        /// </summary>
        public override bool IsInterruptive
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public override string Description
        {
            get
            {
                return LocalizationHelper.Translate("{PopupIncompatibleDosingHeadNotificationDescription}");
            }
        }

        /// <summary>
        /// Gets a flag whether the dosing module is bigger than the module size that detected from the connected dosing head.
        /// For example a DOS1 is connected to DOS2.
        /// </summary>
        public bool IsModuleIncompatible { get; private set; }

        /// <summary>
        /// Gets a flag whether dosing head sample chanegr is missing.
        /// </summary>
        public bool IsSampleChangerMissing { get; private set; }

        /// <summary>
        /// Gets dosing module type.
        /// </summary>
        public DosingModuleType DosingModuleType { get; private set; }

        #endregion
    }
}
