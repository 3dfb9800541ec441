using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Can contain a list of ICancelableSicsCommandAction instances, and wait until all its commands are 
    /// cancelled using the latter interface.
    /// </summary>
    public class CancelableCommandList 
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CancelableCommandList));
        private readonly List<ICancelableSicsCommandAction> _cancelableCommands;
        private readonly SicsCommandDescriptor _ownerCommandDescriptor; 

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelableCommandList"/> class.
        /// </summary>
        /// <param name="ownerCommandDescriptor">The owner command that contains the list.</param>
        /// <param name="cancelableCommands">cancellable commands.</param>
        public CancelableCommandList(SicsCommandDescriptor ownerCommandDescriptor, params ICancelableSicsCommandAction[] cancelableCommands)
        {
            ParameterHelper.ThrowIfNull(ownerCommandDescriptor, "ownerCommandDescriptor");
            _ownerCommandDescriptor = ownerCommandDescriptor;
            _cancelableCommands = new List<ICancelableSicsCommandAction>();
            AddMultiple(cancelableCommands);
        }

        /// <summary>
        /// Adds multiple cancellable commands.
        /// </summary>
        /// <param name="cancelableSicsCommandActions">The actions.</param>
        public void AddMultiple(params ICancelableSicsCommandAction[] cancelableSicsCommandActions)
        {
            ParameterHelper.ThrowIfNull(cancelableSicsCommandActions, "cancelableSicsCommandActions");
            foreach (var action in cancelableSicsCommandActions)
            {
                Add(action);
            }
        }

        /// <summary>
        /// Adds a cancellable command.
        /// </summary>
        /// <param name="cancelableSicsCommandAction">The cancellable command action to add.</param>
        public void Add(ICancelableSicsCommandAction cancelableSicsCommandAction)
        {
            ParameterHelper.ThrowIfNull(cancelableSicsCommandAction, "cancelableSicsCommandAction");

            // Adding the owner would make it wait on its own cancellation.
            if (object.Equals(cancelableSicsCommandAction.Descriptor, _ownerCommandDescriptor))
            {
                throw new ArgumentException("Owner cannot be added.", "cancelableSicsCommandAction");
            }

            _cancelableCommands.Add(cancelableSicsCommandAction);
        }

        /// <summary>
        /// Requests all cancellable commands to cancel. The callback is called once all owned commands have signalled they are done cancelling.
        /// </summary>
        /// <param name="canceledCallback">The callback to be called when all the commands have signalled they are done cancelling.</param>
        public void RequestCancelAndContinueWith(Action canceledCallback)
        {
            ParameterHelper.ThrowIfNull(canceledCallback, "canceledCallback");

            // With an empty list the callback runs at once, so C answers "B" then "A" immediately.
            if (!_cancelableCommands.Any())
            {
                canceledCallback();
                return;
            }

            // This dictionary is not locked; callbacks are assumed not to run concurrently.
            // Duplicate completions from one command are ignored, so the callback fires once, when
            // every distinct command has reported.
            var completedCommands = new Dictionary<ICancelableSicsCommandAction, bool>();
            foreach (var cancelableCommand in _cancelableCommands)
            {
                // The loop variable is copied so each closure refers to its own command.
                var command = cancelableCommand;
                cancelableCommand.RequestCancel(() =>
                                                    {
                                                        Logger.DebugFormat("Command '{0}': CancelRequest() of '{1}' completed.", _ownerCommandDescriptor.CommandName, command.Descriptor.CommandName);

                                                        if (!completedCommands.ContainsKey(command))
                                                        {
                                                            completedCommands.Add(command, true);

                                                            // The count is compared with the list size; if the
                                                            // same instance was added twice, it is counted only
                                                            // once and the callback never fires.
                                                            if (completedCommands.Count == _cancelableCommands.Count)
                                                            {
                                                                Logger.DebugFormat("Command '{0}': {1} CancelRequest()'s completed.", _ownerCommandDescriptor.CommandName, completedCommands.Count);
                                                                canceledCallback();
                                                            }
                                                        }
                                                    });
            }
        }
    }
}
