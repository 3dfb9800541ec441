/*
 * Holds the density-determination settings of an item template in the numbered columns of its
 * entity, on top of the general weighing result template. The determination type is read once from
 * the owning method, and it decides which group of settings is live. The sinker type uses the
 * sinker volume. The solid type uses the auxiliary liquid kind, name and density. The pycno type
 * uses the pycnometer volume and weight. Getters of the other groups return null, and their
 * setters reject non-null values. Most setters follow the same path: read the old value, return
 * early if it is unchanged, check write access, validate through MethodsValidation, write the
 * entity columns, then report the change through RegisterChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    // NOTE: Do not expose public members in this class. All its members must be defined in accessible interfaces!
    internal class DensityDeterminationItemTemplate : WeighingResultItemTemplate,
                                                      IDensityDeterminationItemTemplate
    {
        #region Fields

        /// <summary>
        /// Cached copy of the method's determination type, set by InitializeInstance in every
        /// constructor. All three Is...Available checks compare against this field, so which
        /// settings are live follows the method given at construction.
        /// </summary>
        private DensityDeterminationType _determinationType;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Used only by Clone. It wraps the entity returned by the original's Entity.Clone() and
        /// binds it to the given method. When newTemplateGroup is false the clone joins the
        /// original's ItemTemplateGroup; otherwise it keeps whatever group the base constructor
        /// gave it.
        /// </summary>
        private DensityDeterminationItemTemplate(DensityDeterminationItemTemplate original, IWeighingMethod method,
                                                 bool newTemplateGroup)
            : base(original.LoadcellSettings, (ItemTemplateEntity) original.Entity.Clone(), method)
        {
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }
            // The type is read from the new method, not from the original, so cloning under a
            // method of another type exposes a different group of settings.
            InitializeInstance();
        }

        /// <summary>
        /// Starts from the base's CreateAndInitializeDefaultEntityForResults entity, so no density
        /// columns are filled yet and every group reads as null, except that the liquid defaults to
        /// distilled water.
        /// </summary>
        public DensityDeterminationItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method)
            : base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
            InitializeInstance();
        }

        /// <summary>
        /// Wraps an existing entity as it is; its stored columns are read back through the getters
        /// below.
        /// </summary>
        public DensityDeterminationItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity, IWeighingMethod method)
            : base(loadcellSettings, entity, method)
        {
            InitializeInstance();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored in Decimal5 and returned with precision 1. Unlike the other settings it is not
        /// tied to a determination type.
        /// </summary>
        public decimal? Temperature
        {
            get
            {
                decimal? temperature = Entity.Decimal5;
                return temperature != null ? NumberHelper.EnsurePrecision(temperature, 1) : null;
            }
            set
            {
                // Decimal equality ignores scale, so 20.0 and 20.00 compare equal. In that case
                // nothing is written or registered; only a notification is raised, and only if the
                // precision differs.
                decimal? oldTemperature = Temperature;
                // If same value --> only check if precision differs
                if (oldTemperature == value)
                {
                    int? oldPrecision = NumberHelper.GetPrecision(oldTemperature);
                    int? newPrecision = NumberHelper.GetPrecision(value);
                    // If precision changes --> trigger change only
                    if ((oldPrecision != newPrecision))
                    {
                        OnPropertyChanged("Temperature", false);
                    }
                    return;
                }
                // If value differs --> set new value

                CheckWriteAccess();

                // A non-empty message from the validator means rejection, and the entity is left
                // untouched.
                string errorMessage = MethodsValidation.ValidateDensityDeterminationTemperature(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }

                Entity.Decimal5 = value;

                // Re-read through the getter so the registered value carries the precision the
                // getter applies, not the raw value passed in.
                decimal? newTemperature = Temperature;
                RegisterChange("Temperature", oldTemperature, newTemperature);
                // Distilled water density is derived from the temperature and never stored. A
                // temperature change therefore changes AuxiliaryLiquidDensity, which only needs a
                // notification.
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    OnPropertyChanged("AuxiliaryLiquidDensity");
                }
            }
        }

        private bool IsSinkerAvailable
        {
            get { return _determinationType == DensityDeterminationType.Sinker; }
        }

        /// <summary>
        /// Value in Decimal1, precision in Int2. Returns null when the type is not sinker or no
        /// volume is stored.
        /// </summary>
        public ValueWithPrecision SinkerVolume
        {
            get
            {
                if (!IsSinkerAvailable)
                {
                    return null;
                }

                decimal? volume = Entity.Decimal1;

                if (volume != null)
                {
                    int? precision = Entity.Int2;
                    ValueWithPrecision result = ValueWithPrecision.Create(volume, precision);
                    return result;
                }

                return null;
            }
            set
            {
                ValueWithPrecision oldSinkerVolume = SinkerVolume;
                if (oldSinkerVolume == value)
                {
                    return;
                }

                // Clearing to null is allowed when the sinker is unavailable. In that case the old
                // value is already null, so the equality check above has returned first.
                if (!IsSinkerAvailable && (value != null))
                {
                    throw new InvalidOperationException("Sinker is not available for determination type " +
                                                        _determinationType);
                }

                CheckWriteAccess();

                string errorMessage = MethodsValidation.ValidateDensityDeterminationSinkerVolume(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }

                // Value and precision are written or cleared together, so a precision never
                // remains without its value.
                if (value != null)
                {
                    Entity.Decimal1 = value.Value;
                    Entity.Int2 = value.Precision;
                }
                else
                {
                    Entity.Decimal1 = null;
                    Entity.Int2 = null;
                }

                RegisterChange("SinkerVolume", oldSinkerVolume, value);
            }
        }

        /// <summary>
        /// Stored as the enum's integer in Int1. Returns null only when the type is not solid.
        /// </summary>
        public DensityDetermination.AuxiliaryLiquid? AuxiliaryLiquid
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                DensityDetermination.AuxiliaryLiquid? result = Entity.Int1.HasValue ? (DensityDetermination.AuxiliaryLiquid)Entity.Int1.Value : (DensityDetermination.AuxiliaryLiquid?)null;

                if (result != null)
                {
                    return result;
                }

                // We don't have to persist the fact that destilled water was selected, because this would
                // also be the default in case there is no value in the database. So this reduces
                // database "clutter".
                return PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater;
            }
            set
            {
                DensityDetermination.AuxiliaryLiquid? oldAuxiliaryLiquid = AuxiliaryLiquid;
                // The getter already maps an empty Int1 to distilled water. Assigning distilled
                // water to an unset template therefore returns here and writes nothing.
                if (AuxiliaryLiquid == value)
                {
                    return;
                }

                // When the liquid is available, assigning null clears Int1, and the getter then
                // reads distilled water. A null assignment on a custom liquid thus switches to
                // distilled water.
                if (!IsAuxiliaryLiquidAvailable && value.HasValue)
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " +
                                                        _determinationType);
                }

                CheckWriteAccess();

                Entity.Int1 = value != null ? (int)value : (int?)null;

                // Any change of liquid wipes the stored custom name and density, so a custom
                // liquid's values do not survive switching away and back. This runs after Int1 is
                // written, so the name and density read there already follow the new liquid.
                ResetCustomAuxiliaryLiquidProperties();

                DensityDetermination.AuxiliaryLiquid? newAuxiliaryLiquid = AuxiliaryLiquid;
                RegisterChange("AuxiliaryLiquid", oldAuxiliaryLiquid, newAuxiliaryLiquid);
            }
        }

        private bool IsAuxiliaryLiquidAvailable
        {
            get { return _determinationType == DensityDeterminationType.Solid; }
        }
        
        /// <summary>
        /// Returns null only when the type is not solid. The distilled water name is translated on
        /// each read, and a custom name comes from String1.
        /// </summary>
        public string AuxiliaryLiquidName
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    // We don't have to persist the name of destilled water,
                    // because that is a fixed value for all languages.
                    string result = MethodsValueTranslator.Translate(AuxiliaryLiquid.Value);
                    return result;
                }

                // Either this value is in the database or it is not existing.
                // If it is missing --> return empty string.
                // We can't return null, because WCF does not support transmission of null.
                string value = Entity.String1;
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {
                string oldName = AuxiliaryLiquidName;
                if (oldName == value)
                {
                    return;
                }

                // The availability check runs before the distilled-water check. With distilled
                // water selected, any different value is rejected, including an empty one.
                if (!IsAuxiliaryLiquidAvailable && !string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " +
                                                        _determinationType);
                }
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    throw new InvalidOperationException("Name of distilled water can't be changed");
                }

                CheckWriteAccess();

                // The validator receives the raw value, which may be null or empty.
                string errorMessage = MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidName(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }

                Entity.String1 = value;

                // A null written to String1 reads back as string.Empty, and that is what gets
                // registered.
                string newName = AuxiliaryLiquidName;
                RegisterChange("AuxiliaryLiquidName", oldName, newName);
            }
        }

        /// <summary>
        /// Returns null when the type is not solid. For distilled water it also returns null until
        /// a temperature is set; the density is then looked up from Temperature. A custom density
        /// comes from Decimal2 with precision 5.
        /// </summary>
        public decimal? AuxiliaryLiquidDensity
        {
            get
            {
                if (!IsAuxiliaryLiquidAvailable)
                {
                    return null;
                }

                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    // Destilled water --> take value depending on temperature
                    if (Temperature == null)
                    {
                        return null;
                    }
                    decimal density = DestilledWaterDensity.GetForTemperature(Temperature.Value);
                    return density;
                }

                // Custom auxiliary liquid --> take value from database
                decimal? densityValue = Entity.Decimal2;
                return densityValue != null ? NumberHelper.EnsurePrecision(densityValue, 5) : null;
            }
            set
            {
                // Same scale-insensitive comparison as Temperature. With distilled water selected,
                // assigning the currently computed density returns here without reaching the
                // distilled-water rejection below.
                decimal? oldDensity = AuxiliaryLiquidDensity;
                // If same value --> check only if precision differs
                if (oldDensity == value)
                {
                    int? oldPrecision = NumberHelper.GetPrecision(oldDensity);
                    int? newPrecision = NumberHelper.GetPrecision(value);
                    // If precision changed --> Trigger change only
                    if ((oldPrecision != newPrecision))
                    {
                        OnPropertyChanged("AuxiliaryLiquidDensity", false);
                    }
                    return;
                }
                // Value of density is different --> set new value

                if (!IsAuxiliaryLiquidAvailable && value.HasValue)
                {
                    throw new InvalidOperationException("Auxiliary liquid is not available for determination type " +
                                                        _determinationType);
                }
                // The distilled water density is derived from the temperature, so storing one in
                // Decimal2 is refused.
                if (AuxiliaryLiquid == PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.AuxiliaryLiquid.DistilledWater)
                {
                    throw new InvalidOperationException("Density of destilled water can't be changed");
                }

                CheckWriteAccess();

                string errorMessage = MethodsValidation.ValidateDensityDeterminationAuxiliaryLiquidDensity(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }

                // The raw value is stored; the precision of 5 is applied only when reading.
                Entity.Decimal2 = value;

                decimal? newDensity = AuxiliaryLiquidDensity;
                RegisterChange("AuxiliaryLiquidDensity", oldDensity, newDensity);
            }
        }

        private bool IsPycnometerAvailable
        {
            get { return _determinationType == DensityDeterminationType.Pycno; }
        }

        /// <summary>
        /// Value in Decimal3, precision in Int3. Returns null when the type is not pycno or no
        /// volume is stored.
        /// </summary>
        public ValueWithPrecision PycnometerVolume
        {
            get
            {
                if (!IsPycnometerAvailable)
                {
                    return null;
                }

                decimal? volume = Entity.Decimal3;

                if (volume != null)
                {
                    int? precision = Entity.Int3;
                    ValueWithPrecision result = ValueWithPrecision.Create(volume, precision);
                    return result;
                }

                return null;
            }
            set
            {
                ValueWithPrecision oldPycnometerVolume = PycnometerVolume;
                if (oldPycnometerVolume == value)
                {
                    return;
                }

                if (!IsPycnometerAvailable && (value != null))
                {
                    throw new InvalidOperationException("Pycnometer is not available for determination type " +
                                                        _determinationType);
                }

                CheckWriteAccess();

                string errorMessage = MethodsValidation.ValidateDensityDeterminationPycnometerVolume(value);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ArgumentOutOfRangeException("value", errorMessage);
                }

                // Value and precision are written or cleared together, as for the sinker volume.
                if (value != null)
                {
                    Entity.Decimal3 = value.Value;
                    Entity.Int3 = value.Precision;
                }
                else
                {
                    Entity.Decimal3 = null;
                    Entity.Int3 = null;
                }

                RegisterChange("PycnometerVolume", oldPycnometerVolume, value);
            }
        }

        /// <summary>
        /// Value in Decimal4, precision in Int4, unit in Int5. The unit conversion is checked, so
        /// an Int5 outside 0 to 65535 throws OverflowException on read.
        /// </summary>
        public Weight PycnometerWeight
        {
            get
            {
                if (!IsPycnometerAvailable)
                {
                    return null;
                }

                decimal? weight = Entity.Decimal4;

                if (weight != null)
                {
                    int? precision = Entity.Int4;
                    WeightUnit? unit = Entity.Int5 != null ? (WeightUnit)checked((ushort)Entity.Int5.Value) : (WeightUnit?)null;

                    Weight result = Weight.Create(weight, precision, unit);
                    return result;
                }

                return null;
            }
            set
            {
                Weight oldPycnometerWeight = PycnometerWeight;
                if (oldPycnometerWeight == value)
                {
                    return;
                }

                if (!IsPycnometerAvailable && (value != null))
                {
                    throw new InvalidOperationException("Pycnometer is not available for determination type " +
                                                        _determinationType);
                }

                CheckWriteAccess();

                if (value != null)
                {
                    // It is assumed, that the password was provided correctly, until this point,
                    // and that the active user is allowed to change this setting only depending
                    // on the AvailableDisplayUnits of the method.
                    IEnumerable<WeightUnit> availableUnits = this.Method.AvailableDisplayUnits;
                    // The unit must be one of the method's AvailableDisplayUnits. This check runs
                    // before the validator, and its exception carries no message.
                    if (!availableUnits.Contains(value.Unit))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    string errorMessage = MethodsValidation.ValidateDensityDeterminationPycnometerWeight(value);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }
                    // All three columns are written together, and null clears all three. This
                    // keeps the value, precision and unit consistent for the getter.
                    Entity.Decimal4 = value.Value;
                    Entity.Int4 = value.Precision;
                    Entity.Int5 = (int)value.Unit;
                }
                else
                {
                    Entity.Decimal4 = null;
                    Entity.Int4 = null;
                    Entity.Int5 = null;
                }

                RegisterChange("PycnometerWeight", oldPycnometerWeight, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is a direct cast, so a method that is not an IDensityDeterminationMethod makes
        /// every constructor throw InvalidCastException. It must run in each constructor, because
        /// until it does, _determinationType holds the enum default and the availability checks
        /// compare against that.
        /// </summary>
        private void InitializeInstance()
        {
            // ReSharper disable SuspiciousTypeConversion.Global

            IDensityDeterminationMethod densityDeterminationMethod = (IDensityDeterminationMethod)Method;

            // ReSharper restore SuspiciousTypeConversion.Global

            _determinationType = densityDeterminationMethod.DeterminationType;
        }

        /// <summary>
        /// Clears the custom name (String1) and density (Decimal2), registering a change for each.
        /// For distilled water the getters return derived values, so only the stored columns are
        /// affected.
        /// </summary>
        private void ResetCustomAuxiliaryLiquidProperties()
        {
            string oldName = AuxiliaryLiquidName;
            Entity.String1 = null;
            string newName = AuxiliaryLiquidName;
            RegisterChange("AuxiliaryLiquidName", oldName, newName);

            decimal? oldDensity = AuxiliaryLiquidDensity;
            Entity.Decimal2 = null;
            decimal? newDensity = AuxiliaryLiquidDensity;
            RegisterChange("AuxiliaryLiquidDensity", oldDensity, newDensity);
        }

        #endregion

        #region implementation of IInternalWeighingItemTemplate

        /// <summary>
        /// Builds the clone through the private constructor, which re-reads the determination type
        /// from the target method.
        /// </summary>
        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            // We can't use the Entity.Clone() method, because we want the clone to be a Model object...
            DensityDeterminationItemTemplate clone = new DensityDeterminationItemTemplate(this, method, newTemplateGroup);
            return clone;
        }

        #endregion
        
        #region implementation of IWeighingItemTemplate

        /// <summary>
        /// Returns true only when the base check passes and, if a pycnometer weight is set, its
        /// unit is among the active units. For example, with active units of grams only, a weight
        /// in another unit makes the result false. The base check still runs in that case, because
        /// it is evaluated first.
        /// </summary>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // Make a copy of the collection, so that enumeration is done only once (assuming that the collection is not lazy).
            IList<WeightUnit> activeUnitsList = activeUnits as IList<WeightUnit> ?? activeUnits.ToList();

            bool baseResult = base.ValidateActiveUnits(activeUnitsList);
            bool unitsResult = true;
            if (PycnometerWeight != null)
            {
                unitsResult = activeUnitsList.Contains(PycnometerWeight.Unit);
            }

            if (!unitsResult)
            {
                return false;
            }
            return baseResult;
        }

        /// <summary>
        /// Runs the base update first, then converts the pycnometer weight if its unit is no longer
        /// active.
        /// </summary>
        public override void UpdateInvalidUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // Make a copy of the collection, so that enumeration is done only once (assuming that the collection is not lazy).
            IList<WeightUnit> activeUnitsList = activeUnits as IList<WeightUnit> ?? activeUnits.ToList();

            // Update inherited units
            base.UpdateInvalidUnits(activeUnitsList);

            // Min takes the lowest enum value. On an empty list it throws
            // InvalidOperationException before the weight is even looked at, so a non-empty list
            // is required.
            WeightUnit smallestUnit = activeUnitsList.Min();
            // Update specific units
            if (PycnometerWeight != null && !activeUnitsList.Contains(PycnometerWeight.Unit))
            {
                // The assignment goes through the setter. The converted weight therefore passes
                // the write-access check, the AvailableDisplayUnits check and validation, and it
                // is registered as a change.
                PycnometerWeight = PRIRONOR.DaVinci.BusinessLogic.Weighing.WeightExtensions.ConvertTo(PycnometerWeight, smallestUnit);
            }
        }

        #endregion
    }
}
