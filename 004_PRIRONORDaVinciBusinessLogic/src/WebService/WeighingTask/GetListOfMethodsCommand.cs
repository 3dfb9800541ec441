/*
 * Answers a web-service request for the list of weighing methods. Execute reads the methods from
 * the weighing method service while holding the shared ServiceLock. It then projects each method
 * into a contract MethodDescription with its name and a translated method type, and returns them
 * with a Success outcome. The request's contents are not read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using MethodType = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.MethodType;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class GetListOfMethodsCommand : SyncCommand<GetListOfMethodsRequest, GetListOfMethodsResponse>
    {
        private readonly IWeighingMethodService _weighingMethodService;

        public GetListOfMethodsCommand(IWeighingMethodService weighingMethodService)
        {
            _weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
        }

        public override GetListOfMethodsResponse Execute(GetListOfMethodsRequest request)
        {
            IEnumerable<IWeighingMethod> weighingMethods = null;
            // DoSafe receives a lambda, so the method list comes out through the captured local,
            // and it is read from the service only while ServiceLock.Instance is held.
            ServiceLock.Instance.DoSafe(() => weighingMethods = _weighingMethodService.Methods);

            // ToArray runs the projection here, so an unsupported method type throws out of
            // Execute at this point; an empty method list gives an empty array.
            var weighingMethodDescriptions = weighingMethods.Select(weighingMethod => new MethodDescription
            {
                Name = weighingMethod.MethodName,
                MethodType = GetMappedMethodType(weighingMethod.MethodType)
            }).ToArray();

            return new GetListOfMethodsResponse
            {
                Methods = weighingMethodDescriptions,
                Outcome = WebServiceContracts.Responses.Outcome.Success
            };
        }

        /// <summary>
        /// Translates the business-logic method type into the contract enum member of the same
        /// name; any other value throws NotSupportedException with the value in its message.
        /// </summary>
        private static MethodType GetMappedMethodType(Methods.Fundamentals.MethodType methodType)
        {
            switch (methodType)
            {
                case Methods.Fundamentals.MethodType.GeneralWeighing: return MethodType.GeneralWeighing;
                case Methods.Fundamentals.MethodType.SimpleFormulation: return MethodType.SimpleFormulation;
                case Methods.Fundamentals.MethodType.PieceCounting: return MethodType.PieceCounting;
                case Methods.Fundamentals.MethodType.IntervalWeighing: return MethodType.IntervalWeighing;
                case Methods.Fundamentals.MethodType.Titration: return MethodType.Titration;
                case Methods.Fundamentals.MethodType.DensityDetermination: return MethodType.DensityDetermination;
                case Methods.Fundamentals.MethodType.AutomatedDosing: return MethodType.AutomatedDosing;
                case Methods.Fundamentals.MethodType.Solution: return MethodType.Solution;
                case Methods.Fundamentals.MethodType.Sqc: return MethodType.Sqc;
                default: 
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, "Method type {0} is not supported.", methodType);
                    throw new NotSupportedException(errorMessage);
            }
        }
    }
}
