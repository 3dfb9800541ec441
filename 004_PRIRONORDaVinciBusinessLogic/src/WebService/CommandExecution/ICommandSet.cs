using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Maps request types to types.
    /// </summary>
    public interface ICommandSet
    {
        Dictionary<Type, Type> RequestTypes { get; }

        /// <summary>
        /// Adds the specified command types to the command set.
        /// </summary>
        /// <param name="requestTypes">The request types.</param>
        void Add(params Type[] requestTypes);

        /// <summary>
        /// Merges another set into this one.
        /// </summary>
        void Add(ICommandSet commandSet);

        /// <summary>
        /// Checks whether a specific <paramref name="request"/> type is allowed to be executed.
        /// </summary>
        /// <param name="request"> </param>
        bool IsCommandAllowed(Request request);
    }
}
