namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Collects the parameter of a dosing process.
    /// </summary>
    public class DosingProcessParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DosingProcessParameter"/> class.
        /// </summary>
        public DosingProcessParameter(
            Weight targetWeight, 
            Weight lowerTolerance, 
            Weight upperTolerance, 
            AntistaticConfiguration antistaticConfiguration, 
            bool concludingHome, 
            bool openAutoDoorsWhenFinished, 
            DosingPositionConfiguration dosingPositionConfiguration)
        {
            // The values are stored as given without checks; the tolerances are not checked
            // against the target weight here.
            this.TargetWeight = targetWeight;
            this.LowerTolerance = lowerTolerance;
            this.UpperTolerance = upperTolerance;
            this.AntistaticConfiguration = antistaticConfiguration;
            // When true, the dispenser performs a concluding Home() during the dosing.
            this.ConcludingHome = concludingHome;
            this.OpenAutoDoorsWhenFinished = openAutoDoorsWhenFinished;
            // This configuration decides the position at which the doses are made, and it may
            // differ from the position checked by ValidateDosingPosition.
            this.DosingPositionConfiguration = dosingPositionConfiguration;
        }
        
        /// <summary>
        /// Gets the target weight.
        /// </summary>
        public Weight TargetWeight { get; private set; }

        /// <summary>
        /// Gets the lower tolerance weight.
        /// </summary>
        public Weight LowerTolerance { get; private set; }

        /// <summary>
        /// Gets the upper tolerance weight.
        /// </summary>
        public Weight UpperTolerance { get; private set; }

        /// <summary>
        /// Gets the antistatic configuration that defines if the antistatic function should be in use.
        /// </summary>
        public AntistaticConfiguration AntistaticConfiguration { get; private set; }

        /// <summary>
        /// Gets a value indicating whether concluding Home() is performed by the dispenser during the dosing.
        /// </summary>
        public bool ConcludingHome { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the autodoors should be opened after the dosing.
        /// </summary>
        public bool OpenAutoDoorsWhenFinished { get; private set; }

        /// <summary>
        /// Gets a configuration that defines the position at which doses should be made.
        /// </summary>
        public DosingPositionConfiguration DosingPositionConfiguration { get; private set; }
        
    }
}
