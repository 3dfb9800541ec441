/*
 * Represents a system-level fault or notice that is identified solely by an InfoSystemMessageType.
 * The constructor assigns each accepted type one of four severities: Error, Fatal, Warning or
 * Information. IsInterruptive then sorts the same types into three groups. The first group
 * interrupts unless its severity is Information, the second always interrupts and the third never
 * does. Because of this, severity and interruption are linked only for the first group, and a
 * change to either switch can alter how a message behaves. Description builds a localization key
 * from the type's name, and ToString joins the type to that title.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base.Localization;
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.VALBEMEX.Licensing.LRI;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// Message info for technical errors located in the root of the system.
    /// </summary>
    public class InfoSystemMessage : SystemMessage
    {
        #region Constructor

        /// <param name="infoSystemMessageType">The type of system message.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public InfoSystemMessage(InfoSystemMessageType infoSystemMessageType)
        {
            // Stored first because the severity switch below, IsInterruptive and Description all
            // derive their results from this value.
            InfoSystemMessageType = infoSystemMessageType;

            // Every type accepted here gets exactly one severity. The first group in
            // IsInterruptive reads that severity, so moving a type between these lists can change
            // whether it interrupts.
            switch (infoSystemMessageType)
            {
                case InfoSystemMessageType.OutOfLevel:
                case InfoSystemMessageType.DateNotSetOrLost:
                case InfoSystemMessageType.CriticalSystemStorageUsage:
                case InfoSystemMessageType.AlibiMemoryFull:
                case InfoSystemMessageType.AlibiMemoryNotWorking:
                // LicenseAgreementMissing is an Error but sits in the never-interruptive group, so
                // severity alone does not decide interruption.
                case InfoSystemMessageType.LicenseAgreementMissing:
                    Severity = SystemMessageSeverity.Error;
                    break;
                case InfoSystemMessageType.WeighingBridgeError:
                case InfoSystemMessageType.LevelingSensorError:
                case InfoSystemMessageType.BalanceResetFailed:
                case InfoSystemMessageType.PairingError:
                case InfoSystemMessageType.CriticalMemoryUsage:
                case InfoSystemMessageType.GwpModeHasError:
                case InfoSystemMessageType.AutomaticInternalIonizerNotWorking:
                case InfoSystemMessageType.SampleChangerMissingError:
                case InfoSystemMessageType.StaticDetectionNotWorking:
                case InfoSystemMessageType.UnknownSubDeviceDetected:
                    // Most Fatal types interrupt through the severity rule;
                    // SampleChangerMissingError and CriticalMemoryUsage sit in the
                    // always-interruptive group instead.
                    Severity = SystemMessageSeverity.Fatal;
                    break;
                case InfoSystemMessageType.AutomaticDoorNotWorking:
                case InfoSystemMessageType.WeighingDisplayNotWorking:
                case InfoSystemMessageType.SmartSensNotWorking:
                case InfoSystemMessageType.DosingLiftNotWorking:
                case InfoSystemMessageType.HighSystemStorageUsage:
                case InfoSystemMessageType.AlibiMemoryAlmostFull:
                case InfoSystemMessageType.AutomaticDoorErrorRadial:
                case InfoSystemMessageType.AutomaticDoorErrorLeftInner:
                case InfoSystemMessageType.AutomaticDoorErrorLeftOuter:
                case InfoSystemMessageType.AutomaticDoorErrorRightInner:
                case InfoSystemMessageType.AutomaticDoorErrorRightOuter:
                case InfoSystemMessageType.AutomaticDoorErrorFlap:
                case InfoSystemMessageType.AutomaticDoorErrorTop:
                case InfoSystemMessageType.DosingLiftMovingDueToBlocking:
                case InfoSystemMessageType.DosingModuleCouplingError:
                case InfoSystemMessageType.PumpNoPressureIncreaseError:
                case InfoSystemMessageType.PumpOverpressureError:
                case InfoSystemMessageType.PumpNoPressureDecreaseWithOpenValveError:
                case InfoSystemMessageType.NoPumpAttached:
                case InfoSystemMessageType.DosingProcessFailed:
                case InfoSystemMessageType.MoveDosingHeadToHomeFailed:
                case InfoSystemMessageType.SampleChangerInitializeError:
                case InfoSystemMessageType.SampleChangerTooStrongResistanceError:
                case InfoSystemMessageType.DosingModuleGeneralError:
                case InfoSystemMessageType.PumpHardwareError:
                case InfoSystemMessageType.McpInitializationError:
                case InfoSystemMessageType.McpTempOrOverCurrentError:
                case InfoSystemMessageType.McpConnectionError:
                case InfoSystemMessageType.RfidReaderConnectionError:
                    // Most warnings interrupt through the severity rule. HighSystemStorageUsage
                    // and AlibiMemoryAlmostFull always interrupt, while
                    // DosingLiftMovingDueToBlocking and DosingModuleCouplingError never do.
                    Severity = SystemMessageSeverity.Warning;
                    break;
                case InfoSystemMessageType.ServiceReminder:
                case InfoSystemMessageType.HighMemoryUsage:
                    // The two Information types end up differing: ServiceReminder fails the
                    // severity check and does not interrupt, while HighMemoryUsage always
                    // interrupts.
                    Severity = SystemMessageSeverity.Information;
                    break;
                default:
                    // A new enum value must be listed here before a message can be built for it,
                    // and it must also be added to IsInterruptive, whose default throws on read.
                    throw new InvalidOperationException("Unknown InfoSystemMessageType: " + infoSystemMessageType);
            }
        }

        #endregion

        #region Object Members

        /// <inheritdoc/>
        public override string ToString()
        {
            // Reads Description, so the output contains the localized title and not the raw key.
            return "info message " + InfoSystemMessageType + ": " + Description;
        }

        #endregion

        #region SystemMessage Members

        /// <summary>
        /// Gets the info system message type.
        /// </summary>
        public InfoSystemMessageType InfoSystemMessageType { get; private set; }

        /// <summary>
        /// Gets the IsInterruptive
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override bool IsInterruptive
        {
            get
            {
                switch (InfoSystemMessageType)
                {
                    // Interruptive error types
                    case InfoSystemMessageType.OutOfLevel:
                    case InfoSystemMessageType.DateNotSetOrLost:
                    case InfoSystemMessageType.WeighingBridgeError:
                    case InfoSystemMessageType.LevelingSensorError:
                    case InfoSystemMessageType.AutomaticDoorNotWorking:
                    case InfoSystemMessageType.WeighingDisplayNotWorking:
                    case InfoSystemMessageType.SmartSensNotWorking:
                    case InfoSystemMessageType.DosingLiftNotWorking:
                    case InfoSystemMessageType.ServiceReminder:
                    case InfoSystemMessageType.BalanceResetFailed:
                    case InfoSystemMessageType.PairingError:
                    case InfoSystemMessageType.GwpModeHasError:
                    case InfoSystemMessageType.AutomaticDoorErrorRadial:
                    case InfoSystemMessageType.AutomaticDoorErrorLeftInner:
                    case InfoSystemMessageType.AutomaticDoorErrorLeftOuter:
                    case InfoSystemMessageType.AutomaticDoorErrorRightInner:
                    case InfoSystemMessageType.AutomaticDoorErrorRightOuter:
                    case InfoSystemMessageType.AutomaticDoorErrorFlap:
                    case InfoSystemMessageType.AutomaticDoorErrorTop:
                    case InfoSystemMessageType.AutomaticInternalIonizerNotWorking:
                    case InfoSystemMessageType.PumpNoPressureIncreaseError:
                    case InfoSystemMessageType.PumpOverpressureError:
                    case InfoSystemMessageType.PumpNoPressureDecreaseWithOpenValveError:
                    case InfoSystemMessageType.NoPumpAttached:
                    case InfoSystemMessageType.DosingProcessFailed:
                    case InfoSystemMessageType.MoveDosingHeadToHomeFailed:
                    case InfoSystemMessageType.SampleChangerInitializeError:
                    case InfoSystemMessageType.SampleChangerTooStrongResistanceError:
                    case InfoSystemMessageType.DosingModuleGeneralError:
                    case InfoSystemMessageType.PumpHardwareError:
                    case InfoSystemMessageType.StaticDetectionNotWorking:
                    case InfoSystemMessageType.McpInitializationError:
                    case InfoSystemMessageType.McpTempOrOverCurrentError:
                    case InfoSystemMessageType.McpConnectionError:
                    case InfoSystemMessageType.RfidReaderConnectionError:
                    case InfoSystemMessageType.UnknownSubDeviceDetected:
                        // Severity is fixed by the constructor, so this is constant per type. For
                        // example, OutOfLevel (Error) and McpConnectionError (Warning) return
                        // true, while ServiceReminder (Information) returns false.
                        return Severity != SystemMessageSeverity.Information;

                    // Always interruptive error types
                    case InfoSystemMessageType.HighMemoryUsage:
                    case InfoSystemMessageType.CriticalMemoryUsage:
                    case InfoSystemMessageType.HighSystemStorageUsage:
                    case InfoSystemMessageType.CriticalSystemStorageUsage:
                    case InfoSystemMessageType.AlibiMemoryAlmostFull:
                    case InfoSystemMessageType.AlibiMemoryFull:
                    case InfoSystemMessageType.AlibiMemoryNotWorking:
                    case InfoSystemMessageType.SampleChangerMissingError:
                        // These types interrupt whatever their severity, including HighMemoryUsage
                        // at Information level.
                        return true;

                    // Not interruptive error types
                    case InfoSystemMessageType.LicenseAgreementMissing:
                    case InfoSystemMessageType.DosingLiftMovingDueToBlocking:
                    case InfoSystemMessageType.DosingModuleCouplingError:
                        // These types never interrupt, including LicenseAgreementMissing at Error
                        // level.
                        return false;

                    default:
                        // Every type the constructor accepts appears in one of the three groups
                        // above, so this branch is reached only for a type the constructor would
                        // also reject.
                        throw new InvalidOperationException("Unknown InfoSystemMessageType: " + InfoSystemMessageType);
                }
            }
        }

        public override string Description
        {
            get
            {
                // The key is built from the name of the type, so renaming an enum member changes
                // which localized title is looked up. The doubled braces keep the braces that wrap
                // the translation key.
                var stringReplace = StringHelper.Format("{{SystemMessageTitle{0}}}", InfoSystemMessageType);

                return LocalizationHelper.Translate(stringReplace);
            }
        }

        #endregion
    }
}
