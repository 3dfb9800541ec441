/*
 * Builds dosing processes and reservation handlers by handing work to an injected factory, after
 * turning the caller's weight tolerances into percentages the dosing algorithm accepts. The public
 * CreateDosingProcess overloads fill in fixed defaults and all pass into one private overload.
 * That overload converts the target to grams, converts absolute tolerances to a percent of the
 * target, clamps them and packs everything into DosingProcessParameters for the factory. The only
 * state is the factory reference, which is shared by every call.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
	public class DosingProcessCreator
	{
		readonly IDosingProcessFactory _dosingProcessFactory;

		/// <summary>
		/// ParameterHelper.ThrowIfNull checks the factory, and the result is kept for every later
		/// call, so nothing else in the class checks it again.
		/// </summary>
		public DosingProcessCreator(IDosingProcessFactory dosingProcessFactory)
		{
			_dosingProcessFactory = ParameterHelper.ThrowIfNull(dosingProcessFactory, "dosingProcessFactory");
		}

		/// <summary>
		/// Passes straight to the factory; no tolerance or weight handling applies here.
		/// </summary>
		public ReservationHandlers CreateReservationHandlers(DosingHeadType dosingHeadType, Guid dosingHeadId)
		{
			return _dosingProcessFactory.CreateReservationHandlers(dosingHeadType, dosingHeadId);
		}

		public PRIRONOR.DaVinci.Base.Process.IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessType processType, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance, AntistaticConfiguration antistaticConfiguration, bool concludingHome, bool openAutoDoorsWhenFinished, DosingLiftAction abortDosingLiftAction, DosingPositionConfiguration positionConfiguration, DosingHeadType dosingHeadType, Guid headId, bool suppressAlibiId)
		{
			// Passes no persistence callbacks and no reservation handlers, keeps static-charge
			// abort and last-vial-detect position off, and marks the initiator as not external.
			return CreateDosingProcess(processType, targetWeight, lowerTolerance, upperTolerance, antistaticConfiguration, false, concludingHome, openAutoDoorsWhenFinished, false, abortDosingLiftAction, positionConfiguration, dosingHeadType, headId, null, null, null, null, suppressAlibiId, false);
		}

		public PRIRONOR.DaVinci.Base.Process.IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessType processType, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance, AntistaticConfiguration antistaticConfiguration, bool concludingHome, bool openAutoDoorsWhenFinished, DosingLiftAction abortDosingLiftAction, DosingPositionConfiguration positionConfiguration, DosingHeadType dosingHeadType, Guid headId, PersistDosingResult persistDosingResult, PersistFailedDosing persistFailedDosing, PersistFailedTaring persistFailedTaring, bool suppressAlibiId)
		{
			// Same defaults as the overload above, but forwards the three persistence delegates.
			return CreateDosingProcess(processType, targetWeight, lowerTolerance, upperTolerance, antistaticConfiguration, false, concludingHome, openAutoDoorsWhenFinished, false, abortDosingLiftAction, positionConfiguration, dosingHeadType, headId, persistDosingResult, persistFailedDosing, persistFailedTaring, null, suppressAlibiId, false);
		}

		/// <summary>
		/// The seventh bool here is useLastVialDetectPositionIfVialDetectIsEnabled, not
		/// openAutoDoorsWhenFinished as in the overload above, so callers must match the signature
		/// carefully. Doors are always set to open when finished.
		/// </summary>
		public PRIRONOR.DaVinci.Base.Process.IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessType processType, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance, AntistaticConfiguration antistaticConfiguration, bool concludingHome, bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingLiftAction abortDosingLiftAction, DosingPositionConfiguration positionConfiguration, DosingHeadType dosingHeadType, Guid headId, PersistDosingResult persistDosingResult, PersistFailedDosing persistFailedDosing, PersistFailedTaring persistFailedTaring, ReservationHandlers reservationHandlers, bool suppressAlibiId)
		{
			return CreateDosingProcess(processType, targetWeight, lowerTolerance, upperTolerance, antistaticConfiguration, false, concludingHome, true, useLastVialDetectPositionIfVialDetectIsEnabled, abortDosingLiftAction, positionConfiguration, dosingHeadType, headId, persistDosingResult, persistFailedDosing, persistFailedTaring, reservationHandlers, suppressAlibiId, false);
		}

		/// <summary>
		/// Only overload that sets initiatorIsExternalSystem to true and lets the caller choose
		/// abortStaticChargeDetectionIfFailed; it passes no persistence callbacks or reservation
		/// handlers.
		/// </summary>
		public PRIRONOR.DaVinci.Base.Process.IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessType processType, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance, AntistaticConfiguration antistaticConfiguration, bool abortStaticChargeDetectionIfFailed, bool concludingHome, bool openAutoDoorsWhenFinished, DosingLiftAction abortDosingLiftAction, DosingPositionConfiguration positionConfiguration, DosingHeadType dosingHeadType, Guid headId, bool suppressAlibiId)
		{
			return CreateDosingProcess(processType, targetWeight, lowerTolerance, upperTolerance, antistaticConfiguration, abortStaticChargeDetectionIfFailed, concludingHome, openAutoDoorsWhenFinished, false, abortDosingLiftAction, positionConfiguration, dosingHeadType, headId, null, null, null, null, suppressAlibiId, true);
		}

		PRIRONOR.DaVinci.Base.Process.IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessType processType, Weight targetWeight, Weight lowerTolerance, Weight upperTolerance, AntistaticConfiguration antistaticConfiguration, bool abortStaticChargeDetectionIfFailed, bool concludingHome, bool openAutoDoorsWhenFinished, bool useLastVialDetectPositionIfVialDetectIsEnabled, DosingLiftAction abortDosingLiftAction, DosingPositionConfiguration positionConfiguration, DosingHeadType dosingHeadType, Guid headId, PersistDosingResult persistDosingResult, PersistFailedDosing persistFailedDosing, PersistFailedTaring persistFailedTaring, ReservationHandlers reservationHandlers, bool suppressAlibiId, bool initiatorIsExternalSystem)
		{
			decimal lowerAlgoToleranceInPercent, upperAlgoToleranceInPercent;
			// The target is expressed in grams once, so the percent conversion below divides grams
			// by grams whatever unit the caller used.
			decimal targetWeightInG = targetWeight.ConvertTo(WeightUnit.Gram).Value;
			// A null tolerance stays null here and is only replaced by the 10% default inside
			// GetDosingAlgorithmTolerances.
			decimal? lowerToleranceInPercent = ConvertAbsoluteToleranceToPercentIfNecessary(targetWeightInG, lowerTolerance);
			decimal? upperToleranceInPercent = ConvertAbsoluteToleranceToPercentIfNecessary(targetWeightInG, upperTolerance);
			GetDosingAlgorithmTolerances(lowerToleranceInPercent, upperToleranceInPercent, out lowerAlgoToleranceInPercent, out upperAlgoToleranceInPercent);

			// The tolerances arrive already clamped and in percent; the two literal false
			// arguments are the same for every caller of this class.
			var dosingProcessParameters = new DosingProcessParameters(
				processType, targetWeightInG, lowerAlgoToleranceInPercent, upperAlgoToleranceInPercent, concludingHome, openAutoDoorsWhenFinished, false, 
				initiatorIsExternalSystem, false, useLastVialDetectPositionIfVialDetectIsEnabled, 
				abortDosingLiftAction, positionConfiguration, antistaticConfiguration, abortStaticChargeDetectionIfFailed, 
				dosingHeadType, headId, persistDosingResult, persistFailedDosing, persistFailedTaring, 
				reservationHandlers, suppressAlibiId);

			var process = _dosingProcessFactory.CreateDosingProcess(dosingProcessParameters);
			return process;
		}

		/// <summary>
		/// Clamps both tolerances into the algorithm's range and then fills in defaults. For
		/// example, a lower tolerance of 55 becomes 40, while -5 passes unchanged because there is
		/// no lower bound on it. An upper tolerance of 55 becomes 40, and 0.05 or -2 becomes 0.1. A
		/// missing value on either side becomes 10.
		/// </summary>
		static void GetDosingAlgorithmTolerances(decimal? lowerToleranceInPercent, decimal? upperToleranceInPercent, out decimal lowerAlgoToleranceInPercent, out decimal upperAlgoToleranceInPercent)
		{
			// -40% is the max tolerance supported by the algorithm, so set it to -40% if the user has tried to set it larger (allowing more to the left)
			if (lowerToleranceInPercent.HasValue && lowerToleranceInPercent.Value > 40)
			{
				lowerToleranceInPercent = 40;
			}

			if (upperToleranceInPercent.HasValue)
			{
				// +40% is the max tolerance supported by the algorithm, so set it to +40% if the user has tried to set it larger (allowing more to the right)
				if (upperToleranceInPercent.Value > 40)
				{
					upperToleranceInPercent = 40;
				}

				// +0.1% is the minimum tolerance on the right supported by the algorithm, so set it to +0.1% if the user has tried to set it smaller or negative (restricting more to the right)
				else if (upperToleranceInPercent.Value < .1M)
				{
					upperToleranceInPercent = .1M;
				}
			}

			// Defaults are applied after clamping, and 10 lies inside both ranges, so the result
			// is the same as clamping it.
			if (!lowerToleranceInPercent.HasValue)
			{
				lowerToleranceInPercent = 10;
			}
			if (!upperToleranceInPercent.HasValue)
			{
				upperToleranceInPercent = 10;
			}

			// Both outputs always carry a value at this point, so reading .Value cannot fail.
			lowerAlgoToleranceInPercent = lowerToleranceInPercent.Value;
			upperAlgoToleranceInPercent = upperToleranceInPercent.Value;
		}

		/// <summary>
		/// Returns null for a missing tolerance and a percent tolerance as given. Any other unit is
		/// converted to grams and divided by the target in grams. With an absolute tolerance, a
		/// target of zero makes the decimal division throw DivideByZeroException.
		/// </summary>
		static decimal? ConvertAbsoluteToleranceToPercentIfNecessary(decimal targetWeightInG, Weight tolerance)
		{
			if (tolerance == null)
			{
				return null;
			}
			decimal toleranceInP = tolerance.Value;
			if (tolerance.Unit != WeightUnit.Percent)
			{
				// convert abolute tolerance value to % value
				decimal toleranceInG = tolerance.ConvertTo(WeightUnit.Gram).Value;
				// Example: target 200 g and tolerance 5 mg give 0.005 / 200 * 100 = 0.0025%. As an
				// upper tolerance this is then raised to 0.1% by the clamp.
				toleranceInP = toleranceInG / targetWeightInG * 100;
			}
			return toleranceInP;
		}
	}
}
