/*
 * Holds a set of request types, each stored as both key and value, and answers whether a request's
 * exact runtime type is in it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;

    using PRIRONOR.Spectra.BaseFramework;

    internal class CommandSet : ICommandSet
    {
        private readonly Dictionary<Type, Type> _requestTypes = new Dictionary<Type, Type>();
        
        public Dictionary<Type, Type> RequestTypes
        {
            get
            {
                return _requestTypes;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a type already present, so a duplicate fails
        /// the call; types added before it stay in the set.
        /// </summary>
        public void Add(params Type[] requestTypes)
        {
            foreach (var requestType in requestTypes)
            {
                RequestTypes.Add(requestType, requestType);
            }
        }

        /// <summary>
        /// Except drops pairs already present here, and because key equals value, the remaining
        /// pairs add no duplicate keys.
        /// </summary>
        public void Add(ICommandSet commandSet)
        {
            commandSet.ThrowIfNull("commandSet");

            commandSet.RequestTypes
                .Except(RequestTypes)
                .DoForEach(keyValuePair => RequestTypes.Add(keyValuePair.Key, keyValuePair.Value));
        }

        /// <summary>
        /// Base or interface types in the set do not match their subclasses. A null request throws
        /// on GetType.
        /// </summary>
        public bool IsCommandAllowed(Request request)
        {
            return RequestTypes.ContainsKey(request.GetType());
        }
    }
}
