/*
 * Builds a registry of unit categories and their unit definitions once, in the static constructor.
 * It then answers two lookups: from an abbreviation to its category, and from a category to its
 * definition object. InitializeCategories first fills allCategories by calling one helper per
 * category; each helper creates the category definition, registers it and adds its units. Only
 * after every helper has run does it invert that data into unitToCategory. Both lookup methods
 * read these two static dictionaries and throw ArgumentException when a key is absent, and nothing
 * here changes the dictionaries after type initialization.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal sealed class UnitCategoryFactory
    {
        /// <summary>
        /// Maps every abbreviation registered by any category to that category; lookups are exact
        /// and case-sensitive because the dictionary uses the default string comparer. It is filled
        /// last, so the Initialize helpers must not read it.
        /// </summary>
        private static Dictionary<String, UnitCategory> unitToCategory;
        /// <summary>
        /// Category key to its shared definition object; each Initialize helper adds one entry, and
        /// Dictionary.Add throws if a category key is registered twice.
        /// </summary>
        private static Dictionary<UnitCategory, UnitCategoryDefinition> allCategories;

        /// <summary>
        /// Runs once before the first use of any static member, so the lookups always see fully
        /// built dictionaries. If any step throws, such as a duplicate abbreviation, the type fails
        /// to initialize and every later access raises TypeInitializationException.
        /// </summary>
        static UnitCategoryFactory()
        {
            UnitCategoryFactory.InitializeCategories();
        }

        /// <summary>
        /// Private so the class is reached only through its static members.
        /// </summary>
        private UnitCategoryFactory()
        {
        }

        private static Dictionary<UnitCategory, UnitCategoryDefinition> AllCategories
        {
            get { return UnitCategoryFactory.allCategories; }
        }

        /// <summary>
        /// Returns the category owning an abbreviation; for example, "mL" gives Volume. The initial
        /// Custom is overwritten by TryGetValue and never returned. An unknown abbreviation throws
        /// ArgumentException, and a null one makes the dictionary throw ArgumentNullException.
        /// </summary>
        internal static UnitCategory GetUnitCategoryForUnit(String unit)
        {
            UnitCategory result = UnitCategory.Custom;

            if (UnitCategoryFactory.unitToCategory.TryGetValue(unit, out result))
            {
                return result;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The unit {0} is not supported.", unit));
        }

        /// <summary>
        /// Returns the shared definition object for a category, which the
        /// LoadUnitCategoryDefinition overrides cast to the generic type they expect. A category
        /// that no helper registered throws ArgumentException.
        /// </summary>
        internal static UnitCategoryDefinition GetUnitCategoryDefinition(UnitCategory unitCategory)
        {
            UnitCategoryDefinition result = null;

            if (UnitCategoryFactory.AllCategories.TryGetValue(unitCategory, out result))
            {
                return result;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The unit category {0} is not supported.", unitCategory));
        }

        private static void InitializeCategories()
        {
            // The dictionary must exist before the helpers run, since each one adds to it
            // directly.
            UnitCategoryFactory.allCategories = new Dictionary<UnitCategory, UnitCategoryDefinition>();
            UnitCategoryFactory.InitializeMassUnitDefinitions();
            UnitCategoryFactory.InitializeTemperatureUnitDefinitions();
            UnitCategoryFactory.InitializeTemperaturePerMinuteUnitDefinitions();
            UnitCategoryFactory.InitializeDensityUnitDefinitions();
            UnitCategoryFactory.InitializeDurationUnitDefinitions();
            UnitCategoryFactory.InitializeConductivityUnitDefinitions();
            UnitCategoryFactory.InitializePressureUnitDefinitions();
            UnitCategoryFactory.InitializeVolumeUnitDefinitions();
            UnitCategoryFactory.InitializeCustomUnitDefinitions();
            UnitCategoryFactory.InitializeUnitlessUnitDefinitions();

            // collect all supported units
            unitToCategory = new Dictionary<String, UnitCategory>();
            // Inverts the category data so that each unit abbreviation of each category becomes a
            // key. Add throws on an abbreviation used by two categories, so abbreviations must be
            // unique across all categories, not just within one.
            foreach (UnitCategory category in UnitCategoryFactory.allCategories.Keys)
            {
                foreach (String unit in UnitCategoryFactory.allCategories[category].UnitAbbreviations)
                {
                    UnitCategoryFactory.unitToCategory.Add(unit, category);
                }
            }
        }

        private static void InitializeDensityUnitDefinitions()
        {
            // In every helper the abbreviation given to the category constructor is the unit whose
            // four decimal factors are all 1.0 and whose integer argument is 0.
            DensityUnitCategoryDefinition densityUnitCategory = new DensityUnitCategoryDefinition(DensityUnit.GramPerCubicCentimeter.Abbreviate());
            UnitCategoryFactory.allCategories.Add(UnitCategory.Density, densityUnitCategory);

            densityUnitCategory.AddUnitDefinition(new UnitDefinition<DensityUnit>(densityUnitCategory, DensityUnit.GramPerCubicCentimeter.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            // For kg/m³ the first two numbers give 1.0 / 1000 = 0.001, the third factor.
            // Multiplying 1000 kg/m³ by 0.001 gives 1 g/cm³, and the fourth factor, 1000, is its
            // reciprocal.
            densityUnitCategory.AddUnitDefinition(new UnitDefinition<DensityUnit>(densityUnitCategory, DensityUnit.KilogramPerCubicMeter.Abbreviate(), 1000.0m, 1.0m, 0.001m, 1000.0m, -3, 1000.0m));
        }

        private static void InitializeMassUnitDefinitions()
        {
            var massUnitCategory = new MassUnitCategoryDefinition(MassUnit.Gram.Abbreviate());
            allCategories.Add(UnitCategory.Mass, massUnitCategory);

            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Gram.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            // The second number divided by the first gives the third, 1000 / 1 = 1000, and the
            // fourth is its reciprocal, 0.001; Milligram reverses this with 1 / 1000 = 0.001.
            // Across the mass entries the fourth factor is the third's reciprocal to about 15
            // significant digits.
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Kilogram.Abbreviate(), 1.0m, 1000.0m, 1000.0m, 0.001m, 3, 0.001m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Ton.Abbreviate(), 1.0m, 1000000.0m, 1000000.0m, 0.000001m, 6, 0.000001m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Milligram.Abbreviate(), 1000.0m, 1.0m, 0.001m, 1000.0m, -3, 1000.0m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Microgram.Abbreviate(), 1000000.0m, 1.0m, 0.000001m, 1000000.0m, -6, 1000000.0m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Nanogram.Abbreviate(), 1000000000.0m, 1.0m, 0.000000001m, 1000000000.0m, -9, 1000000000.0m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Carat.Abbreviate(), 5.0m, 1.0m, 0.2m, 5.0m, 0, 5.0m));
            // The pound uses 0.45359237 as its second part. Its factor into grams is 453.59237, and
            // its factor out, about 0.0022046, is the reciprocal of that. The reverse factor is
            // rounded to 15 significant digits.
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.PoundAvdp.Abbreviate(), 1.0m, 0.45359237m, 453.59237m, 0.00220462262184878m, 3, 0.005m));
            // Like the pound, the second number here is 1000 times smaller than the ratio the
            // third factor needs: 0.45359237 / 16 = 0.028349523125, times 1000 gives 28.349523125.
            // Grain (7000) and TaelSingapore (12) follow the same scaling. TroyOunce, Pennyweight
            // and Tola need no scaling, for example 5443.10844 / 175 = 31.1034768.
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.OunceAvdp.Abbreviate(), 16.0m, 0.45359237m, 28.349523125m, 0.0352739619495804m, 2, 0.05m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.OunceTroy.Abbreviate(), 175.0m, 5443.10844m, 31.1034768m, 0.0321507465686280m, 2, 0.05m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Grain.Abbreviate(), 7000.0m, 0.45359237m, 0.06479891m, 15.4323583529414m, -1, 20.0m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Pennyweight.Abbreviate(), 125.0m, 194.39673m, 1.55517384m, 0.643014931372560m, 1, 0.5m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Momme.Abbreviate(), 1.0m, 3.75m, 3.75m, 0.266666666666667m, 1, 0.5m));
            // Passes null for the first two numbers and gives both factors directly;
            // 4.60829493087558 is the reciprocal of 0.217.
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Mesghal.Abbreviate(), null, null, 4.60829493087558m, 0.217m, 1, 0.5m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.TaelHongkong.Abbreviate(), 1.0m, 37.429m, 37.429m, 0.0267172513291833m, 2, 0.05m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.TaelSingapore.Abbreviate(), 12.0m, 0.45359237m, 37.7993641666667m, 0.0264554714621853m, 2, 0.05m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.TaelTaiwan.Abbreviate(), 1.0m, 37.5m, 37.5m, 0.0266666666666667m, 2, 0.05m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Tola.Abbreviate(), 50m, 583.19019m, 11.6638038m, 0.0857353241830079m, 1, 0.1m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Baht.Abbreviate(), 1.0m, 15.16m, 15.16m, 0.0659630606860158m, 1, 0.1m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.TroyPound.Abbreviate(), 1.0m, 373.2417216m, 373.2417216m, 0.00267922888071900m, 3, 0.005m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.ShortTonne.Abbreviate(), 1.0m, 907184.74m, 907184.74m, 0.00000110231131092439m, 6, 0.000001m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.LongTonne.Abbreviate(), 1.0m, 1016046.9088m, 1016046.9088m, 0.000000984206527611061m, 6, 0.000001m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Quintal.Abbreviate(), 1.0m, 100000.0m, 100000.0m, 0.00001m, 5, 0.00001m));
            // 1 slug = 0.45359237 kg × 9.80665 m/s² / 0.3048 m.
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Slug.Abbreviate(), 1.0m, 14593.9029372064m, 14593.9029372064m, 0.0000685217658567918m, 5, 0.00005m));
            massUnitCategory.AddUnitDefinition(new UnitDefinition<MassUnit>(massUnitCategory, MassUnit.Fluidounce.Abbreviate(), 1.0m, 29.5735295625m, 29.5735295625m, 0.0338140227018430m, 2, 0.05m));
        }

        private static void InitializeTemperatureUnitDefinitions()
        {
            var temperatureUnitCategory = new TemperatureUnitCategoryDefinition(TemperatureUnit.Kelvin.Abbreviate());
            allCategories.Add(UnitCategory.Temperature, temperatureUnitCategory);

            temperatureUnitCategory.AddUnitDefinition(new TemperatureUnitDefinition(temperatureUnitCategory, TemperatureUnit.Kelvin.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m, 0.0m));
            // Same factors as Kelvin; only the seventh argument differs. -27315.0m / 100 is
            // evaluated in decimal and gives exactly -273.15, and Fahrenheit's -45967.0m / 100
            // gives -459.67.
            temperatureUnitCategory.AddUnitDefinition(new TemperatureUnitDefinition(temperatureUnitCategory, TemperatureUnit.Celsius.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m, -27315.0m / 100));
            // 9.0m / 5 = 1.8 matches the fourth factor, and 0.555555555555556 is 1 / 1.8 rounded
            // to 15 digits.
            temperatureUnitCategory.AddUnitDefinition(new TemperatureUnitDefinition(temperatureUnitCategory, TemperatureUnit.Fahrenheit.Abbreviate(), 9.0m / 5, 1.0m, 0.555555555555556m, 1.8m, 0, 2.0m, -45967.0m / 100));
        }

        private static void InitializeTemperaturePerMinuteUnitDefinitions()
        {
            TemperaturePerMinuteUnitCategoryDefinition temperaturePerMinuteUnitCategory = new TemperaturePerMinuteUnitCategoryDefinition(TemperaturePerMinuteUnit.KelvinPerMinute.Abbreviate());
            UnitCategoryFactory.allCategories.Add(UnitCategory.TemperaturePerMinute, temperaturePerMinuteUnitCategory);

            // Uses plain UnitDefinition with no seventh argument, so the per-minute units carry
            // only scale factors. CelsiusPerMinute is therefore identical to KelvinPerMinute, and
            // FahrenheitPerMinute reuses the 1.8 factors of the temperature category.
            temperaturePerMinuteUnitCategory.AddUnitDefinition(new UnitDefinition<TemperaturePerMinuteUnit>(temperaturePerMinuteUnitCategory, TemperaturePerMinuteUnit.KelvinPerMinute.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            temperaturePerMinuteUnitCategory.AddUnitDefinition(new UnitDefinition<TemperaturePerMinuteUnit>(temperaturePerMinuteUnitCategory, TemperaturePerMinuteUnit.CelsiusPerMinute.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            temperaturePerMinuteUnitCategory.AddUnitDefinition(new UnitDefinition<TemperaturePerMinuteUnit>(temperaturePerMinuteUnitCategory, TemperaturePerMinuteUnit.FahrenheitPerMinute.Abbreviate(), 9.0m / 5, 1.0m, 0.555555555555556m, 1.8m, 0, 2.0m));
        }

        private static void InitializeDurationUnitDefinitions()
        {
            DurationUnitCategoryDefinition durationUnitCategory = new DurationUnitCategoryDefinition(Duration_Unit.Seconds.Abbreviate());
            UnitCategoryFactory.allCategories.Add(UnitCategory.Duration, durationUnitCategory);

            durationUnitCategory.AddUnitDefinition(new UnitDefinition<Duration_Unit>(durationUnitCategory, Duration_Unit.Seconds.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            // Every duration keeps 0 and 1.0 as its last two arguments; the fourth factor is the
            // rounded reciprocal of the third, so 1 / 60 becomes 0.016666666666667.
            durationUnitCategory.AddUnitDefinition(new UnitDefinition<Duration_Unit>(durationUnitCategory, Duration_Unit.Minutes.Abbreviate(), 1.0m, 60.0m, 60.0m, 0.016666666666667m, 0, 1.0m));
            durationUnitCategory.AddUnitDefinition(new UnitDefinition<Duration_Unit>(durationUnitCategory, Duration_Unit.Hours.Abbreviate(), 1.0m, 3600.0m, 3600.0m, 0.000277777777778m, 0, 1.0m));
            durationUnitCategory.AddUnitDefinition(new UnitDefinition<Duration_Unit>(durationUnitCategory, Duration_Unit.Days.Abbreviate(), 1.0m, 86400.0m, 86400.0m, 0.0000115740740740833333333333m, 0, 1.0m));
        }

        private static void InitializeConductivityUnitDefinitions()
        {
            ConductivityUnitCategoryDefinition conductivityUnitCategory = new ConductivityUnitCategoryDefinition(ConductivityUnit.MicroSiemensPerCentimeter.Abbreviate());
            UnitCategoryFactory.allCategories.Add(UnitCategory.Conductivity, conductivityUnitCategory);

            // Registers only this one unit, with all factors 1.0.
            conductivityUnitCategory.AddUnitDefinition(new UnitDefinition<ConductivityUnit>(conductivityUnitCategory, ConductivityUnit.MicroSiemensPerCentimeter.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
        }

        private static void InitializePressureUnitDefinitions()
        {
            var pressureUnitCategory = new PressureUnitCategoryDefinition(PressureUnit.Pascal.Abbreviate());
            allCategories.Add(UnitCategory.Pressure, pressureUnitCategory);

            pressureUnitCategory.AddUnitDefinition(new UnitDefinition<PressureUnit>(pressureUnitCategory, PressureUnit.Pascal.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            // 100 / 1 = 100, so 5 hPa times the third factor is 500 Pa, and 0.01 leads back.
            pressureUnitCategory.AddUnitDefinition(new UnitDefinition<PressureUnit>(pressureUnitCategory, PressureUnit.HectoPascal.Abbreviate(), 1.0m, 100.0m, 100.0m, 0.01m, 2, 0.01m));
        }

        private static void InitializeVolumeUnitDefinitions()
        {
            VolumeUnitCategoryDefinition volumeUnitCategory = new VolumeUnitCategoryDefinition(VolumeUnit.CubicMeter.Abbreviate());
            allCategories.Add(UnitCategory.Volume, volumeUnitCategory);

            volumeUnitCategory.AddUnitDefinition(new UnitDefinition<VolumeUnit>(volumeUnitCategory, VolumeUnit.CubicMeter.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
            // 1.0 / 1000 = 0.001, so the third factor turns 250 L into 0.25 m³ and the fourth,
            // 1000, turns it back.
            volumeUnitCategory.AddUnitDefinition(new UnitDefinition<VolumeUnit>(volumeUnitCategory, VolumeUnit.Liter.Abbreviate(), 1000.0m, 1.0m, 0.001m, 1000.0m, -3, 1000.0m));
            volumeUnitCategory.AddUnitDefinition(new UnitDefinition<VolumeUnit>(volumeUnitCategory, VolumeUnit.MilliLiter.Abbreviate(), 1000000.0m, 1.0m, 0.000001m, 1000000.0m, -6, 1000000.0m));
            volumeUnitCategory.AddUnitDefinition(new UnitDefinition<VolumeUnit>(volumeUnitCategory, VolumeUnit.MicroLiter.Abbreviate(), 1000000000.0m, 1.0m, 0.000000001m, 1000000000.0m, -9, 1000000000.0m));
        }

        private static void InitializeCustomUnitDefinitions()
        {
            // Absorbance is given as the category's unit, and the loop then adds each CustomUnit
            // value returned by EnumHelper.GetValues, with all factors 1.0. Every such
            // abbreviation lands in unitToCategory as Custom, so none may match another category's
            // abbreviation.
            CustomUnitCategoryDefinition customUnitCategory = new CustomUnitCategoryDefinition(CustomUnit.Absorbance.Abbreviate());
            UnitCategoryFactory.allCategories.Add(UnitCategory.Custom, customUnitCategory);

            foreach (CustomUnit customUnit in EnumHelper.GetValues(typeof(CustomUnit)))
            {
                try
                {
                    customUnitCategory.AddUnitDefinition(new UnitDefinition<CustomUnit>(customUnitCategory, customUnit.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        private static void InitializeUnitlessUnitDefinitions()
        {
            var unitlessUnitCategory = new UnitlessUnitCategoryDefinition(UnitlessUnit.None.Abbreviate());
            allCategories.Add(UnitCategory.Unitless, unitlessUnitCategory);

            // Registers the single abbreviation "none"; UnitlessValue reaches this category
            // through GetUnitCategoryDefinition(UnitCategory.Unitless).
            unitlessUnitCategory.AddUnitDefinition(new UnitDefinition<UnitlessUnit>(unitlessUnitCategory, UnitlessUnit.None.Abbreviate(), 1.0m, 1.0m, 1.0m, 1.0m, 0, 1.0m));
        }
    }
}
