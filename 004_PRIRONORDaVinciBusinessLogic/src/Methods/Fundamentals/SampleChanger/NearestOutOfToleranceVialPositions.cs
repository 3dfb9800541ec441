/*
 * Finds, on a circular sample changer with 31 slots, the nearest out-of-tolerance vial position on
 * each side of the vial at the take-out point. Create checks both positions, derives the take-out
 * vial from the changer position plus the take-out offset, and drops that vial from the
 * candidates. It then picks a neighbour in each direction, using the two distance helpers only
 * when exactly one candidate is left. The result is immutable and also exposes the full sorted,
 * de-duplicated position list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
	public class NearestOutOfToleranceVialPositions
	{
		/// <summary>
		/// Valid positions are 0..30, and every position calculation below wraps modulo this count.
		/// </summary>
		private const int NumberOfSampleChangerPositions = 31;

		public static NearestOutOfToleranceVialPositions Create(int currentSampleChangerPosition, int takeOutPosition, IEnumerable<int> outOfTolerancePositions)
		{
			if (currentSampleChangerPosition < 0 || currentSampleChangerPosition >= NumberOfSampleChangerPositions)
			{
				throw new ArgumentOutOfRangeException("currentSampleChangerPosition", "Expecting value in rage of 0-{0}".FormatInvariant(NumberOfSampleChangerPositions - 1));
			}

			if (takeOutPosition < 0 || takeOutPosition >= NumberOfSampleChangerPositions)
			{
				throw new ArgumentOutOfRangeException("takeOutPosition", "Expecting value in rage of 0-{0}".FormatInvariant(NumberOfSampleChangerPositions - 1));
			}

			// Duplicates are removed and the positions sorted ascending, which the neighbour
			// search below relies on. This array still contains the take-out vial and is what
			// OutOfTolerancePositions returns.
			var sortedOutOfTolerancePositions = outOfTolerancePositions.ThrowIfNull("outOfTolerancePosition").Distinct().OrderBy(position => position).ToArray();
			var currentTakeOutVialPosition = CalculateSampleChangerTakeOutVialPosition(currentSampleChangerPosition, takeOutPosition);
			// The vial already at the take-out point is not a target and is excluded. With
			// positions {4, 9} and take-out vial 4, only 9 remains.
			var availableSampleChangerVialPositions = sortedOutOfTolerancePositions.Except(new[]
			{
				currentTakeOutVialPosition,
			}).ToArray();

			// No candidate is left, so both directions are null.
			if (availableSampleChangerVialPositions.Length == 0)
			{
				return new NearestOutOfToleranceVialPositions(sortedOutOfTolerancePositions, null, null);
			}

			// A single candidate goes to one direction only, chosen by the shorter travel; a tie
			// goes counterclockwise. Example: current 2, offset 3 (take-out vial 5), candidate 8
			// gives clockwise (2-8+31+3)%31 = 28 and counterclockwise (8+31-2-3)%31 = 3, so 8
			// becomes NearestCounterclockwise.
			if (availableSampleChangerVialPositions.Length == 1)
			{
				var singleAvailableSampleChangerVialPosition = availableSampleChangerVialPositions.Single();
				var clockwiseSampleChangerTakeOutDistance = CalculateSampleChangerTakeOutDistance(currentSampleChangerPosition, takeOutPosition, MoveDirection.Clockwise, singleAvailableSampleChangerVialPosition);
				var counterclockwiseSampleChangerTakeOutDistance = CalculateSampleChangerTakeOutDistance(currentSampleChangerPosition, takeOutPosition, MoveDirection.Counterclockwise, singleAvailableSampleChangerVialPosition);

				if (clockwiseSampleChangerTakeOutDistance < counterclockwiseSampleChangerTakeOutDistance)
				{
					return new NearestOutOfToleranceVialPositions(sortedOutOfTolerancePositions, singleAvailableSampleChangerVialPosition, null);
				}

				return new NearestOutOfToleranceVialPositions(sortedOutOfTolerancePositions, null, singleAvailableSampleChangerVialPosition);
			}

			// Walking the ascending list backwards finds the largest candidate below the take-out
			// vial. The int? cast lets FirstOrDefault return null instead of 0, which is a valid
			// position.
			var vialPositionsSmallerThanCurrentReversed = availableSampleChangerVialPositions.Reverse().Select(x => (int?)x).ToList();
			var nearestSmallerVialPositionOrDefault = vialPositionsSmallerThanCurrentReversed.FirstOrDefault(x => x < currentTakeOutVialPosition);

			if (nearestSmallerVialPositionOrDefault == null)
			{
				// wrap around
				nearestSmallerVialPositionOrDefault = vialPositionsSmallerThanCurrentReversed.First();
			}

			var vialPositionsLargerThanCurrent = availableSampleChangerVialPositions.Select(x => (int?)x).ToList();
			var nearestLargerVialVialPositionOrDefault = vialPositionsLargerThanCurrent.FirstOrDefault(x => x > currentTakeOutVialPosition);

			if (nearestLargerVialVialPositionOrDefault == null)
			{
				// wrap around
				nearestLargerVialVialPositionOrDefault = vialPositionsLargerThanCurrent.First();
			}
			// The smaller neighbour fills the clockwise slot and the larger one fills
			// counterclockwise. Example: candidates {3, 10, 20} with take-out vial 12 give 10 and
			// 20. With take-out vial 25 there is no larger value, so counterclockwise wraps to 3.
			return new NearestOutOfToleranceVialPositions(sortedOutOfTolerancePositions, nearestSmallerVialPositionOrDefault, nearestLargerVialVialPositionOrDefault);
		}

		/// <summary>
		/// Places the take-out offset on the ring; for example, position 25 with offset 10 gives 35
		/// % 31 = 4.
		/// </summary>
		private static int CalculateSampleChangerTakeOutVialPosition(int currentSampleChangerPosition, int takeOutPosition)
		{
			return checked((currentSampleChangerPosition + takeOutPosition) % NumberOfSampleChangerPositions);
		}

		/// <summary>
		/// Counts steps between the take-out vial and the target vial. The clockwise count runs
		/// down from the take-out vial and the counterclockwise count runs up toward the vial.
		/// </summary>
		private static int CalculateSampleChangerTakeOutDistance(int currentSampleChangerPosition, int takeOutPosition, MoveDirection moveDirection, int vialPosition)
		{
			switch (moveDirection)
			{
				case MoveDirection.Clockwise:
					return checked((currentSampleChangerPosition - vialPosition + NumberOfSampleChangerPositions + takeOutPosition) % NumberOfSampleChangerPositions);
				case MoveDirection.Counterclockwise:
					return checked((vialPosition + NumberOfSampleChangerPositions - currentSampleChangerPosition - takeOutPosition) % NumberOfSampleChangerPositions);
				default:
					throw new InvalidOperationException("Unexpected move direction " + moveDirection);
			}
		}

		private readonly int[] _outOfTolerancePositions;

		private NearestOutOfToleranceVialPositions(int[] outOfTolerancePositions, int? nearestClockwise, int? nearestCounterclockwise)
		{
			_outOfTolerancePositions = outOfTolerancePositions.ThrowIfNull("outOfTolerancePositions");
			NearestClockwise = nearestClockwise;
			NearestCounterclockwise = nearestCounterclockwise;
		}

		/// <summary>
		/// Returns the stored array itself, including the take-out vial if it was out of tolerance.
		/// </summary>
		public IEnumerable<int> OutOfTolerancePositions
		{
			get
			{
				return _outOfTolerancePositions;
			}
		}

		public int? NearestClockwise { get; private set; }

		public int? NearestCounterclockwise { get; private set; }
	}
}
