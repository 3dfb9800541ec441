namespace PRIRONOR.Spectra.BaseFramework.Threading
{
  using System;

  /// <summary>
  /// Wraps an <see cref="Action" /> to fit it into the <see cref="IActiveObjectTask" />
  /// </summary>
  public class ActiveObjectAction : IActiveObjectTask
  {
    private readonly Action _task;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveObjectAction"/> class.
    /// </summary>
    /// <param name="task">The task to wrap.</param>
    /// <exception cref="ArgumentNullException">Thrown if no task was provided.</exception>
    public ActiveObjectAction(Action task)
    {
      // Null is rejected here so Execute never has to check before invoking the wrapped action.
      _task = ParameterHelper.ThrowIfNull(task, "task");
    }

    /// <summary>
    /// Defines the execution code.
    /// </summary>
    public void Execute()
    {
      // Any exception thrown by the action propagates to the worker that runs it; this wrapper
      // does not catch it.
      _task();
    }

    /// <summary>
    /// Is called when the execution should be interrupted.
    /// </summary>
    public void SignalDone()
    {
      // Do nothing here because nothing the caller needs to know
    }
  }
}
