namespace PRIRONOR.DaVinci.Devices.QualityManagement {

    /// <summary>
    /// Represents a minimum weighting type for balance.
    /// </summary>
    public enum MinWeighType {
        /// <summary>
        /// A minimum weight defined by the user. No use within QA applications.
        /// </summary>
        User,

        /// <summary>
        /// A static minimum weight defined according to the manufacturer.
        /// </summary>
        StaticMT,

        /// <summary>
        /// A static minimum weight defined by a 3rd party.
        /// </summary>
        StaticThirdParty,

        /// <summary>
        /// A dynamic minimum weight among all weighings of the result as calculated by the application software.
        /// </summary>
        Dynamic,
        // values read by 004 BusinessLogic
        Undefined,
        NoMinWeigh,
        IsoSilver,
        IsoMercury,
        IsoGold,
        FixedStaticTare,
        FixedStaticExternalUnknownMethod,
        FixedDynamic,
        DynamicUser,
        None = User,
        Off = User,
    }
}
