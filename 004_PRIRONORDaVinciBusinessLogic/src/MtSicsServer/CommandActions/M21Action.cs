/*
 * Handles the M21 unit command for three numbered channels: host, display and info. With no
 * arguments it sends the unit of each available channel as a multi-line reply; with one channel
 * argument it sends that channel's unit; with a channel and a unit it changes the unit after
 * several checks. A write is validated against the loadcell's available display units, then, for
 * display and info, against the current weighing task and its method's tolerance profile, and
 * WriteUnit performs it under the service lock. Read answers take units from the loadcell, while a
 * write goes to the loadcell and settings, the current result item or the current method,
 * depending on channel. On XSR terminals the info channel is treated as absent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <exception cref="ArgumentNullException"><paramref name="loadcell"/> or <paramref name="loadcellSettings"/> or <paramref name="weighingTaskApplicationFacade"/> or <paramref name="permissionService"/> or <paramref name="weighingMethodService"/> is a null reference</exception>
    public class M21Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M21", 2);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(M21Action));

        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IPermissionService _permissionService;
        private readonly IWeighingMethodService _weighingMethodService;

        /// <summary>
        /// The enum values are the channel numbers sent and received on the wire, so renumbering
        /// would change the protocol.
        /// </summary>
        private enum Channel
        {
            HostUnit = 0,
            DisplayUnit = 1,
            InfoUnit = 2,
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        public M21Action(
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IPermissionService permissionService,
            IWeighingMethodService weighingMethodService)
        {
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The 'isXsrTerminal'-flag may only be evaluated once for all M21 commands
            var isXsrTerminal = TypeDataSettings.IsXsrTerminal;

            var arguments = command.ParseArgumentList();

            // guard for too many arguments
            if (arguments.Count > 2)
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            if (!arguments.Any()) // PRQA S 4047 1
            {
                // return all (predefined) channels
                responseSender(Descriptor.CommandName, CreateChannelResponse(Channel.HostUnit, false));
                responseSender(Descriptor.CommandName, CreateChannelResponse(Channel.DisplayUnit, isXsrTerminal));
                if (!isXsrTerminal)
                {
                    responseSender(Descriptor.CommandName, CreateChannelResponse(Channel.InfoUnit, true));
                }
            }
            else if (arguments.Count == 1)
            {
                // check whether we got a valid channel
                Channel channel;
                // A channel that parses but is info on an XSR terminal, or any other value, gets
                // "L" just like a parse failure.
                if (command.TryGetEnumArgument(0, out channel))
                {
                    // check whether the given channel is valid
                    if ((channel == Channel.HostUnit)
                        || (channel == Channel.DisplayUnit)
                        || ((channel == Channel.InfoUnit) && (!isXsrTerminal)))
                    {
                        // return the unit of the requested channel
                        responseSender(Descriptor.CommandName, CreateChannelResponse(channel, true));
                    }
                    else
                    {
                        responseSender(Descriptor.CommandName, "L");
                    }
                }
                else
                {
                    responseSender(Descriptor.CommandName, "L");
                }
            }
            else // default (arguments.Count == 2)
            {
                Channel writeChannel;
                WeightUnit weightUnit;

                // check whether we got two valid arguments
                if (command.TryGetEnumArgument(0, out writeChannel) && command.TryGetEnumArgument(1, out weightUnit))
                {
                    // validate arguments
                    if (!this.ValidateArguments(writeChannel, weightUnit, isXsrTerminal))
                    {
                        responseSender(Descriptor.CommandName, "L");
                        return;
                    }

                    // guard for permission and measuring unit validity for display and info unit changing
                    if ((writeChannel == Channel.DisplayUnit || writeChannel == Channel.InfoUnit))
                    {
                        // Display and info changes need an activated task whose method has
                        // PredefinedItems false, and a unit allowed by the method's tolerance
                        // profile; failing either answers "I", while the malformed arguments
                        // caught earlier answer "L".
                        if (!this.IsAllowedToSetInfoAndDisplayUnit || !ValidateUnitForToleranceProfile(writeChannel, weightUnit))
                        {
                            responseSender(Descriptor.CommandName, "I");
                            return;
                        }
                    }

                    bool wasSuccessful;
                    // The write runs while holding ServiceLock.Instance so it does not interleave
                    // with other holders of that lock; the response is sent after the lock is
                    // released.
                    using (new LockScope(ServiceLock.Instance))
                    {
                        wasSuccessful = WriteUnit(writeChannel, weightUnit);
                    }

                    responseSender(Descriptor.CommandName, wasSuccessful ? "A" : "I");
                }
                else
                {
                    responseSender(Descriptor.CommandName, "L");
                }
            }
        }

        /// <summary>
        /// Repeats the channel check from the one-argument path and adds the unit check, so an info
        /// channel on an XSR terminal fails here.
        /// </summary>
        private bool ValidateArguments(Channel writeChannel, WeightUnit unit, bool isXsrTerminal)
        {
            // we have two valid channel arguments, check whether the supplied unit is valid in the given channel as well
            // (currently per definition of SICS all loadcell units are valid for all channels)
            return ((writeChannel == Channel.HostUnit)
                    || (writeChannel == Channel.DisplayUnit)
                    || ((writeChannel == Channel.InfoUnit) && !isXsrTerminal))
                   && this.ValidateUnitForChannel(writeChannel, unit);
        }

        private bool ValidateUnitForChannel(Channel writeChannel, WeightUnit unit)
        {
            switch (writeChannel)
            {
                case Channel.HostUnit:
                case Channel.DisplayUnit:
                case Channel.InfoUnit:
                    // All three channels accept the same set, the loadcell's
                    // AvailableDisplayUnits; an undefined channel value falls to the default
                    // branch and is rejected.
                    return _loadcellSettings.AvailableDisplayUnits.Contains(unit);
                default:
                    return false;
            }
        }

        private bool ValidateUnitForToleranceProfile(Channel writeChannel, WeightUnit unit)
        {
            // Host changes are not tied to the method's tolerance profile; Execute calls this
            // method only for display and info.
            if (writeChannel == Channel.HostUnit)
            {
                return true;
            }

            var allowedUnits = CurrentMethod.ToleranceProfile.AllowedUnits;
            return allowedUnits.Contains(unit);
        }

        private bool WriteUnit(Channel writeChannel, WeightUnit unit)
        {
            try
            {
                switch (writeChannel)
                {
                    case Channel.HostUnit:
                        // The loadcell is set before the settings, so if the loadcell rejects the
                        // unit with an exception, the stored communication setting stays
                        // unchanged.
                        _loadcell.HostUnit = unit;
                        SystemSettings.Communication.HostUnit = unit;
                        break;
                    case Channel.DisplayUnit:
                        if (CannotConfigureDisplayUnit)
                        {
                            Logger.Debug("PRIRONOR-SICS M21: Cannot configure display unit.");
                            return false;
                        }

                        // The display unit is changed on the current result item of the active
                        // task, not on the loadcell directly.
                        var currentItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem;
                        currentItem.DisplayUnit = unit;
                        break;
                    case Channel.InfoUnit:
                        if (CannotConfigureInfoUnit)
                        {
                            Logger.Debug("PRIRONOR-SICS M21: Cannot configure info unit.");
                            return false;
                        }

                        var weighingMethodService = _weighingMethodService;
                        // The info unit belongs to the weighing method, so it is written by
                        // editing the current method and saving it through the method service.
                        var weighingMethod = weighingMethodService.StartEdit(CurrentMethod);
                        weighingMethod.InfoUnit = unit;
                        weighingMethodService.SaveChanges(weighingMethod);
                        break;
                    default:
                        // The InvalidOperationException handler below catches this exception, so
                        // an unknown channel ends as false and an "I" answer instead of escaping
                        // Execute.
                        throw new InvalidOperationException("PRIRONOR-SICS M21: Invalid channel");
                }
            }
            catch (LoadcellUnitInvalidException exc)
            {
                Logger.Debug("PRIRONOR-SICS M21: Error while setting " + writeChannel, exc);
                return false;
            }
            catch (ArgumentOutOfRangeException exc)
            {
                Logger.Error("PRIRONOR-SICS M21: Error while setting " + writeChannel, exc);
                return false;
            }
            catch (InvalidOperationException exc)
            {
                Logger.Error("PRIRONOR-SICS M21: Error while setting " + writeChannel, exc);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the unit from the loadcell for every channel, including info, so a read reflects
        /// the loadcell's view rather than the method or the settings.
        /// </summary>
        private string CreateChannelResponse(Channel channel, bool isLastItem)
        {
            WeightUnit unit;
            switch (channel)
            {
                case Channel.HostUnit:
                    unit = _loadcell.HostUnit;
                    break;
                case Channel.DisplayUnit:
                    unit = _loadcell.DisplayUnit;
                    break;
                case Channel.InfoUnit:
                    unit = _loadcell.InfoUnit;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("channel");
            }

            return CreateChannelResponse(channel, unit, isLastItem);
        }

        private static string CreateChannelResponse(Channel channel, WeightUnit unit, bool isLastItem)
        {
            // Produces the marker, channel number and unit number separated by spaces; for
            // example, a last display line with unit number 3 gives "A 1 3".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", isLastItem ? "A" : "B", (int)channel, (int)unit);
        }

        #region DaVinci specific logic for write access

        private bool IsAllowedToSetInfoAndDisplayUnit
        {
            get
            {
                var method = _weighingTaskApplicationFacade;
                // The local is true when the method's PredefinedItems flag is false; write access
                // also requires the facade to be activated.
                var isPredefinedMethod = !method.CurrentTask.Method.PredefinedItems;
                return method.IsActivated && isPredefinedMethod;
            }
        }

        private bool CannotConfigureInfoUnit
        {
            get
            {
                // Any one of these blocks the info write: missing ConfigureMethods permission, a
                // locked or historicized method, or a loadcell not in a successful weighing state.
                return !_permissionService.IsPermitted(Operation.ConfigureMethods)
                       || CurrentMethod.Locked
                       || CurrentMethod.Status == MethodStatus.Historicized
                       || !IsLoadcellWeighing;
            }
        }

        private bool CannotConfigureDisplayUnit
        {
            get
            {
                return !IsLoadcellWeighing || !ResultItemSupportsDisplayUnitChange;
            }
        }

        /// <summary>
        /// The loadcell is resolved from the service locator rather than the injected field because
        /// the property is static, and it reports false if none is registered. It requires both a
        /// successful main result and the Weighing operating state.
        /// </summary>
        private static bool IsLoadcellWeighing
        {
            get
            {
                ILoadcell loadcell;
                return ServiceLocator.Default.TryGetInstance(out loadcell)
                       && (loadcell.MainResultCreationState == ResultCreationState.Success)
                       && (loadcell.OperatingState == OperatingState.Weighing);
            }
        }

        private bool ResultItemSupportsDisplayUnitChange
        {
            get
            {
                // Read on each access, so the check follows the task's current item at the time of
                // the write.
                var currentItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem;
                return currentItem.IsDisplayUnitChangeSupported;
            }
        }

        private IWeighingMethod CurrentMethod
        {
            get
            {
                // Not cached: each access returns the method of the task that is current at that
                // moment.
                return _weighingTaskApplicationFacade.CurrentTask.Method;
            }
        }

        #endregion
    }
}
