namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// State of an adjustment step where all the substeps are captured in one work item workflow
    /// </summary>
    /// <remarks>The HasNext attribute of the internal adjustment steps is mandatory in the state machine since the 
    /// internal adjustment also needs to work for chained adjustment executions.</remarks>
    public enum InternalAdjustmentStep
    {
        /// <summary>
        /// Initial state of the internal AsFound adjustment when no weight is loaded
        /// </summary>
        AsFoundFirstZero,

        /// <summary>
        /// State of the internal AsFound adjustment when the first weight is loaded
        /// </summary>
        AsFoundFirstLoad,

        /// <summary>
        /// State of the internal AsFound adjustment when the second weight is loaded
        /// </summary>
        AsFoundSecondLoad,

        /// <summary>
        /// State of the internal AsFound adjustment when the third weight is loaded
        /// </summary>
        AsFoundThirdLoad,

        /// <summary>
        /// State of the internal AsFound adjustment when the weighing platform is unloaded again
        /// </summary>
        AsFoundSecondZero,

        /// <summary>
        /// Initial state of the internal AsLeft adjustment when no weight is loaded
        /// </summary>
        AsLeftFirstZero,

        /// <summary>
        /// State of the internal AsLeft adjustment when the adjustment weight is loaded
        /// </summary>
        AsLeftLoad,

        /// <summary>
        /// State of the internal AsLeft adjustment when the weighing platform is unloaded again
        /// </summary>
        AsLeftSecondZero,

        /// <summary>
        /// Initial state of the factory cal with internal weight
        /// </summary>
        FactoryInternalCalFirstZero,

        /// <summary>
        /// State of the factory cal with internal weight when the weight is placed on the weighing device
        /// </summary>
        FactoryInternalCalFirstLoad,

        /// <summary>
        /// Ending state of the internal factory cal with weight
        /// </summary>
        FactoryInternalCalSecondZero,

        /// <summary>
        /// Initial state of the factory cal with external weight
        /// </summary>
        FactoryStandardCalFirstZero,

        /// <summary>
        /// State of the factory cal with external weight when the first weight is placed on the weighing device
        /// </summary>
        FactoryStandardCalFirstLoad,

        /// <summary>
        /// State where the weigher is unloaded after the first phase of the factory cal
        /// </summary>
        FactoryStandardCalSecondZero,

        /// <summary>
        /// State of the factory cal with external weight when the second (bigger) weight is placed on the weighing device
        /// </summary>
        FactoryStandardCalThirdLoad,

        /// <summary>
        /// Ending state of the factory cal after the big weight has been unloaded again
        /// </summary>
        FactoryStandardCalFourthZero,

        /// <summary>
        /// Initial state of the user cal with internal weight
        /// </summary>
        UserInternalCalFirstZero,

        /// <summary>
        /// State of the user cal with internal weight when the weight is placed on the weighing device
        /// </summary>
        UserInternalCalFirstLoad,

        /// <summary>
        /// Ending state of the user cal with internal weight after the weight had been unloaded again
        /// </summary>
        UserInternalCalSecondZero
    }
}
