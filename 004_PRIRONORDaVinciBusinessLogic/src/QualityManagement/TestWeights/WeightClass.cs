using System;
using System.Collections.Generic;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
	public static class WeightClassExtensions
	{
		/// <summary>
		/// Legal classes lie in 120 to 142 and commercial in 220 to 236; the ranges do not overlap,
		/// so a value belongs to at most one system.
		/// </summary>
		private const WeightClass LegalBegin = (WeightClass)120;
		private const WeightClass LegalEnd = (WeightClass)142;
		private const WeightClass CommercialBegin = (WeightClass)220;
		private const WeightClass CommercialEnd = (WeightClass)236;

		/// <summary>
		/// Returns the system of a certain weight class: <br />
		/// Legal: EU weight class <br />
		/// Commercial: US weight class <br />
		/// Block: block weight class <br />
		/// NonSpecified: None, i.e. 0
		/// </summary>
		/// <param name="weightClass"></param>
		/// <returns></returns>
		public static WeightClassSystem GetWeightClassSystem(this WeightClass weightClass)
		{
			switch (weightClass)
			{
				// NonSpecified and Block are matched before the ranges, since they lie in neither.
				case WeightClass.None:
					return WeightClassSystem.NonSpecified;
				case WeightClass.Own:
					return WeightClassSystem.Block;
			}

			if (weightClass >= CommercialBegin && weightClass <= CommercialEnd)
				return WeightClassSystem.Commercial;
			else if (weightClass >= LegalBegin && weightClass <= LegalEnd)
				return WeightClassSystem.Legal;

			// Any value outside both ranges and not a named special case throws rather than
			// falling into a system.
			throw new ArgumentOutOfRangeException(StringHelper.Format("Unknown weight class '{0}'", weightClass));
		}

		/// <summary>
		/// Is the aggregated weight's class acceptable by the determined required weight class.
		/// Note that NonSpecified is always unacceptable, unless both weight classes are NonSpecified.
		/// </summary>
		public static bool IsAcceptable(this WeightClass requiredWeightClass, WeightClass classToCheck)
		{
			if (classToCheck == WeightClass.None)
				return requiredWeightClass == WeightClass.None;
			// Both classes must be in the same system, and a lower or equal enum value is
			// accepted, so the check assumes lower numbers are better.
			return (classToCheck.GetWeightClassSystem() == requiredWeightClass.GetWeightClassSystem() && classToCheck <= requiredWeightClass);
		}

		/// <summary>
		/// Determines whether the reference weight class is better or equal compared to a given class; given as argument. <br />
		/// Class enumerations that refers to NonSpecified are either totally worse or totally better.
		/// </summary>
		public static bool IsEqualOrBetterThan(this WeightClass reference, WeightClass classEvaluated)
		{
			// NonSpecified and Block equal only themselves.
			if (reference == WeightClass.None)
				return classEvaluated == WeightClass.None;

			if (reference == WeightClass.Own)
				return classEvaluated == WeightClass.Own;

			// Within a range a higher or equal enum value counts as equal or better here, the
			// opposite direction to IsAcceptable.
			if (reference >= CommercialBegin && classEvaluated <= CommercialEnd)
				return classEvaluated >= reference;

			if (reference >= LegalBegin && classEvaluated <= LegalEnd)
				return classEvaluated >= reference;

			// Mixed or unknown systems are never equal or better.
			return false;
		}
	}

	public static class WeightClassStringMapper
	{
		private static readonly Dictionary<string, WeightClass> TranslatedStringToWeightClassMap = new Dictionary<string, WeightClass>();

		/// <summary>
		/// Generates the translated strings for all provided weight classes.
		/// Note that the method will clear a global, static map of translated strings to their corresponding weight classes
		/// and rebuild it with values from the enumerable passed in as parameter.
		/// </summary>
		public static IEnumerable<string> GenerateTranslatedStringsFromWeightClasses(IEnumerable<WeightClass> weightClasses)
		{
			var translations = new List<string>();
			// The map is shared and static; each call replaces it, so a translation from an
			// earlier list no longer resolves.
			TranslatedStringToWeightClassMap.Clear();
			foreach (var weightClass in weightClasses)
			{
				var translation = GetTranslation(weightClass);
				translations.Add(translation);
				// Add throws ArgumentException if two classes translate to the same text.
				TranslatedStringToWeightClassMap.Add(translation, weightClass);
			}
			return translations;
		}

		/// <summary>
		/// Retrieves the weight class corresponding to a provided translation from the internal, static map.
		/// Note that the internal data cannot be used until <see cref="GenerateTranslatedStringsFromWeightClasses"/> has been called
		/// to generate corresponding translations and to fill the internal, static map (see <see cref="GenerateTranslatedStringsFromWeightClasses"/>)
		/// </summary>
		public static WeightClass GetWeightClass(string translation)
		{
			WeightClass weightClass;
			if (!TranslatedStringToWeightClassMap.TryGetValue(translation, out weightClass))
			{
				// Unknown or stale text maps to NonSpecified rather than throwing.
				return WeightClass.None;
			}
			return weightClass;
		}

		public static string GetTranslation(WeightClass weightClass)
		{
			// The enum value is formatted by name into the key "{GlobalTestWeightClass<name>}"
			// that is looked up for translation.
			var unTranslatedString = string.Concat("{GlobalTestWeightClass", weightClass, "}");
			return LocalizationHelper.Translate(unTranslatedString);
		}
	}
}
