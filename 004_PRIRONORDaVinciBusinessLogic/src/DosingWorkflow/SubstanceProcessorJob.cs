/*
 * Describes one job for the substance processor: an id, a target weight with lower and upper
 * tolerances, and an optional sample position, all fixed at construction.
 */
using System;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
public class SubstanceProcessorJob
	{
		/// <summary>
		/// Delegates to the full constructor with a null sample position, so jobs built this way
		/// report no sample position.
		/// </summary>
		public SubstanceProcessorJob(Guid id,
									 Weight targetWeight,
									 Weight lowerTolerance,
									 Weight upperTolerance) :
			this(id, targetWeight, lowerTolerance, upperTolerance, null)
		{ }
		public SubstanceProcessorJob(Guid id,
									 Weight targetWeight,
									 Weight lowerTolerance,
									 Weight upperTolerance,
									 int? samplePosition)
		{
			Id = id;
			TargetWeight = targetWeight;
			LowerTolerance = lowerTolerance;
			UpperTolerance = upperTolerance;
			SamplePosition = samplePosition;
		}

		public Guid Id { get; private set; }
		public Weight TargetWeight { get; private set; }
		public Weight LowerTolerance { get; private set; }
		public Weight UpperTolerance { get; private set; }
		public int? SamplePosition { get; private set; }
	}
}
