using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Base of the XP06xx service adjustment commands. Without an argument the command answers
    /// "A" and the method numbers it offers; with a method number it starts that adjustment
    /// through the service adjustment launcher, answers "B" when it has started and "A" when it
    /// ended successfully. "L" is the answer to a wrong argument, "I" to a command that cannot
    /// be executed now.
    /// </summary>
    public abstract class AdjustmentAction : ICancelableSicsCommandAction
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AdjustmentAction));

        private readonly IServiceAdjustmentLauncher _adjustmentLauncher;
        private readonly object _lock = new object();
        private bool _isExecuting;
        private Action _cancelCompletedCallback;

        protected AdjustmentAction(IServiceAdjustmentLauncher adjustmentLauncher)
        {
            _adjustmentLauncher = ParameterHelper.ThrowIfNull(adjustmentLauncher, "adjustmentLauncher");
            AvailableMethodNumbers = new Collection<int>();
        }

        public abstract SicsCommandDescriptor Descriptor { get; }

        /// <summary>
        /// Gets whether the adjustment may be started in the current operating mode.
        /// </summary>
        public abstract bool IsAdjustmentCurrentlyAvailable { get; }

        /// <summary>
        /// Gets or sets the method numbers this command offers, in ascending order.
        /// </summary>
        protected Collection<int> AvailableMethodNumbers { get; set; }

        /// <summary>
        /// Gets the number of internal weights of the load cell, or null when the load cell
        /// cannot tell (no load cell, or it does not answer).
        /// </summary>
        protected static int? InternalWeightCount
        {
            get
            {
                ILoadcell loadcell;
                if (!ServiceLocator.Default.TryGetInstance(out loadcell) || loadcell == null)
                {
                    return null;
                }

                try
                {
                    return loadcell.InternalWeightCount;
                }
                catch (SpectraException e)
                {
                    Log.Debug("Number of internal weights not available.", e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps a method number of the command to the adjustment method of the load cell;
        /// <see cref="AdjustmentMethod.Undefined"/>
        /// for a number that is not offered.
        /// </summary>
        protected abstract AdjustmentMethod GetAdjustmentMethod(int methodNumber);

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                var answer = new System.Text.StringBuilder("A");
                foreach (var methodNumber in AvailableMethodNumbers)
                {
                    answer.Append(' ').Append(methodNumber.ToString(CultureInfo.InvariantCulture));
                }

                responseSender(Descriptor.CommandName, answer.ToString());
                return;
            }

            int number;
            if (arguments.Count > 1 || !int.TryParse(arguments[0], NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            var method = GetAdjustmentMethod(number);
            if (method == AdjustmentMethod.Undefined)
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            lock (_lock)
            {
                if (_isExecuting || !IsAdjustmentCurrentlyAvailable)
                {
                    responseSender(Descriptor.CommandName, "I");
                    return;
                }

                _isExecuting = true;
                _cancelCompletedCallback = null;
            }

            _adjustmentLauncher.Start(
                method,
                null,
                false,
                started => HandleStarted(responseSender, started),
                result => HandleResult(responseSender, result));
        }

        public void RequestCancel(Action cancelCompletedCallback)
        {
            lock (_lock)
            {
                if (!_isExecuting)
                {
                    cancelCompletedCallback();
                    return;
                }

                _cancelCompletedCallback = cancelCompletedCallback;
            }

            _adjustmentLauncher.Cancel(() => { });
        }

        private void HandleStarted(CommandSender responseSender, bool started)
        {
            if (started)
            {
                responseSender(Descriptor.CommandName, "B");
                return;
            }

            Log.WarnFormat("{0}: adjustment not started.", Descriptor.CommandName);
            Finish(responseSender, "I");
        }

        private void HandleResult(CommandSender responseSender, AdjustmentResult result)
        {
            if (result.State == AdjustmentState.Done)
            {
                Finish(responseSender, "A");
                return;
            }

            Log.WarnFormat("{0}: adjustment ended with {1}.", Descriptor.CommandName, result.State);
            Finish(responseSender, "I");
        }

        private void Finish(CommandSender responseSender, string answer)
        {
            Action cancelCompletedCallback;
            lock (_lock)
            {
                _isExecuting = false;
                cancelCompletedCallback = _cancelCompletedCallback;
                _cancelCompletedCallback = null;
            }

            responseSender(Descriptor.CommandName, answer);
            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }
    }
}
