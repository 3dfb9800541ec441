/*
 * Carries one navigation operation: its type, its ticket and trigger strategy, its queue state and
 * the scope, context or view key it targets. The queue and the frame adapter read the trigger,
 * state and ticket from it, and ToString builds a one-line log description.
 */
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation.Commands;
using System;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This class combines details of the navigation operation and the final 
    /// target scope and/or context to navigation.
    /// </summary>
    /// <typeparam name="TScope">The type of the scope.</typeparam>
    /// <typeparam name="TContext">The type of the context.</typeparam>
    class NavigationRequest<TScope, TContext>
        where TScope : class, IScope
        where TContext : class, IContext
    {
        internal NavigationRequest(NavigationTicket ticket)
        {
            // The trigger is copied from the ticket at construction, so the ticket must not be
            // null. Setting Trigger later does not change the ticket.
            Trigger = ticket.Trigger;
            NavigationTicket = ticket;
        }
      
        public NavigationType NavigationType { get; internal set; }
        public NavigationTicket NavigationTicket { get; internal set; }

        internal TScope ScopeToNavigate { get; set; }
        
        internal TContext ContextToNavigate { get; set; }
        
        internal string KeyOfViewToNavigate { get; set; }

        internal NavigationRequestState State { get; set; }

        internal NavigationTriggerStrategy Trigger { get; set; }
       
        public override string ToString()
        {
            // Type, state and trigger always appear. Scope, context, view and ticket are appended
            // only when present, so an empty request logs just the first three.
            StringBuilder stringBuilder = new StringBuilder(String.Format("NavigationRequest: Type={0}, State={1}, Trigger={2}", NavigationType, State, Trigger));
            
            if (ScopeToNavigate != null) 
                stringBuilder.Append(", Scope=").Append(ScopeToNavigate.Key);
            if (ContextToNavigate != null) 
                stringBuilder.Append(", Context=").Append(ContextToNavigate.Key);
            if (!string.IsNullOrEmpty(KeyOfViewToNavigate)) 
                stringBuilder.Append(", View=").Append(KeyOfViewToNavigate);
            if (NavigationTicket != null)
                stringBuilder.Append(", Ticket={").Append(NavigationTicket).Append("}");
           return stringBuilder.ToString();
        }
    }
}
