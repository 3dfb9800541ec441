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
        // values read by 004 BusinessLogic and 007 Gui; NoMinWeigh is, like None and Off, a
        // profile without minimum weighing, and the web service's names are the types whose texts
        // it shows (in this order Mono names StaticMT, StaticThirdParty and Dynamic by their own
        // names, as the audit trail's text keys need)
        Undefined,
        NoMinWeigh = User,
        IsoSilver = 6,
        IsoMercury,
        IsoGold,
        FixedStaticTare = StaticMT,
        FixedStaticExternalUnknownMethod = StaticThirdParty,
        FixedDynamic = Dynamic,
        DynamicUser = User,
        None = User,
        Off = User,
    }
}
