/*
 * Carries one result of an absolute-position move as raw RPC data: node identifier, index, the
 * MtRpc status and a float position. All values are fixed at construction.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class MoveToAbsolutePositionResultReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Status uses the MtRpc enum and position stays a float, unlike
		/// MoveToAbsolutePositionResult, which holds the domain status and a decimal.
		/// </summary>
		public MoveToAbsolutePositionResultReceivedEventArgs(byte nodeIdentifier, byte index, MtRpc.Engineering.MoveToAbsolutePositionStatus status, float position)
		{
			NodeIdentifier = nodeIdentifier;
			Index = index;
			Status = status;
			Position = position;
		}

		public byte NodeIdentifier
		{
			get;
			private set;
		}

		public byte Index
		{
			get;
			private set;
		}

		public MtRpc.Engineering.MoveToAbsolutePositionStatus Status
		{
			get;
			private set;
		}

		public float Position
		{
			get;
			private set;
		}
	}
}
