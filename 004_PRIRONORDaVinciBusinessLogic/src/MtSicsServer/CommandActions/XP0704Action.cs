/*
 * Implements the XP0704 SICS command. With no argument it reports the alibi memory version, and
 * with the single argument "1" it formats the alibi memory through a small state machine.
 * Formatting asks the application to block DLC communication and waits for the
 * DlcCommunicationBlocked state event. It then starts the format with a callback, leaves the
 * blocked state, and sends the final reply only when the Service state arrives. State, result and
 * reply sender are guarded by one lock and reset together by SetIdle, which also detaches the
 * state-change handler.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
   using System;
   using AlibiMemory;
   using log4net;
   using Spectra.MtSics.Core;
   using Spectra.MtSics.Server;

   public class XP0704Action : ISicsCommandAction, IDisposable
   {
      private static readonly ILog Log = LogManager.GetLogger(typeof(XP0704Action));
      private readonly Application.IDaVinciApplication _daVinciApplication;
      private readonly IAlibiMemoryService _alibiMemoryService;
      private readonly object _lock = new object();

      public XP0704Action(IAlibiMemoryService alibiMemoryService, Application.IDaVinciApplication daVinciApplication)
      {
         _alibiMemoryService = alibiMemoryService;
         _daVinciApplication = daVinciApplication;
         // Starts in Idle with no stored sender. The unsubscribe inside SetIdle does nothing here
         // because the handler is not yet attached.
         SetIdle();
      }

      private static readonly SicsCommandDescriptor XP0704Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0704");

      public void Execute(SicsCommand command, CommandSender responseSender)
      {
         var commandArguments = command.ParseArgumentList();
         // No arguments means a version query: "B" is sent first, then "A" followed by the quoted
         // version.
         if (commandArguments.Count == 0)
         {
            responseSender(XP0704Descriptor.CommandName, "B");
            var alibiMemoryVersion = _alibiMemoryService.GetAlibiMemoryVersion();
            // A null version is sent as an empty quoted argument rather than omitted.
            var commandParameterString = new SicsCommandBuilder().AddArgument("A").AddQuotedArgument(alibiMemoryVersion.Version ?? string.Empty).BuildArguments();
            responseSender(XP0704Descriptor.CommandName, commandParameterString);
         }
         else if (commandArguments.Count == 1 && commandArguments[0].Equals("1"))
         {
            ExecuteFormatAlibiMemory(responseSender);
         }
         else
         {
            // Any other argument list, such as "2" or "1 1", is answered with "L".
            responseSender(XP0704Descriptor.CommandName, "L");
         }
      }

      private enum XP0704State
      {
         Idle,
         BlockingDlcCommunicationRequested,
         FormattingAlibiMemory,
         FormattingAlibiMemoryDone
      }

      /// <summary>
      /// Moves Idle, then BlockingDlcCommunicationRequested, then FormattingAlibiMemory, then
      /// FormattingAlibiMemoryDone, then back to Idle through SetIdle.
      /// </summary>
      private XP0704State _state;
      /// <summary>
      /// Sender of the format request in progress, so that event handlers and the callback can
      /// reply to it later.
      /// </summary>
      private CommandSender _responseSender;
      private Devices.AlibiMemory.Generated.AlibiError _result;

      private void ExecuteFormatAlibiMemory(CommandSender responseSender)
      {
         lock (_lock)
         {
            // The check and the state change share one lock, so a second concurrent format request
            // is refused with "I" instead of starting another sequence.
            if (_state != XP0704State.Idle)
            {
               Log.Error("Another request is ongoing.");
               responseSender(XP0704Descriptor.CommandName, "I");

               return;
            }
            _responseSender = responseSender;
            _state = XP0704State.BlockingDlcCommunicationRequested;
            // The handler is attached only for the duration of one request and is detached again
            // by SetIdle.
            _daVinciApplication.OperationStateChanged += DaVinciApplicationOnOperationStateChanged;
         }
         try
         {
            // Called outside the lock, so state events raised while entering blocking mode can
            // take the lock in the handler.
            _daVinciApplication.EnterBlockingDlcCommunication();
            responseSender(XP0704Descriptor.CommandName, "B");
         }
         catch (Spectra.BaseFramework.Exceptions.SpectraOperationFailedException ex)
         {
            // Only this exception type is handled and resets the state to Idle; other exception
            // types propagate to the caller.
            Log.Error("Failed to enter blocking DLC communication.", ex);
            responseSender(XP0704Descriptor.CommandName, "I");
            lock (_lock)
            {
               SetIdle();
            }
         }
      }

      private void DaVinciApplicationOnOperationStateChanged(object sender, Application.OperationStateChangedEventArgs e)
      {
         lock (_lock)
         {
            switch (e.CurrentState)
            {
               case Application.OperationState.BridgeError:
                  // A bridge error aborts any request in progress with "I" and returns the state
                  // to Idle.
                  if (_state != XP0704State.Idle)
                  {
                     _responseSender(XP0704Descriptor.CommandName, "I");
                     SetIdle();
                  }
                  _responseSender = null;
                  break;
               case Application.OperationState.DlcCommunicationBlocked:
                  // Formatting starts only if this instance requested the blocked state, so the
                  // same event in other phases is ignored.
                  if (_state == XP0704State.BlockingDlcCommunicationRequested)
                  {
                     _state = XP0704State.FormattingAlibiMemory;
                     _alibiMemoryService.FormatAlibiMemory(AlibiMemoryFormattedCallback);
                  }
                  break;
               case Application.OperationState.Service:
                  // The reply waits until the application is back in Service, after
                  // LeaveDlcCommunicationBlocked has been requested by the callback.
                  if (_state == XP0704State.FormattingAlibiMemoryDone)
                  {
                     FinishFormattingCall();
                  }
                  break;
            }
         }
      }

      private void FinishFormattingCall()
      {
         lock (_lock)
         {
            // Monitor locks are reentrant, so taking the lock again here while the handler already
            // holds it does not block.
            if (_result == Devices.AlibiMemory.Generated.AlibiError.None)
            {
               _responseSender(XP0704Descriptor.CommandName, "A");
            }
            else
            {
               Log.Warn("Error occured " + _result);
               // Maps the alibi error to a reply code. For example, MediaFull gives error 3 and is
               // sent as "E 3", while Timeout gives "E 2".
               var error = 0;
               switch (_result)
               {
                  case Devices.AlibiMemory.Generated.AlibiError.ReadWriteError:
                  case Devices.AlibiMemory.Generated.AlibiError.NotEnterBlockingCommunication:
                  case Devices.AlibiMemory.Generated.AlibiError.ServiceUnavailable:
                  case Devices.AlibiMemory.Generated.AlibiError.Timeout:
                     error = 2;
                     break;
                  case Devices.AlibiMemory.Generated.AlibiError.MediaFull:
                     error = 3;
                     break;
                  case Devices.AlibiMemory.Generated.AlibiError.InternalDeviceError:
                  case Devices.AlibiMemory.Generated.AlibiError.InternalTrapError:
                     error = 1;
                     break;
                  case Devices.AlibiMemory.Generated.AlibiError.None:
                  case Devices.AlibiMemory.Generated.AlibiError.InvalidRequest:
                     error = 0;
                     break;
                  default:
                     Log.Error("Unknown error received " + _result);
                     throw new ArgumentOutOfRangeException("Unknown error received " + _result);
               }
               _responseSender(XP0704Descriptor.CommandName, "E " + error);
            }
            SetIdle();
         }
      }

      private void AlibiMemoryFormattedCallback(Devices.AlibiMemory.Generated.AlibiError result)
      {
         lock (_lock)
         {
            // A callback that arrives after a bridge error has reset the state to Idle is ignored.
            if (_state == XP0704State.FormattingAlibiMemory)
            {
               _state = XP0704State.FormattingAlibiMemoryDone;
               _result = result;
               // The stored result is reported only after the application returns to the Service
               // state.
               _daVinciApplication.LeaveDlcCommunicationBlocked();
            }
         }
      }

      private void SetIdle()
      {
         _state = XP0704State.Idle;
         _result = Devices.AlibiMemory.Generated.AlibiError.None;
         _responseSender = null;
         // Removing the handler while no request is running keeps unrelated state changes from
         // affecting this action.
         _daVinciApplication.OperationStateChanged -= DaVinciApplicationOnOperationStateChanged;
      }

      public SicsCommandDescriptor Descriptor => XP0704Descriptor;

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Detaches the handler in case the action is disposed while a request is still
            // running.
            _daVinciApplication.OperationStateChanged -= DaVinciApplicationOnOperationStateChanged;
         }
      }
   }
}
