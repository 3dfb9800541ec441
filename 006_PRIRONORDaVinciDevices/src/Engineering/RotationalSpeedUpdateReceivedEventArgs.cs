/*
 * Carries one rotational speed update as raw RPC data: an index, the MtRpc rotation status and a
 * float speed, all fixed at construction.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class RotationalSpeedUpdateReceivedEventArgs : EventArgs
	{
		public RotationalSpeedUpdateReceivedEventArgs(byte index, MtRpc.Engineering.RotationStatus status, float rotationalSpeed)
		{
			Index = index;
			Status = status;
			RotationalSpeed = rotationalSpeed;
		}

		public byte Index
		{
			get;
			private set;
		}

		public MtRpc.Engineering.RotationStatus Status
		{
			get;
			private set;
		}

		public float RotationalSpeed
		{
			get;
			private set;
		}
	}
}
