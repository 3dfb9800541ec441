using System;
using Stateless;

namespace PRIRONOR.DaVinci.BusinessLogic
{
    /// <summary>
    /// Transition actions of the state machines: OnTransition runs when the state is entered,
    /// OnTransitionFrom when it is entered through the given trigger (with the trigger's argument).
    /// They run in the order configured, together with the OnEntry actions.
    /// </summary>
    public static class StateConfigurationExtensions
    {
        public static StateMachine<TState, TTrigger>.StateConfiguration OnTransition<TState, TTrigger>(
            this StateMachine<TState, TTrigger>.StateConfiguration configuration, Action action)
        {
            return configuration.OnEntry(action);
        }

        public static StateMachine<TState, TTrigger>.StateConfiguration OnTransition<TState, TTrigger>(
            this StateMachine<TState, TTrigger>.StateConfiguration configuration, Action<StateMachine<TState, TTrigger>.Transition> action)
        {
            return configuration.OnEntry(action);
        }

        public static StateMachine<TState, TTrigger>.StateConfiguration OnTransitionFrom<TState, TTrigger>(
            this StateMachine<TState, TTrigger>.StateConfiguration configuration, TTrigger trigger, Action action)
        {
            return configuration.OnEntryFrom(trigger, action);
        }

        public static StateMachine<TState, TTrigger>.StateConfiguration OnTransitionFrom<TState, TTrigger, TArg0>(
            this StateMachine<TState, TTrigger>.StateConfiguration configuration, StateMachine<TState, TTrigger>.TriggerWithParameters<TArg0> trigger, Action<TArg0> action)
        {
            return configuration.OnEntryFrom(trigger, action);
        }
    }
}
