/*
 * Converts between loadcell and web-service weighing types. ToBlService maps the eight detection
 * modes by name. One ToWeightSample overload takes a FullWeightSample and a caller-supplied custom
 * unit definition: it derives the status from the net value and copies weights only when that
 * status is Valid. The other takes an IWeighingResult, always reports Valid, formats each weight
 * with its precision and takes the custom unit from the weight itself. In both overloads a tare
 * whose status is Unknown yields no TareWeight, and PreTare is true only for Pretared.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using TareWeight = PRIRONOR.DaVinci.WebServiceContracts.Weighing.TareWeight;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
	/// <summary>
	/// Provides methods for "native" weighing types to WebService weighing types conversions.
	/// </summary>
	internal static class WeighingTypesConverter
	{
		/// <summary>
		/// Values are matched by name. For example, the contract's PositiveTransition becomes the
		/// loadcell's PositiveTransition.
		/// </summary>
		public static Loadcell.WeightDetectionMode ToBlService(this WebServiceContracts.Weighing.WeightDetectionMode weightDetectionMode)
		{
			switch (weightDetectionMode)
			{
				case WebServiceContracts.Weighing.WeightDetectionMode.AnyDelta:
					return Loadcell.WeightDetectionMode.AnyDelta;
				case WebServiceContracts.Weighing.WeightDetectionMode.NegativeDelta:
					return Loadcell.WeightDetectionMode.NegativeDelta;
				case WebServiceContracts.Weighing.WeightDetectionMode.PositiveDelta:
					return Loadcell.WeightDetectionMode.PositiveDelta;

				case WebServiceContracts.Weighing.WeightDetectionMode.AnyTransition:
					return Loadcell.WeightDetectionMode.AnyTransition;
				case WebServiceContracts.Weighing.WeightDetectionMode.NegativeTransition:
					return Loadcell.WeightDetectionMode.NegativeTransition;
				case WebServiceContracts.Weighing.WeightDetectionMode.PositiveTransition:
					return Loadcell.WeightDetectionMode.PositiveTransition;

				case WebServiceContracts.Weighing.WeightDetectionMode.BelowOrEqual:
					return Loadcell.WeightDetectionMode.BelowOrEqual;
				case WebServiceContracts.Weighing.WeightDetectionMode.AboveOrEqual:
					return Loadcell.WeightDetectionMode.AboveOrEqual;

				// Reached by any value outside the eight cases, such as an integer cast to the
				// enum. The message is formatted with the invariant culture.
				default:
					throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "weightDetectionMode: {0}", weightDetectionMode));
			}
		}

		public static WebServiceContracts.Weighing.WeightSample ToWeightSample(this FullWeightSample fullWeightSample, CustomUnitDefinition customUnitDefinition)
		{
			// A null sample is returned as Undefined and not as an error, so callers always get a
			// sample object.
			if (fullWeightSample == null)
			{
				return new WebServiceContracts.Weighing.WeightSample { Status = WebServiceContracts.Weighing.WeightSampleStatus.Undefined };
			}

			// Only the net value's status decides the sample status; the gross and tare statuses
			// are not consulted.
			var status = GetWeightSampleStatusFromWeightStatus(fullWeightSample.NetValue.Status);

			var weightSample = new WebServiceContracts.Weighing.WeightSample { Status = status };

			// When there is no valid data to copy in the Weight Sample, don't copy it, leaving NetWeight, GrossWeight, TareWeight, Stable
			// and any other data to null on resulting WebServiceContracts.Weighing.WeightSample
			if (status == WebServiceContracts.Weighing.WeightSampleStatus.Valid)
			{
				// One unit, taken from the sample's properties, is used for both net and gross.
				// The tare below uses its own unit.
				var serviceUnit = fullWeightSample.Properties.Unit.ToWebServiceContract();

				// Yields a name only when the unit is Custom and a definition was supplied;
				// otherwise it is null.
				var serviceUnitName = GetCustomUnitName(fullWeightSample.Properties.Unit, customUnitDefinition);

				weightSample.NetWeight = new MeasuredWeight
				{
					Value = fullWeightSample.NetValue.Value,
					Unit = serviceUnit,
					CustomUnitName = serviceUnitName
				};
				weightSample.GrossWeight = new MeasuredWeight
				{
					Value = fullWeightSample.GrossValue.Value,
					Unit = serviceUnit,
					CustomUnitName = serviceUnitName
				};

				// A null TareValue and an Unknown status are treated alike: TareWeight stays null.
				// The IWeighingResult path below checks only the status.
				if (fullWeightSample.TareValue != null && fullWeightSample.TareValue.Status != TareStatus.Unknown)
				{
					var tareSampleServiceUnitName = GetCustomUnitName(fullWeightSample.TareValue.Unit, customUnitDefinition);

					// Tared and other known statuses give PreTare false; only Pretared gives true.
					weightSample.TareWeight = new TareWeight
					{
						PreTare = fullWeightSample.TareValue.Status == TareStatus.Pretared,
						Value = fullWeightSample.TareValue.Value,
						Unit = fullWeightSample.TareValue.Unit.ToWebServiceContract(),
						CustomUnitName = tareSampleServiceUnitName
					};
				}

				// Stable is set only inside the Valid branch, like the weights.
				weightSample.Stable = fullWeightSample.Properties.Stable;
			}

			return weightSample;
		}

		/// <summary>
		/// Several loadcell statuses fold into one service status, for example both underload states
		/// become Underload and an overload of the type range or a balance starting up become Error.
		/// </summary>
		private static WebServiceContracts.Weighing.WeightSampleStatus GetWeightSampleStatusFromWeightStatus(WeightStatus weightStatus)
		{
			// Inexact and BelowMinWeight map to Valid. A sample with either status therefore has
			// its net, gross, tare and stability copied by ToWeightSample.
			switch (weightStatus)
			{
				case WeightStatus.Overload:
					return WebServiceContracts.Weighing.WeightSampleStatus.Overload;

				case WeightStatus.Valid:
				case WeightStatus.Inexact:
				case WeightStatus.BelowMinWeight:
					return WebServiceContracts.Weighing.WeightSampleStatus.Valid;

				case WeightStatus.Underload:
				case WeightStatus.TypeUnder:
					return WebServiceContracts.Weighing.WeightSampleStatus.Underload;

				case WeightStatus.TypeOver:
				case WeightStatus.Startup:
					return WebServiceContracts.Weighing.WeightSampleStatus.Error;

				case WeightStatus.Undefined:
					return WebServiceContracts.Weighing.WeightSampleStatus.Undefined;

				default:
					// Any WeightStatus not listed above throws here instead of being reported as
					// Undefined.
					throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "weightStatus: {0}", weightStatus));
			}
		}

		/// <summary>
		/// Converts IWeighingResult incoming from RemoteWeighingService.GetWeight into WeightSample
		/// </summary>
		/// <param name="weighingResult">Input weight from remote weighing service</param>
		/// <returns>Weight sample for webservice</returns>
		public static WebServiceContracts.Weighing.WeightSample ToWeightSample(this IWeighingResult weighingResult)
		{
			// weighingResult is read directly without a null check, and Status is set to Valid
			// whatever the weights contain.
			var weightSample = new WebServiceContracts.Weighing.WeightSample
			{
				GrossWeight = CreateMeasuredWeightValue(weighingResult.GrossWeight),
				NetWeight = CreateMeasuredWeightValue(weighingResult.NetWeight),
				Stable = weighingResult.StableWeight,
				Status = WebServiceContracts.Weighing.WeightSampleStatus.Valid,
				TareWeight = CreateTareWeightValue(weighingResult.TareWeight, weighingResult.TareStatus)
			};

			return weightSample;
		}

		private static MeasuredWeight CreateMeasuredWeightValue(PRIRONOR.DaVinci.Devices.Utilities.Weight weight)
		{
			var serviceUnit = weight.Unit.ToWebServiceContract();

			// The value is passed through WeightHelper.GetFormattedWeight with the weight's
			// precision, whereas the FullWeightSample path copies the raw Value.
			var value = WeightHelper.GetFormattedWeight(weight.Value, weight.Precision);

			var customUnitName = GetCustomUnitName(weight);

			var result = new MeasuredWeight { Value = value, Unit = serviceUnit, CustomUnitName = customUnitName };
			return result;
		}

		private static TareWeight CreateTareWeightValue(PRIRONOR.DaVinci.Devices.Utilities.Weight weight, TareStatus tareStatus)
		{
			TareWeight tareWeight = null;

			// When the status is Unknown, the weight is not read at all and null is returned.
			if (tareStatus != TareStatus.Unknown)
			{
				var serviceUnit = weight.Unit.ToWebServiceContract();

				var value = WeightHelper.GetFormattedWeight(weight.Value, weight.Precision);

				var customUnitName = GetCustomUnitName(weight);

				tareWeight = new TareWeight { Value = value, Unit = serviceUnit, CustomUnitName = customUnitName, PreTare = (tareStatus == TareStatus.Pretared) };
			}

			return tareWeight;
		}

		private static string GetCustomUnitName(PRIRONOR.DaVinci.Devices.Utilities.Weight weight)
		{
			// The custom unit definition comes from the weight itself here, not from a caller as
			// in the FullWeightSample conversion.
			var customUnitName = GetCustomUnitName(weight.Unit, weight.CustomUnit);
			return customUnitName;
		}

		private static string GetCustomUnitName(WeightUnit unit, CustomUnitDefinition customUnitDefinition)
		{
			string customUnitName = null;

			// Both conditions must hold. A Custom unit without a definition gives null, and a
			// non-custom unit never gets a name even when a definition is present.
			if (unit == WeightUnit.Custom && customUnitDefinition != null)
			{
				customUnitName = customUnitDefinition.Name;
			}
			return customUnitName;
		}
	}
}
