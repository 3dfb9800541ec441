/*
 * Answers a web-service request for the list of routine tests as one synchronous command. Execute
 * reads the test collection from the application facade under the service lock. It then projects
 * every entry to its name plus a contract test type chosen by GetMappedRoutineTestType, and
 * returns a response whose outcome is always Success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.RoutineTest
{
    internal class GetListOfRoutineTestsCommand : SyncCommand<GetListOfRoutineTestsRequest, GetListOfRoutineTestsResponse>
    {
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;

        public GetListOfRoutineTestsCommand(IRoutineTestApplicationFacade routineTestApplicationFacade)
        {
            _routineTestApplicationFacade = ParameterHelper.ThrowIfNull(
                routineTestApplicationFacade,
                "routineTestApplicationFacade");
        }

        public override GetListOfRoutineTestsResponse Execute(GetListOfRoutineTestsRequest request)
        {
            IEnumerable<BaseRoutineTest> routineTests = null;
            // Only the property read runs inside the lock; the projection below enumerates the
            // collection after the lock is released.
            ServiceLock.Instance.DoSafe(
                () => routineTests = _routineTestApplicationFacade.RoutineTests);

            // ToArray forces every mapping here, so a single unsupported test type throws out of
            // Execute and no partial list is returned.
            var descriptions = routineTests.Select(
                routineTest => new RoutineTestDescription
                               {
                                   Name = routineTest.Name,
                                   RoutineTestType = GetMappedRoutineTestType(routineTest.TestType)
                               }).ToArray();

            GetListOfRoutineTestsResponse response = new GetListOfRoutineTestsResponse();
            response.RoutineTests = descriptions;
            response.Outcome = Outcome.Success;

            return response;
        }

        /// <summary>
        /// Maps the four supported database test types to the contract members of the same names;
        /// any other value falls through the switch to the exception below.
        /// </summary>
        private static RoutineTestType GetMappedRoutineTestType(Database.RoutineTestType routineTestType)
        {
            switch (routineTestType)
            {
                case Database.RoutineTestType.AbsoluteLinearityTest:
                    return RoutineTestType.AbsoluteLinearityTest;
                case Database.RoutineTestType.LoadcellReplacementTest:
                    return RoutineTestType.LoadcellReplacementTest;
                case Database.RoutineTestType.Sensitivity:
                    return RoutineTestType.Sensitivity;
                case Database.RoutineTestType.Repeatability:
                    return RoutineTestType.Repeatability;
            }

            // Invariant culture keeps the message independent of the server locale; the enum value
            // is formatted by its member name, or by its number if it has no named member.
            var errorMessage = string.Format(
                CultureInfo.InvariantCulture,
                "Routine test type {0} is not supported.",
                routineTestType);
            throw new NotSupportedException(errorMessage);
        }
    }
}
