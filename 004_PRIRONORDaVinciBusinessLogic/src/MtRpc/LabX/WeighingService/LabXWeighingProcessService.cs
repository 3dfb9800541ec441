/*
 * Builds a LabX WeightMeasurement record from a balance weight sample and its result properties.
 * CreateWeightMeasurement sets the state and timestamps, and sets gross, net and tare values
 * depending on weight status and result state. Those values come from the
 * CreateWeightMeasurementValue overloads, which look up the range resolution from the weighing
 * service and end in one builder that parses the weight string. The method then adds temperature
 * and tolerance profile from the remote weighing service, leveling from the leveling monitor, and
 * GWP approval and reasons from the quality state service. No state is kept between calls apart
 * from the injected services.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Midl;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
	/// <summary>
	/// Implements the <see cref="LabXWeighingService"/>
	/// </summary>
	internal class LabXWeighingProcessService
	{
		private readonly IRemoteWeighingService _remoteWeighingService;
		private readonly IWeighingService _weighingService;
		private readonly IDateTimeAccess _dateTimeAccess;
		private readonly ILevelingMonitor _levelingMonitor;
		private readonly IQualityStateService _qualityStateService;

		/// <summary>
		/// Initializes a new instance of the <see cref="LabXWeighingProcessService"/> class.
		/// </summary>
		public LabXWeighingProcessService(IRemoteWeighingService remoteWeighingService, IWeighingService weighingService,
		                                  IDateTimeAccess dateTimeAccess, ILevelingMonitor levelingMonitor, 
		                                  IQualityStateService qualityStateService)
		{
			_remoteWeighingService = remoteWeighingService.ThrowIfNull("remoteWeighingService");
			_weighingService = weighingService.ThrowIfNull("weighingService");
			_dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
			_levelingMonitor = levelingMonitor.ThrowIfNull("levelingMonitor");
			_qualityStateService = qualityStateService.ThrowIfNull("qualityStateService");
		}

		/// <summary>
		/// Creates the weight measurement based on DAVINCI datatypes.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public WeightMeasurement CreateWeightMeasurement(FullWeightSample weightSample, ResultProperties properties)
		{
			var weightMeasurement = new WeightMeasurement {State = new WeightMeasurementResultState()};
			// The current time is the fallback timestamp, replaced by properties.LocalTimestamp
			// whenever properties are given.
			var weightTimestamp = _dateTimeAccess.Now;
			DateTime? tareTimestamp = null;
			ResultState? resultState = null;

			if (properties != null)
			{
				// An AlibiId of 0 is taken to mean that no alibi entry was written.
				weightMeasurement.WasAlibiEntryWritten = properties.AlibiId != 0;
				weightMeasurement.AlibiId = properties.AlibiId;
				weightTimestamp = properties.LocalTimestamp;
				// A missing tare timestamp stays null; a present one is converted to local time.
				tareTimestamp = properties.TareTimestamp != null ? properties.TareTimestamp.ToDateTime().ToLocalTime() : default(DateTime?);
				resultState = properties.State;
			}

			// With a null sample, no weights or timestamps are set, but the temperature, tolerance
			// profile, leveling and GWP fields below are still filled.
			if (weightSample != null)
			{
				// A sample without a gross value is treated as WeightNotAvailable, so no weights
				// are reported for it.
				var weightStatus = weightSample.GrossValue != null ? weightSample.GrossValue.Status : WeightStatus.WeightNotAvailable;

				weightMeasurement.State.State = LabXValueConverter.ToWeightState(weightStatus);
				weightMeasurement.Timestamp = weightTimestamp.ToRpcDateTime();
				weightMeasurement.TareTimestamp = tareTimestamp.ToRpcDateTime();

				// Weight values are filled in only for WeightOk and Inexact; for any other
				// status the record carries its state and timestamps, but gross, net and tare stay
				// null.
				if (weightStatus == WeightStatus.WeightOk || weightStatus == WeightStatus.Inexact)
				{
					// Value results are only reported when there is no result state or the result state is ok
					bool holdValues = resultState.HasValue && resultState.Value != ResultState.Ok;
					// Gross and net are withheld only when a result state exists and is not Ok: a
					// null state or Ok reports them, while any other state leaves them null.
					weightMeasurement.GrossWeight = holdValues ? null : CreateWeightMeasurementValue(weightSample.GrossValue, weightSample.Properties);
					weightMeasurement.NetWeight = holdValues ? null : CreateWeightMeasurementValue(weightSample.NetValue, weightSample.Properties);
					// Tare is reported even when gross and net are withheld, and it uses its own
					// unit and range index rather than the sample properties.
					weightMeasurement.TareWeight = CreateWeightMeasurementValue(weightSample.TareValue);
					
					if (weightSample.TareValue != null)
					{
						// Pre-tare means the tare was entered by hand (Pretared), not taken
						// from a weighing; with no tare value the flag keeps its default.
						weightMeasurement.State.IsPreTare = (weightSample.TareValue.Status == TareStatus.Pretared);
					}
				}

				if (weightSample.Properties != null)
				{
					// Legal-for-trade and stability are taken from the sample properties whatever
					// the weight status is.
					weightMeasurement.State.IsMeasurementLegalForTradeApproved = weightSample.Properties.Lft.IsLegalForTrade();
					weightMeasurement.State.Stable = weightSample.Properties.Stable;
				}
			}

			// Temperature and tolerance profile come from the remote weighing service on every
			// call, independent of the sample.
			weightMeasurement.State.Temperature =
				_remoteWeighingService.GetSensorValues().GetFirstTemperature().ToRpcDecimal();
			weightMeasurement.ToleranceProfileId =
				_remoteWeighingService.CurrentToleranceProfile.WhenNotNull(x => x.ExternalId.ToRpcGuid(true));

			bool? balanceInLevel = null;

			// When leveling is unavailable, balanceInLevel stays null, OutOfLevel keeps its
			// default, and the null is passed on to the quality check. For example, BalanceInLevel
			// true gives OutOfLevel false.
			if (_levelingMonitor.IsLevelingAvailable)
			{
				balanceInLevel = _levelingMonitor.BalanceInLevel;
				weightMeasurement.State.OutOfLevel = (!balanceInLevel.Value).ToRpcBool();
			}

			// Both arguments may be null here: leveling when it is unavailable, the sample when
			// none was given.
			var resultGwpApprove = _qualityStateService.GetResultGwpApprovedState(balanceInLevel, weightSample);

			weightMeasurement.State.IsMeasurementGwpApproved = resultGwpApprove == GwpApprovedState.Approved;
			// The reason list is built from the quality service's violation details together with
			// the approval state just computed.
			weightMeasurement.State.GwpNokReasons = _qualityStateService.GwpViolationDetails.ToGwpNokReasons(resultGwpApprove).ToArray();

			return weightMeasurement;
		}

		/// <summary>
		/// Creates the weight measurement value based on DAVINCI datatypes.
		/// </summary>
		public WeightMeasurementValue CreateWeightMeasurementValue(TareWeight weight)
		{
			if (weight == null)
			{
				return null;
			}
			// Resolution depends on both the tare unit and its range index.
			return CreateWeightMeasurementValue(weight.Value, weight.Unit, _weighingService.GetUnitRangeResolution(weight.Unit, weight.RangeIndex));
		}

		private WeightMeasurementValue CreateWeightMeasurementValue(RoundedWeight weight, WeightProperties properties)
		{
			// Both arguments are required because the unit comes from the sample properties while
			// the range index comes from the weight.
			if (weight == null || properties == null)
			{
				return null;
			}
			return CreateWeightMeasurementValue(weight.Value, properties.Unit, _weighingService.GetUnitRangeResolution(properties.Unit, weight.RangeIndex));
		}

		private static WeightMeasurementValue CreateWeightMeasurementValue(string weight, WeightUnit unit, decimal resolution)
		{
			if (weight == null)
			{
				return null;
			}

			// The value is parsed from the weight string. Precision is derived from that same
			// string, falling back to 0 when WeightHelper returns null.
			return new WeightMeasurementValue
		   {
				Value = new MassValue
				{
					Value = NumberHelper.ParseDecimalNormalized(weight).ToRpcDecimal(),
					Unit = unit.ToMassUnit()
				},
				Precision = WeightHelper.GetWeightPrecision(weight) ?? 0,
				Resolution = resolution.ToRpcDecimal()
		   };
		}
	}
}
