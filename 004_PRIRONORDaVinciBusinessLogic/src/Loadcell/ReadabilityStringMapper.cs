/*
 * Maps each readability enum value to a short text such as "5d", and maps that text back to the
 * value. A static constructor fills the forward map once, then builds the reverse map and two
 * lists from it, so the lookup methods only read shared state that does not change after type
 * initialization. Unknown input to either lookup gets a fallback instead of an exception.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.OperatingSystemInterface.Environment;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Representation of demand resolution (= readability)
  /// </summary>
  public static class ReadabilityStringMapper
  {
    private static readonly List<string> ReadabilityStringList;
    private static readonly List<Readability> ReadabilityList;
    private static readonly Dictionary<Readability, string> ReadabilityToStringMap;
    private static readonly Dictionary<string, Readability> StringToReadabilityMap;

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static ReadabilityStringMapper()
    {
      ReadabilityStringList = new List<string>();
      ReadabilityList = new List<Readability>();
      ReadabilityToStringMap = new Dictionary<Readability, string>();
      StringToReadabilityMap = new Dictionary<string, Readability>();

      // Each string here must be distinct, because the reverse map below uses Add, which throws on
      // a repeated key and would fail type initialization.
      ReadabilityToStringMap.Add(Readability.Readability_1d, "1d");
      ReadabilityToStringMap.Add(Readability.Readability_2d, "2d");
      ReadabilityToStringMap.Add(Readability.Readability_5d, "5d");
      ReadabilityToStringMap.Add(Readability.Readability_10d, "10d");
      ReadabilityToStringMap.Add(Readability.Readability_100d, "100d");
      ReadabilityToStringMap.Add(Readability.Readability_1000d, "1000d");
      ReadabilityToStringMap.Add(Readability.Readability_20d, "20d");
      ReadabilityToStringMap.Add(Readability.Readability_50d, "50d");
      ReadabilityToStringMap.Add(Readability.Readability_200d, "200d");
      ReadabilityToStringMap.Add(Readability.Readability_500d, "500d");

      // This runs after all forward entries exist, so both maps hold the same ten pairs.
      foreach (KeyValuePair<Readability, string> pair in ReadabilityToStringMap)
      {
        StringToReadabilityMap.Add(pair.Value, pair.Key);
      }

      foreach (Readability readability in ReadabilityToStringMap.Keys)
      {
        ReadabilityList.Add(readability);
      }

      foreach (Readability weightReadability in ReadabilityList)
      {
        ReadabilityStringList.Add(ReadabilityToStringMap[weightReadability]);
      }
    }

    /// <summary>
    /// A value without an entry in the forward map gets an empty string.
    /// </summary>
    public static string GetStringValue(Readability unit)
    {
      string readabilityString;
      if (ReadabilityToStringMap.TryGetValue(unit, out readabilityString))
      {
        return readabilityString;
      }

      return string.Empty;
    }

    /// <summary>
    /// The lookup is case-sensitive with the default comparer, so "5D" is not found and yields
    /// Readability_1d. A null string makes TryGetValue throw.
    /// </summary>
    public static Readability GetReadability(string unit)
    {
      Readability readability;
      if (StringToReadabilityMap.TryGetValue(unit, out readability))
      {
        return readability;
      }

      return Readability.Readability_1d;
    }
  }
}
