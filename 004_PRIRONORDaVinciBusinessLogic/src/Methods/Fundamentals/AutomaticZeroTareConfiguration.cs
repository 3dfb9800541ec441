/*
 * Immutable settings for automatic zero, automatic tare and pre-tare. Tare is either an automatic
 * threshold or a fixed pre-tare weight, and the constructor forbids both at once. TareMode and
 * AutomaticZero are derived from the stored weights. Each Change method returns a new instance
 * when the value differs by Weight's == operator, and the same instance otherwise. Setting one
 * kind of tare clears the other, so a change can never trip the constructor's exception.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{

	public class AutomaticZeroTareConfiguration
	{
		public AutomaticZeroTareConfiguration(IEnumerable<TareMode> availableTareModes, Weight automaticTareThreshold, Weight automaticZeroThreshold, Weight preTareWeight)
		{
			if (automaticTareThreshold != null && preTareWeight != null)
			{
				throw new ArgumentException("One of automaticTareThreshold or preTareWeight must be null.");
			}
			AvailableTareModes = availableTareModes;
			AutomaticTareThreshold = automaticTareThreshold;
			AutomaticZeroThreshold = automaticZeroThreshold;
			PreTareWeight = preTareWeight;
		}

		public IEnumerable<TareMode> AvailableTareModes
		{
			get;
			private set;
		}

		public Weight AutomaticTareThreshold
		{
			get;
			private set;
		}

		public AutomaticZeroTareConfiguration ChangeAutomaticTareThreshold(Weight newAutomaticTareThreshold)
		{
			if (newAutomaticTareThreshold == AutomaticTareThreshold)
			{
				return this;
			}
			else
			{
				// Pre-tare is passed as null, so the new instance holds only the tare threshold.
				// For example, with pre-tare set, ChangeAutomaticTareThreshold(null) finds null
				// equal to the current null threshold and returns this, so the pre-tare is kept.
				var result = new AutomaticZeroTareConfiguration(AvailableTareModes, newAutomaticTareThreshold, AutomaticZeroThreshold, null);
				return result;
			}
		}

		public bool AutomaticZero
		{
			get
			{
				// A threshold whose value is 0 counts as off, the same as a null threshold.
				if (AutomaticZeroThreshold != null && AutomaticZeroThreshold.Value > 0)
					return true;
				else
					return false;
			}
		}

		public Weight AutomaticZeroThreshold
		{
			get;
			private set;
		}

		public AutomaticZeroTareConfiguration ChangeAutomaticZeroThreshold(Weight newAutomaticZeroThreshold)
		{
			if (newAutomaticZeroThreshold == AutomaticZeroThreshold)
			{
				return this;
			}
			else
			{
				var result = new AutomaticZeroTareConfiguration(AvailableTareModes, AutomaticTareThreshold, newAutomaticZeroThreshold, PreTareWeight);
				return result;
			}
		}

		public Weight PreTareWeight
		{
			get;
			private set;
		}

		public AutomaticZeroTareConfiguration ChangePreTareWeight(Weight newPreTareWeight)
		{
			if (newPreTareWeight == PreTareWeight)
			{
				return this;
			}
			else
			{
				// The tare threshold is cleared here, mirroring the way
				// ChangeAutomaticTareThreshold clears pre-tare.
				var result = new AutomaticZeroTareConfiguration(AvailableTareModes, null, AutomaticZeroThreshold, newPreTareWeight);
				return result;
			}
		}

		public TareMode TareMode
		{
			get
			{
				var result = TareMode.NoTare;

				if (AutomaticTareThreshold != null)
				{
					result = TareMode.AutomaticTare;
				}

				// This is checked last, so PreTare would win, although the constructor prevents
				// both from being set.
				if (PreTareWeight != null)
				{
					result = TareMode.PreTare;
				}

				return result;
			}
		}

		public AutomaticZeroTareConfiguration ChangeTareModeToNoTare()
		{
			if (TareMode == TareMode.NoTare)
			{
				return this;
			}
			else
			{
				var result = new AutomaticZeroTareConfiguration(AvailableTareModes, null, AutomaticZeroThreshold, null);
				return result;
			}
		}
	}
}
