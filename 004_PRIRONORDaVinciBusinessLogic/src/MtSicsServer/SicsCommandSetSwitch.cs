/*
 * Keeps one CommandSet per value of TEnum and, when OperatingMode changes, has the set for the new
 * mode register itself with the forwarding SICS server, passing it the set of the mode being left.
 * Command actions are added to a set through this class so that any that are disposable or
 * cancelable are also recorded here. Sets can be nested with AddCommandSet2ToCommandSet1, and
 * dependencies between commands of one mode are wired with SetupCommandDependencies once the
 * actions exist. Dispose disposes the recorded actions and freezes the current mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
  public class SicsCommandSetSwitch<TEnum>: IDisposable
  {
    private readonly IForwardingSicsServer _forwardingSicsServer;
    /// <summary>
    /// Filled in the constructor with one empty set for every value EnumHelper returns, so lookups
    /// by an enum value from that list find a set.
    /// </summary>
    private readonly Dictionary<TEnum, CommandSet> _commandSets =  new Dictionary<TEnum, CommandSet>();
    /// <summary>
    /// Collects every added action that is also cancelable, across all modes, in the order they
    /// were added.
    /// </summary>
    private readonly List<ICancelableSicsCommandAction> _cancelableCommands = new List<ICancelableSicsCommandAction>(); 
    private readonly List<IDisposable> _disposables = new List<IDisposable>(); 
    /// <summary>
    /// Starts as default(TEnum); this class calls Register on a set only when the mode changes, so
    /// assigning this starting value does nothing.
    /// </summary>
    private TEnum _operatingMode;
    /// <summary>
    /// Volatile so a mode change on another thread sees the flag once Dispose has set it.
    /// </summary>
    private volatile bool _disposed;

    public SicsCommandSetSwitch(IForwardingSicsServer sicsServer)
    {
      _forwardingSicsServer = sicsServer.ThrowIfNull("sicsServer");

      foreach (var value in EnumHelper.GetValues<TEnum>())
      {
        _commandSets.Add(value, new CommandSet());
      }
    }

    public IList<ICancelableSicsCommandAction> CancelableCommands
    {
      get { return _cancelableCommands; }
    }

    public CommandSet GetCommandSet(TEnum operatingMode)
    {
      return _commandSets[operatingMode];
    }

    /// <summary>
    /// An action that is both disposable and cancelable lands in both lists; the set itself is not
    /// checked to belong to this switch.
    /// </summary>
    public void AddCommandAction(CommandSet commandSet, ISicsCommandAction action)
    {
      (action as IDisposable).WhenNotNull(x => _disposables.Add(x));
      (action as ICancelableSicsCommandAction).WhenNotNull(x => CancelableCommands.Add(x));
      commandSet.AddCommandAction(action);
    }

    public void AddCommandSet2ToCommandSet1(TEnum operatingMode1, TEnum operatingMode2)
    {
      // Adds the second mode's set into the first, so the first mode also offers the second mode's
      // commands; the reverse is not done.
      _commandSets[operatingMode1].Add(_commandSets[operatingMode2]);
    }

    public void SetupCommandDependencies(TEnum operatingMode,
                                         SicsCommandDescriptor command,
                                         params SicsCommandDescriptor[] dependentCommands)
    {
      command.ThrowIfNull("command");

      var commandSet = _commandSets[operatingMode];
      ISicsCommandAction action;

      // A command that is absent from this mode is skipped silently, whereas one that is present
      // but cannot take dependencies throws below.
      if (!commandSet.TryGetCommand(command.CommandName, out action))
      {
        return;
      }

      var dependantAction = action as ISicsCommandActionWithDependencies;

      if (dependantAction == null)
      {
        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                  "Command '{0}' does not implement '{1}'.",
                                                  command.CommandName,
                                                  typeof (ISicsCommandActionWithDependencies).Name),
                                    "command");
      }

      var cancelableActions = new List<ICancelableSicsCommandAction>();
      // Dependent commands are looked up in the same mode's set; any that are absent or not
      // cancelable are left out without error.
      foreach (var dependentCommand in dependentCommands)
      {
        if (commandSet.TryGetCommand(dependentCommand.CommandName, out action))
        {
          var cancelableAction = action as ICancelableSicsCommandAction;
          if (cancelableAction != null)
          {
            cancelableActions.Add(cancelableAction);
          }
        }
      }

      dependantAction.RegisterDependentCommands(cancelableActions.ToArray());
    }

    public TEnum OperatingMode
    {
      get
      {
        return _operatingMode;
      }
      set
      {
        // Assigning the current mode again is a no-op; after Dispose, changes are ignored and the
        // old mode stays.
        if (!_operatingMode.Equals(value))
        {
          if (_disposed)
          {
            return;
          }

          // The mode field is updated only after Register returns, so if Register throws, the
          // previous mode is kept.
          _commandSets[value].Register(_forwardingSicsServer, _commandSets[_operatingMode]);
          _operatingMode = value;
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      if (disposing)
      {
        // Set before disposing the actions so that a concurrent mode change stops registering sets
        // from this point on.
        _disposed = true;

        foreach (var disposable in _disposables)
        {
          disposable.Dispose();
        }
        _disposables.Clear();
      }
    }
  }
}
