/*
 * Pairs two events with two Raise methods that take the same Key plus either a KeyEvent or a
 * CommandExecutionEvent. The suppressions allow raising through methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IKeyEventHandlerService
    {
        event EventHandler<KeyEventArgs> KeyEvent;

        event EventHandler<CommandExecutionEventArgs> ZeroTareCommandExecutionEvent;

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        void RaiseKeyEvent(Key key, KeyEvent keyEvent);

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        void RaiseZeroTareCommandExecutionEvent(Key key, CommandExecutionEvent executionEvent);
    }
}
