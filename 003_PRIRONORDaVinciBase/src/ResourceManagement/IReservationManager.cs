/*
 * Keeps registered subjects and hands out Guid reservation ids for them. Ids can be resolved back
 * to their subject or released. Subjects can be unregistered one at a time or by predicate.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IReservationManager<TSubject> 
   {
      /// <summary>
      /// TryReserve is marked Obsolete, so callers get a compiler warning; Reserve delivers the
      /// Guid through its callback instead.
      /// </summary>
      [Obsolete("Use asynchronous Reserve instead")]
      bool TryReserve(TSubject subject, out Guid reservationId);

      void Reserve(TSubject subject,int timeout, AsyncCallback<Guid> callback);

      void Release(Guid reservationId);

      TSubject GetReservationSubject(Guid reservationId);

      void RegisterSubject(TSubject subject);

      IEnumerable<TSubject> GetSubjects(Predicate<TSubject> predicate);

      void UnregisterSubject(TSubject subject);

      void UnregisterSubjects(Predicate<TSubject> predicate);
   }
}
