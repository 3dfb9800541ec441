/*
 * Converts lists of protocol part, task and item enum values to and from a compact string for
 * storage. Each value is written as its integer in decimal, and values are joined by commas with
 * no spaces. The invariant culture is used so the text does not depend on regional settings. The
 * three Concat overloads and the three parse methods mirror each other per enum type, so a string
 * written by one overload reads back to the same sequence with the matching parser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	internal static class ProtocolPersistencyHelper
	{
		internal static string ConcatProtocolPartsToString(this IEnumerable<MethodProtocolPart> parts)
		{
			var result = new System.Text.StringBuilder(256);
			bool first = true;
			foreach (MethodProtocolPart part in parts)
			{
				// The first element is written without a leading comma and the rest with one, so
				// values 3 and 5 give "3,5", and an empty sequence gives an empty string.
				result.Append(String.Format(CultureInfo.InvariantCulture, first ? "{0:D}" : ",{0:D}", (int)part));
				first = false;
			}
			return result.ToString();
		}

		internal static string ConcatProtocolPartsToString(this IEnumerable<MethodProtocolPartTask> parts)
		{
			var result = new System.Text.StringBuilder(256);
			bool first = true;
			foreach (MethodProtocolPartTask part in parts)
			{
				result.Append(String.Format(CultureInfo.InvariantCulture, first ? "{0:D}" : ",{0:D}", (int)part));
				first = false;
			}
			return result.ToString();
		}

		internal static string ConcatProtocolPartsToString(this IEnumerable<MethodProtocolPartItem> parts)
		{
			var result = new System.Text.StringBuilder(256);
			bool first = true;
			foreach (MethodProtocolPartItem part in parts)
			{
				result.Append(String.Format(CultureInfo.InvariantCulture, first ? "{0:D}" : ",{0:D}", (int)part));
				first = false;
			}
			return result.ToString();
		}

		/// <summary>
		/// Null or empty input yields an empty list, which matches what an empty sequence
		/// serializes to. Any item that is not an integer, including the empty item in "1,,2",
		/// makes int.Parse throw FormatException. Casting the parsed number to the enum also
		/// accepts values that have no named member.
		/// </summary>
		internal static IList<MethodProtocolPart> SafeParseIntList(string list)
		{
			var result = new List<MethodProtocolPart>();
			if (String.IsNullOrEmpty(list))
				return result;

			var items = list.Split(',');
			foreach (var item in items)
			{
				var parsedValue = (MethodProtocolPart)int.Parse(item, CultureInfo.InvariantCulture);
				result.Add(parsedValue);
			}

			return result;
		}
		internal static IList<MethodProtocolPartTask> SafeParseIntListTask(string list)
		{
			var result = new List<MethodProtocolPartTask>();
			if (String.IsNullOrEmpty(list))
				return result;

			var items = list.Split(',');
			foreach (var item in items)
			{
				var parsedValue = (MethodProtocolPartTask)int.Parse(item, CultureInfo.InvariantCulture);
				result.Add(parsedValue);
			}

			return result;
		}
		internal static IList<MethodProtocolPartItem> SafeParseIntListItem(string list)
		{
			var result = new List<MethodProtocolPartItem>();
			if (String.IsNullOrEmpty(list))
				return result;

			var items = list.Split(',');
			foreach (var item in items)
			{
				var parsedValue = (MethodProtocolPartItem)int.Parse(item, CultureInfo.InvariantCulture);
				result.Add(parsedValue);
			}

			return result;
		}

    }
}
