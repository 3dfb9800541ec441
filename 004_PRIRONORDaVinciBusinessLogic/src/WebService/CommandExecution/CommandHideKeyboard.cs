/*
 * Decides whether the on-screen keyboard should be hidden for a request. It checks the request's
 * runtime type against four request types: setting the active weighing item, starting a routine
 * test, and starting or resuming a task.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
    using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;

    internal class CommandHideKeyboard : ICommandHideKeyboard
    {
        private readonly ICommandSet _hideKeyboardCommandSet;

        /// <summary>
        /// The set is filled once here and not changed afterwards, so lookups need no further
        /// setup.
        /// </summary>
        public CommandHideKeyboard()
        {
            _hideKeyboardCommandSet = new CommandSet();
            SetupHideKeyboardCommandSet();
        }

        private void SetupHideKeyboardCommandSet()
        {
            _hideKeyboardCommandSet.Add(new[]
            {
                typeof(SetActiveWeighingItemRequest),
                typeof(StartRoutineTestAsyncRequest),
                typeof(StartTaskRequest),
                typeof(ResumeTaskRequest)
            });
        }

        /// <summary>
        /// The match is on the exact runtime type, so subclasses of the listed requests do not hide
        /// the keyboard.
        /// </summary>
        public bool IsKeyboardToHide(Request request)
        {
            return _hideKeyboardCommandSet.IsCommandAllowed(request);
        }
    }
}
