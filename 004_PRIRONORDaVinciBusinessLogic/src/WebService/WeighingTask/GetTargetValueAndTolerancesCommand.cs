/*
 * Answers a web-service request for the target weight and tolerances of the weighing task's
 * current item, under the shared service lock. Execute first checks that the current item is a
 * weighing result item that allows both a target weight and target tolerances. If it isn't,
 * Execute returns an error outcome. Otherwise it builds each of the three weights through
 * CreateWeight, which formats the value and converts the unit for the contract.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
    using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;

    /// <summary>
    /// Provides a command that when executed retrieves the target value and tolerances from the current weighing task item
    /// associated with the provided weighing task application facade, and populates the <seealso cref="GetTargetValueAndTolerancesResponse" />
    /// that is later returned as response.
    /// </summary>
    internal class GetTargetValueAndTolerancesCommand : SyncCommand<GetTargetValueAndTolerancesRequest, GetTargetValueAndTolerancesResponse>
    {
        #region Fields

        /// <summary>
        /// Supplies the current task, its current item and its method. Every Execute call reads
        /// them from here.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTargetValueAndTolerancesCommand"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public GetTargetValueAndTolerancesCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            // Stored as given; Execute dereferences it on every call, so it has to be set.
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }

        #endregion

        #region Implemented Interfaces

        #region SyncCommand<GetTargetValueAndTolerancesRequest,GetTargetValueAndTolerancesResponse>

        ///<summary>
        /// Performs the execution of the command.
        ///</summary>
        public override GetTargetValueAndTolerancesResponse Execute(GetTargetValueAndTolerancesRequest request)
        {
            // Holds the shared service lock while the task and item are read, so they come from
            // one consistent state. The using block releases it on both the error return and the
            // success return.
            using (new PRIRONOR.DaVinci.Base.Threading.LockScope(PRIRONOR.DaVinci.Base.Threading.ServiceLock.Instance))
            {
                // The null check on CurrentTask comes first because && short-circuits. Any item
                // that doesn't implement IWeighingResultItem, including a null item, gives null
                // here.
                var weighingResultItem =
                    _weighingTaskApplicationFacade.CurrentTask != null
                    && _weighingTaskApplicationFacade.CurrentTask.CurrentItem is IWeighingResultItem
                        ? (IWeighingResultItem)_weighingTaskApplicationFacade.CurrentTask.CurrentItem
                        : null;

                // A result item that allows only one of target weight and tolerances still gets
                // the error. Both flags must be true.
                if (weighingResultItem == null || !weighingResultItem.CanTargetWeightBeSet
                    || !weighingResultItem.CanTargetTolerancesBeSet)
                {
                    // An error response carries no weights, only the outcome and a localized
                    // message.
                    return new GetTargetValueAndTolerancesResponse
                    {
                        Outcome = WebServiceContracts.Responses.Outcome.Error,
                        ErrorMessage = WebServiceValidationResources.MethodTypeDoesNotSupportTargetWeightAndTolerance
                    };
                }

                // The method's current custom unit name is read once and shared by all three
                // weights. CreateWeight only puts it in the output for weights whose unit is
                // Custom.
                var customUnitDefintionName = _weighingTaskApplicationFacade.CurrentTask.Method.CurrentCustomUnitDefinition.Name;

                // A missing weight is still sent as a weight. For example, a null LowerTolerance
                // becomes CreateWeight(null, Gram, name), which gives a null value formatted by
                // WeightHelper, the contract form of Gram, and no custom unit name.
                return new GetTargetValueAndTolerancesResponse
                {
                    Outcome = WebServiceContracts.Responses.Outcome.Success,
                    TargetWeight = CreateWeight(weighingResultItem.TargetWeight == null ? default(decimal?) : weighingResultItem.TargetWeight.Value, weighingResultItem.TargetWeight == null ? WeightUnit.Gram : weighingResultItem.TargetWeight.Unit, customUnitDefintionName),
                    LowerTolerance = CreateWeight(weighingResultItem.LowerTolerance == null ? default(decimal?) : weighingResultItem.LowerTolerance.Value, weighingResultItem.LowerTolerance == null ? WeightUnit.Gram : weighingResultItem.LowerTolerance.Unit, customUnitDefintionName),
                    UpperTolerance = CreateWeight(weighingResultItem.UpperTolerance == null ? default(decimal?) : weighingResultItem.UpperTolerance.Value, weighingResultItem.UpperTolerance == null ? WeightUnit.Gram : weighingResultItem.UpperTolerance.Unit, customUnitDefintionName)
                };
            }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Maps one domain weight to the contract type. The custom unit name is kept only when the
        /// unit is WeightUnit.Custom and is null for any other unit.
        /// </summary>
        private static MeasuredWeight CreateWeight(decimal? unitValue, WeightUnit unit, string customUnitDefintionName)
        {
            // WeightHelper turns the value into its formatted representation, and UnitConverter
            // maps the domain unit to the contract unit.
            return new MeasuredWeight
            {
                Value = WeightHelper.GetFormattedWeight(unitValue),
                Unit = UnitConverter.ToWebServiceContract(unit),
                CustomUnitName = unit == WeightUnit.Custom ? customUnitDefintionName : null
            };
        }

        #endregion
    }
}
