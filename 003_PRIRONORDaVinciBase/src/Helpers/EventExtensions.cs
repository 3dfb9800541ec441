using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class EventExtensions
    {
        /// <summary>
        /// Passing the event field as an argument snapshots the delegate, so a handler that
        /// unsubscribes concurrently cannot null it between the check and the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public static void Raise<TEventArgs>(this EventHandler<TEventArgs> eventHandler,
                                       object sender, TEventArgs args) where TEventArgs : EventArgs
        {
            if (eventHandler != null)
            {
                eventHandler(sender, args);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public static void Raise(this EventHandler eventHandler, object sender)
        {
            if (eventHandler != null)
            {
                eventHandler(sender, EventArgs.Empty);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public static void Raise(this PropertyChangedEventHandler eventHandler, object sender, 
            PropertyChangedEventArgs args)
        {
            if (eventHandler != null)
            {
                eventHandler(sender, args);
            }
        }

        /// <summary>
        /// A null or empty property name counts as a match for any property.
        /// </summary>
        public static bool IsPropertyNotified(this PropertyChangedEventArgs args, string property)
        {
            // When a viewmodel changes all its properties, a PropertyChanged event is fired for all properties
            // with no specified property name set. In this case these events should also be handled.
                 if (string.IsNullOrEmpty(args.PropertyName))
                {
                    return true;
                }

            // The comparison is ordinal and case-sensitive.
            return property == args.PropertyName;
        }

        /// <summary>
        /// properties must not be null, or Contains throws.
        /// </summary>
        public static bool IsPropertyNotified(this PropertyChangedEventArgs args, params string[] properties)
        {
                // When a viewmodel changes all its properties, a PropertyChanged event is fired for all properties
            // with no specified property name set. In this case these events should also be handled.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                return true;
            }

            return properties.Contains(args.PropertyName);
        }
    }
}
