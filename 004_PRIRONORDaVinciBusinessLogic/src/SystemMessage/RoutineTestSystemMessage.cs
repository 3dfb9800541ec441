using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
  /// <summary>
  /// Represents a notification message for routine tests.
  /// </summary>
  public class RoutineTestSystemMessage : SystemMessage
  {
    #region Constants and fields

    /// <summary>
    /// Lock object to synchronize certain operations.
    /// </summary>
    private static readonly ReentrantLock Lock = ServiceLock.Instance;

    /// <summary>
    /// Indicates whether the notification has already been confirmed by the user but not
    /// understood.
    /// </summary>
    private bool _isReminderConfirmationPending;

    /// <summary>
    /// Routine test this message reports on; replaced by UpdateTest, and Update does nothing while
    /// it is null.
    /// </summary>
    private BaseRoutineTest _test;

    /// <summary>
    /// Rebuilt on every property update from the test's due date and the current time; null until
    /// the first update.
    /// </summary>
    private DueDateHelper _testDueDateHelper;

    /// <summary>
    /// Reminder count last shown. -1 after ResetNotifications, so the next non-due update always
    /// differs from it and raises a new reminder.
    /// </summary>
    private int _countOfPendingNotifications;

    /// <summary>
    /// Set once the test is failed or due, so the immediate interruption happens only once; cleared
    /// again while the test is not due.
    /// </summary>
    private bool _dueNotificationSent;

    private bool _disposed;

    /// <summary>
    /// Indicates if the <see cref="IsInterruptive"/> property is true.
    /// </summary>
    private bool _isInterruptive;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="RoutineTestSystemMessage"/> class with the
    /// specified test.
    /// </summary>
    /// <param name="test">The test.</param>
    public RoutineTestSystemMessage(BaseRoutineTest test)
    {
      _test = ParameterHelper.ThrowIfNull(test, "test");
      // Properties are computed under the shared service lock so the test is read consistently
      // during construction.
      Lock.DoSafe(UpdateProperties);
    }

    #region Properties

    /// <summary>
    /// Determines whether this message is interruptive. The <see cref="SystemMessageService"/>
    /// reacts to this property.
    /// If this is <code>true</code> the <see cref="SystemMessageService"/> will pop to the
    /// <see cref="SystemMessageView"/> and if it is <code>false</code> the
    /// <see cref="SystemMessageService"/> will pop to the
    /// <see cref="SystemMessageNotificationView"/>.
    /// </summary>
    /// <value><code>true</code> if this message is interruptive; otherwise,
    /// <code>false</code>.</value>
    public override bool IsInterruptive
    {
      get { return _isInterruptive; }
    }

    /// <summary>
    /// Gets the value that indicates whether test is failed.
    /// </summary>
    public bool IsFailedTest
    {
      get
      {
        // The lock is reentrant, so these getters can be called from code that already holds it,
        // such as Description and Update.
        return Lock.DoSafe(
          () => Test.LastResult == RoutineTestResult.Failed && Test.LastResult.HasValue);
      }
    }

    /// <summary>
    /// Gets the value that indicates whether failed test is GWP locked test.
    /// </summary>
    public bool IsGwpLockedTest
    {
      get
      {
        return Lock.DoSafe(() => Test.IsGwpLocked);
      }
    }

    /// <summary>
    /// Gets the description.
    /// </summary>
    /// <value>The description.</value>
    public override string Description
    {
      get
      {
        string testName;

        bool isGwpLockedTest, isFailedTest, isTestDue;

        // Test state is read under one lock so the chosen text matches a single snapshot;
        // translation runs outside the lock.
        using (new LockScope(Lock))
        {
          testName = Test.Name;
          isGwpLockedTest = IsGwpLockedTest;
          isFailedTest = IsFailedTest;
          isTestDue = IsTestDue;
        }

        // Failure takes precedence over due and approaching, because a failed test may also be
        // due.
        if (isFailedTest)
        {
          if (!isGwpLockedTest)
          {
            return LocalizationHelper.Translate(
              "{RoutineTestFailedSystemMessageDescription}", testName);
          }

          return LocalizationHelper.Translate(
            "{RoutineTestFailedGwpSystemMessageDescription}", testName);
        }

        if (isTestDue)
        {
          return LocalizationHelper.Translate(
            "{RoutineTestDueSystemMessageDescription}", testName);
        }

        return LocalizationHelper.Translate(
          "{RoutineTestApproachingSystemMessageDescription}",
          testName, TestDueDateDifference, TestDueDateDifferenceUnit);
      }
    }

    /// <summary>
    /// Gets the test.
    /// </summary>
    public BaseRoutineTest Test
    {
      get { return _test; }
    }

    /// <summary>
    /// Gets the test due date difference.
    /// </summary>
    public int TestDueDateDifference
    {
      get
      {
        if (_testDueDateHelper != null)
        {
          return _testDueDateHelper.DueDateDifferenceValue;
        }
        // Zero and minutes are fallbacks used only before the first property update has created
        // the helper.
        return 0;
      }
    }

    /// <summary>
    /// Gets the test due date difference unit translation ID.
    /// </summary>
    public string TestDueDateDifferenceUnit
    {
      get
      {
        if (_testDueDateHelper != null)
        {
          return _testDueDateHelper.DueDateDifferenceUnit;
        }
        return LocalizationHelper.Translate("{GlobalTimeMinutes}");
      }
    }

    /// <summary>
    /// Gets the value that indicates whether the test is due.
    /// </summary>
    public bool IsTestDue
    {
      get
      {
        // A disabled test is never reported as due, even when its due date has passed.
        return
          Lock.DoSafe(() => _test.IsEnabled) &&
          _testDueDateHelper != null &&
          _testDueDateHelper.IsDue;
      }
    }

    /// <summary>
    /// Gets a value indicating whether notification reminder is confirmed but not understood.
    /// </summary>
    public bool IsReminderConfirmationPending
    {
      get
      {
        return _isReminderConfirmationPending;
      }

      set
      {
        if (_isReminderConfirmationPending != value)
        {
          _isReminderConfirmationPending = value;

          OnPropertyChanged("IsReminderConfirmationPending");

          UpdateIsInterruptive();
        }
      }
    }

    #endregion

    /// <summary>
    /// Resets the notifications.
    /// </summary>
    public void ResetNotifications()
    {
      _dueNotificationSent = false;
      // -1 is never a computed reminder count, so the next reminder is always treated as new.
      _countOfPendingNotifications = -1;
    }

    /// <summary>
    /// Updated the message related test with the specified test.
    /// </summary>
    /// <param name="test">The test.</param>
    public void UpdateTest(BaseRoutineTest test)
    {
      // Counters are reset before the test is swapped so the new test starts its reminder cycle
      // from scratch.
      ResetNotifications();

      _test = test;

      Update();
    }

    /// <summary>
    /// Updates the message.
    /// </summary>
    public void Update()
    {
      if (_disposed || _test == null)
      {
        return;
      }

      using (new LockScope(Lock))
      {
        // Changed or deleted tests are skipped, which keeps the last computed state until the test
        // is replaced.
        if (_test.HasChanged)
        {
          return;
        }

        if (_test.IsDeleted)
        {
          return;
        }

        var isFailedTest = IsFailedTest;

        // Without a due date there is nothing to count down to, so only a failed test still needs
        // an update.
        if (!_test.DueDate.HasValue && !isFailedTest)
        {
          return;
        }

        if (!_test.IsPending && !isFailedTest)
        {
          return;
        }

        UpdateProperties();
      }
    }

    #region Methods

    /// <summary>
    /// Updates the test.
    /// </summary>
    private void UpdateProperties()
    {
      // Order matters: severity and reminders read IsTestDue, which depends on the helper built
      // first, and interruptiveness reads the reminder flag set just before.
      UpdateDueDateProperties();

      UpdateSeverity();

      UpdateReminderProperties();

      UpdateIsInterruptive();
    }

    /// <summary>
    /// Updates the test due date properties.
    /// </summary>
    private void UpdateDueDateProperties()
    {
       // A missing due date maps to DateTime.MaxValue, so the test reads as far in the future and
       // never as due.
       _testDueDateHelper = new DueDateHelper(
          _test.DueDate.HasValue ? _test.DueDate.GetValueOrDefault() : DateTime.MaxValue,
          DateTime.Now);

      OnPropertyChanged("TestDueDateDifference");
      OnPropertyChanged("TestDueDateDifferenceUnit");
      OnPropertyChanged("IsTestDue");
    }

    /// <summary>
    /// Updates the notification severity.
    /// </summary>
    private void UpdateSeverity()
    {
      if (IsFailedTest || IsTestDue)
      {
        Severity = SystemMessageSeverity.Warning;
      }
      else
      {
        Severity = SystemMessageSeverity.Information;
      }
    }

    /// <summary>
    /// Updates the reminder properties.
    /// </summary>
    private void UpdateReminderProperties()
    {
      if (IsFailedTest)
      {
        // Show failure message as interruptive message immediately.
        _countOfPendingNotifications = 0;
        IsReminderConfirmationPending = false;

        // Set this to get it interruptive now and for the rest of the session.
        _dueNotificationSent = true;
        return;
      }

      if (IsTestDue)
      {
        // When test is due at the first time then show the notification immediately,
        // i.e. in interruptive way.
        if (!_dueNotificationSent)
        {
          _countOfPendingNotifications = 0;
          IsReminderConfirmationPending = false;

          // Set this to get it interruptive now and for the rest of the session.
          _dueNotificationSent = true;
        }
      }
      else
      {
        // Reset interruption permission until it has been due once.
        _dueNotificationSent = false;

        // Calculate number of counted notifications.
        int numberOfNotifications = 0;

        // Special case: When notification interval is 0 (zero) then the notification time has
        // to be checked to decide whether there shall be a non interruptive notification or not
        // all down the way until test is due.
        if (_test.NotificationInterval == 0 && _test.NotificationTime > 0)
        {
          // With interval 0 the count is 1 whenever a notification time is set, so it changes only
          // once and gives a single reminder until the test is due.
          numberOfNotifications = 1;
        }

        // Example: due in 7.5 h with interval 2 gives Ceiling(7.5) = 8 hours and 8 / 2 = 4
        // reminders. The count drops by one at each interval boundary, and each change shows a new
        // reminder.
        if (_test.NotificationInterval > 0 && _test.DueDate.HasValue)
        {
          // Always add 0.1 second to the current time before calculating the remaining time.
          TimeSpan dueTime = _test.DueDate.Value - DateTime.Now.AddMilliseconds(100);
          // The 100 ms offset moves the result off an exact hour boundary, so a check that runs
          // right on the hour already counts the next lower hour.
          int numberOfHoursUntilDue = (int)Math.Ceiling(dueTime.TotalHours);
          numberOfNotifications = numberOfHoursUntilDue / _test.NotificationInterval;
        }

        // When notification interval has been triggered then the new notification message shall
        // be shown.
        if (numberOfNotifications != _countOfPendingNotifications)
        {
          // Any change in the count, up or down, makes the message interruptive again until the
          // user confirms it.
          IsReminderConfirmationPending = true;
          _countOfPendingNotifications = numberOfNotifications;
        }
      }
    }

    /// <summary>
    /// Updates the that indicates whether the message is interruptive.
    /// </summary>
    private void UpdateIsInterruptive()
    {
      // A failed or due test stays interruptive whatever the confirmation state; an approaching
      // test is interruptive only while a reminder is pending.
      bool newIsInterruptive = IsFailedTest || IsTestDue || IsReminderConfirmationPending;

      if (_isInterruptive != newIsInterruptive)
      {
        _isInterruptive = newIsInterruptive;

        OnPropertyChanged("IsInterruptive");
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      // Only a flag is set here. Later Update calls become no-ops, and base cleanup always runs.
      if (disposing && !_disposed)
      {
        _disposed = true;
      }

      base.Dispose(disposing);
    }

  }
}
