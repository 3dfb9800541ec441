using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
  /// <summary>
  /// This interface provides support for change tracking and database related operations
  /// usually performed by generic database objects.
  /// </summary>
  /// <typeparam name="TEntity">The type of database object.</typeparam>
  public interface IDatabaseObject<TEntity>
    where TEntity : class, new()
  {
    /// <summary>
    /// Gets the entity wrapped by this interface.
    /// </summary>
    TEntity Entity { get; }

    /// <summary>
    /// Executes the given action and delays the firing of the <see cref="IChangeTrackingContext.HasUncommittedChanges"/>
    /// property change notification until the action is ready.
    /// </summary>
    /// <param name="action">The action to execute.</param>
    void DelayPropertyChangedNotificationFor(Action action);

    /// <summary>
    /// Suspends the triggering of property changed events until the <see cref="ResumeChangedNotifications"/> method is invoked.
    /// </summary>
    /// <remarks>
    /// Until ResumeChangedNotifications is invoked, event triggering (e.g. <see cref="INotifyPropertyChanged.PropertyChanged"/>)
    /// is suspended. The event manager continues to evaluate the <see cref="HasChanged"/> in the background.
    /// This allows the user to see if the entity has been concurrently updated.
    /// <see cref="HasChanged"/> returns true in such cases.
    /// </remarks>
    void SuspendChangedNotifications();

    /// <summary>
    /// Resumes the triggering of property changed events immediately after event suspension has been instigated
    /// by the <see cref="SuspendChangedNotifications"/> method.
    /// </summary>
    void ResumeChangedNotifications();

    /// <summary>
    /// Resumes the triggering of property changed events.
    /// </summary>
    void ResumeChangedNotificationsBulked();

    /// <summary>
    /// Gets a value indicating whether the data has changed locally since it was first loaded
    /// or committed to the database.
    /// </summary>
    bool HasChanged { get; }

    /// <summary>
    /// Gets a value indicating whether the entity is new.
    /// </summary>
    bool IsNew { get; }

    /// <summary>
    /// Gets a value indicating whether the entity has been already deleted.
    /// </summary>
    bool IsDeleted { get; }

    /// <summary>
    /// Gets a value indicating whether the entity can be committed.
    /// </summary>
    bool CanCommit { get; }

    /// <summary>
    /// Commits the changes made to the database.
    /// </summary>
    void Commit();

    /// <summary>
    /// Discards all changes made locally and loads the persisted data from the database again.
    /// </summary>
    void Rollback();

    /// <summary>
    /// Indicates if audit trail is enabled.
    /// </summary>
    bool IsAuditTrailEnabled { get; }

    /// <summary>
    /// Writes the audit trail of the entity if it is enabled.
    /// </summary>
    void WriteAuditTrail();
  }
}
