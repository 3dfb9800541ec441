/*
 * Holds one min-weigh setup (three modes, the zero-drift flag and a set of limits) and gives it
 * value equality, so equal setups compare and hash alike.
 */
using System;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.QualityManagement;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
	public class MinWeighValues
	{
		public WeighingMode WeighingMode { get; set; }
		public ValueReleaseMode ValueReleaseMode { get; set; }
		public EnvironmentMode EnvironmentMode { get; set; }
		public bool AutomaticZeroDrift { get; set; }
		public IMinWeighLimits MinWeighLimits { get; set; }

		public bool Equals(MinWeighValues values)
		{
			if (ReferenceEquals(values, null))
				return false;
			
			// MinWeighLimits is dereferenced on this side, so it must be non-null; the limits
			// decide their own equality.
			return MinWeighLimits.Equals(values.MinWeighLimits) && WeighingMode == values.WeighingMode && ValueReleaseMode == values.ValueReleaseMode && EnvironmentMode == values.EnvironmentMode && AutomaticZeroDrift == values.AutomaticZeroDrift;
		}

		public override bool Equals(object obj)
		{
			// A non-MinWeighValues argument becomes null through the as cast, so this returns
			// false.
			return Equals(obj as MinWeighValues);
		}

		public override int GetHashCode()
		{
			int hash = 17; 
			// Mixes the same five fields Equals compares, keeping equal instances' hashes equal.
			hash = hash * 23 + MinWeighLimits.GetHashCode(); 
			hash = hash * 23 + WeighingMode.GetHashCode();
			hash = hash * 23 + ValueReleaseMode.GetHashCode(); 
			hash = hash * 23 + EnvironmentMode.GetHashCode();
			hash = hash * 23 + AutomaticZeroDrift.GetHashCode();
			
			return hash;
		}
	}
}
