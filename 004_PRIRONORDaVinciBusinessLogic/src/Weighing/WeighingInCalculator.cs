/*
 * Derives weighing-in values from a configuration: a target weight converted to grams and clamped
 * to plus or minus the maximum weight, lower and upper tolerances in grams, absolute tolerance
 * bounds, the same bounds in the target's own unit, and a start/end range, all bundled into a
 * SmartTracConfiguration. Most values are computed on first read under a single lock and stored in
 * a string-keyed cache. Replacing the configuration, or a PropertyChanged from it, clears the
 * whole cache and raises ConfigurationChanged outside the lock. Getters call one another while
 * holding the lock, which works because C# monitor locks are reentrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
	public class WeighingInCalculator : IWeighingInCalculator
	{
		/// <summary>
		/// When null, target and tolerances are not clamped, and Start, End and
		/// SmartTracConfiguration return null.
		/// </summary>
		private readonly decimal? _maximumWeight;

		private readonly object _lock = new object();

		#region Fields and properties

		/// <summary>
		/// Percent tolerances are clamped into this range before use, e.g. 1500 becomes 1000 and -5
		/// becomes 0.
		/// </summary>
		private readonly Range<decimal> _rangePercentDefinition;

		private IWeighingInConfiguration _configuration;
		/// <summary>
		/// Each property uses one fixed key. A null result is stored too, so later reads return
		/// null without recomputing. The cache is only ever cleared as a whole, never per key.
		/// </summary>
		private volatile IDictionary<string, object> _cache = new Dictionary<string, object>();

		public event EventHandler<EventArgs> ConfigurationChanged;

		public WeighingInCalculator(decimal? maximumWeight)
		{
			_maximumWeight = maximumWeight;
			_rangePercentDefinition = new Range<decimal> { Minimum = 0, Maximum = 1000 };
		}

		public virtual IWeighingInConfiguration Configuration
		{
			get
			{
				lock (_lock)
				{
					return _configuration;
				}
			}
			set
			{
				// Recorded inside the lock so the event can be raised after the lock is released,
				// keeping handlers from running while it is held.
				bool ok = false;
				lock (_lock)
				{
					// Assigning the same instance again changes nothing and raises no event.
					if (_configuration != value)
					{
						if (_configuration != null)
						{
							// Unsubscribing keeps later changes on the old configuration from
							// clearing this cache.
							_configuration.PropertyChanged -= ConfigurationOnPropertyChanged;
						}

						// Cleared before the swap so no value derived from the old configuration
						// survives it.
						_cache.Clear();
						_configuration = value;

						if (value != null)
						{
							value.PropertyChanged += ConfigurationOnPropertyChanged;
						}
						ok = true;
					}
				}
					
				if (ok)
					FireConfigurationChanged();
			}
		}

		public decimal? MaximumWeight
		{
			get { return _maximumWeight; }
		}

		protected object Lock
		{
			get { return _lock; }
		}

		protected IDictionary<string, object> Cache
		{
			get { return _cache; }
		}

		public SmartTracConfiguration SmartTracConfiguration
		{
			get
			{
				lock (_lock)
				{
					decimal? targetWeight = TargetWeight;

					// Returns null without caching anything when there is no target or no maximum
					// weight.
					if (!targetWeight.HasValue || _maximumWeight == null)
						return null;

					if (_cache.ContainsKey("SmartTracConfig"))
						return (SmartTracConfiguration) _cache["SmartTracConfig"];


					// Start, End and TargetWeightInDisplayUnit all yield values whenever
					// TargetWeight and the maximum weight are set, so the .Value reads here have
					// values to read.
					var smartTracConfiguration = new SmartTracConfiguration(State,
						targetWeight.Value,
						TargetWeightInDisplayUnit.Value,
						Start.Value,
						End.Value,
						LowerToleranceAbsolute,
						UpperToleranceAbsolute,
						LowerToleranceAbsoluteInDisplayUnit,
						UpperToleranceAbsoluteInDisplayUnit);
					_cache.Add("SmartTracConfig", smartTracConfiguration);

					return smartTracConfiguration;
				}
			}
		}

		public decimal? TargetWeight
		{
			get
			{
				lock (_lock)
				{
					if (_cache.ContainsKey("TargetWeight"))
						return (decimal?) _cache["TargetWeight"];

					decimal? target = null;
					WeightUnit? unit = TargetUnit;

					if (unit != null && Configuration != null && Configuration.TargetWeight != null)
					{
						decimal weight = Configuration.TargetWeight.Value;
						WeightUnit unit2 = unit.Value;
						// Converts the configured number from its own unit to grams, passing the
						// configuration's custom unit to the conversion.
						weight = unit2.ConvertTo(WeightUnit.Gram, weight, Configuration.CustomUnit).Value;

						// Example with maximum 3000 g: 3500 becomes 3000 and -4000 becomes -3000.
						target = _maximumWeight == null
						         	? weight
						         	: Math.Max(-_maximumWeight.Value, Math.Min(_maximumWeight.Value, weight));
					}

					_cache.Add("TargetWeight", target);

					return target;
				}
			}
		}


		public decimal? TargetWeightInDisplayUnit
		{
			get
			{
				lock (_lock)
				{
					object o;
					if (_cache.TryGetValue("TargetInDisplayUnit", out o))
						return (decimal?) o;

					decimal? target = null;
					WeightUnit? unit = TargetUnit;

					if (unit != null && Configuration != null && Configuration.TargetWeight != null)
					{
						// Returns the configured number unconverted, in its own unit.
						target = Configuration.TargetWeight != null ? Configuration.TargetWeight.Value : (decimal?) null;
					}

					_cache.Add("TargetInDisplayUnit", target);

					return target;
				}
			}
		}

		private WeightUnit? TargetUnit
		{
			get
			{
				lock (_lock)
				{
					if (Configuration == null)
						return null;

					// Not cached, so the unit is read fresh from the configuration each time.
					return Configuration.TargetWeight != null ? Configuration.TargetWeight.Unit : (WeightUnit?) null;
				}
			}
		}


		protected virtual decimal? LowerTolerance
		{
			get
			{
				lock (_lock)
				{
					object o;
					if (_cache.TryGetValue("LowerTolerance", out o))
						return (decimal?)o;

					decimal? lowerPercent = null;

					// A non-null TargetWeight implies a non-null Configuration, so the second
					// check needs no null test.
					if (TargetWeight != null && Configuration.LowerTargetTolerance != null)
					{
						lowerPercent = CalculateTolerance(TargetWeight.Value, Configuration.LowerTargetTolerance.Value, Configuration.LowerTargetTolerance.Unit);
					}

					_cache.Add("LowerTolerance", lowerPercent);

					return lowerPercent;
				}
			}
		}


		protected virtual decimal? UpperTolerance
		{
			get
			{
				lock (_lock)
				{
					object o;
					if (_cache.TryGetValue("UpperTolerance", out o))
						return (decimal?)o;

					decimal? upperPercent = null;
					if (TargetWeight != null && Configuration.UpperTargetTolerance != null)
					{
						upperPercent = CalculateTolerance(TargetWeight.Value, Configuration.UpperTargetTolerance.Value, Configuration.UpperTargetTolerance.Unit);
					}

					_cache.Add("UpperTolerance", upperPercent);

					return upperPercent;
				}
			}
		}


		/// <summary>
		/// Returns a tolerance distance in grams that is never negative, or null when a percent
		/// tolerance is applied to a zero target.
		/// </summary>
		protected decimal? CalculateTolerance(decimal target, decimal tolerance, WeightUnit toleranceUnit)
		{
			if (toleranceUnit == WeightUnit.Percent)
			{
				// A percent of a zero target gives no tolerance, so State does not count this side
				// as set.
				if (target == 0) return null;

				decimal percent = Math.Max(_rangePercentDefinition.Minimum, Math.Min(_rangePercentDefinition.Maximum, tolerance));
				// The clamped percent is applied to the target in grams, and the sign is then
				// dropped so the result is a distance.
				decimal? targetinGram =
					WeightUnit.Gram.CalculatePercent(percent, target, Configuration.CustomUnit, true);

				return targetinGram == null ? (decimal?) null : Math.Abs(targetinGram.Value);
			}
			else
			{
				decimal toleranceinGram =
					toleranceUnit.ConvertTo(WeightUnit.Gram, tolerance, Configuration.CustomUnit).Value;

				// Converted to grams, capped at the maximum weight and floored at zero, e.g. -20 g
				// becomes 0 and 5000 g with maximum 3000 g becomes 3000.
				return Math.Max(0, _maximumWeight == null ? toleranceinGram : Math.Min(_maximumWeight.Value, toleranceinGram));
			}
		}

		#region Public

		/// <summary>
		/// Returns an immutable WeighingInState indicating which information is enough to start the weighing in.
		/// Check Configuration before accessing.
		/// </summary>
		public WeighingInState State
		{
			// Checks in this order: both tolerances, upper only, lower only, then target only.
			get
			{
				lock (_lock)
				{
					if (_configuration == null)
					{
						return WeighingInState.NothingIsSet;
					}

					if (TargetWeight != null)
					{
						bool haveUpper = UpperTolerance != null;
						bool haveLower = LowerTolerance != null;
						if (haveUpper && haveLower) 
							return WeighingInState.TargetAndBothTolerancesAreSet;
						else if (haveUpper) 
							return WeighingInState.TargetAndUpperToleranceAreSet;
						else if(haveLower)
							return WeighingInState.TargetAndLowerToleranceAreSet;

						return WeighingInState.TargetIsSet;
					}
					return WeighingInState.NothingIsSet;
				}
			}
		}

		/// <summary>
		/// In order for this method to work, a target weight must be set.
		/// </summary>
		public bool? IsWeightInTolerance(decimal weight)
		{
			lock (_lock)
			{
				// Bounds are inclusive. For TargetIsSet and NothingIsSet there is no bound to
				// test, so the method returns null. Example: target 500 g with lower tolerance 10
				// g accepts 490 g and above.
				switch (State)
				{
					case WeighingInState.TargetAndLowerToleranceAreSet:
						return LowerToleranceAbsolute <= weight;
					case WeighingInState.TargetAndUpperToleranceAreSet:
						return weight <= UpperToleranceAbsolute;
					case WeighingInState.TargetAndBothTolerancesAreSet:
						return LowerToleranceAbsolute <= weight && weight <= UpperToleranceAbsolute;
				}

				return null;
			}
		}

		/// <summary>
		/// In order for this method to work, a target weight must be set.
		/// </summary>
		public bool? IsWeightInTolerance(decimal weight, WeightUnit unit)
		{
			lock (_lock)
			{
				// Tolerances are held in grams, so the weight is converted before comparing.
				return IsWeightInTolerance(ConvertNetWeightToGram(weight, unit));
			}
		}

		protected decimal ConvertNetWeightToGram(decimal weight, WeightUnit unit)
		{
			if (unit == WeightUnit.Gram)
				return weight;

			// With no configuration, a null custom unit is passed to the conversion.
			CustomUnitDefinition customUnit = Configuration != null ? Configuration.CustomUnit : null;

			return unit.ConvertTo(WeightUnit.Gram, weight, customUnit).Value;
		}

		public void ClearCache()
		{
			lock(_lock)
				_cache.Clear();

			// Also reached through the configuration's PropertyChanged, so listeners hear about
			// property edits as well as about replacement.
			FireConfigurationChanged();
		}


		#endregion Public

		#endregion Fields and properties

		

		#region Tolerances

		/// <summary>
		/// TargetWeight must not be null
		/// </summary>
		public decimal? LowerToleranceAbsolute
		{
			get
			{
				lock (_lock)
				{
					decimal? target = TargetWeight;
					decimal? lower = LowerTolerance;

					// Not cached itself, but rebuilt from cached parts, e.g. target 500 g minus
					// lower 10 g gives 490 g.
					return target.HasValue && lower.HasValue ? target - lower : (decimal?) null;
				}
			}
		}

		/// <summary>
		/// TargetWeight must not be null
		/// </summary>
		public decimal? UpperToleranceAbsolute
		{
			get
			{
				lock (_lock)
				{
					decimal? target = TargetWeight;
					decimal? upper = UpperTolerance;

					return target.HasValue && upper.HasValue ? target + upper : (decimal?)null;
				}
			}
		}

		/// <summary>
		/// TargetWeight must not be null
		/// </summary>
		public decimal? LowerToleranceAbsoluteInDisplayUnit
		{
			get
			{
				lock (_lock)
				{
					object o;
					if (_cache.TryGetValue("LowerToleranceAbsoluteInDisplayUnit", out o))
						return (decimal?)o;

					decimal? lower = null;
					// Converts the gram bound back into the target's configured unit so it matches
					// TargetWeightInDisplayUnit.
					if (Configuration.TargetWeight != null)
					{
						if (LowerToleranceAbsolute != null)
						{
							lower = WeightUnit.Gram.ConvertTo(Configuration.TargetWeight.Unit, LowerToleranceAbsolute, Configuration.CustomUnit);
						}
					}

					_cache.Add("LowerToleranceAbsoluteInDisplayUnit", lower);

					return lower;
				}
			}
		}

		/// <summary>
		/// TargetWeight must not be null
		/// </summary>
		public decimal? UpperToleranceAbsoluteInDisplayUnit
		{
			get
			{
				lock (_lock)
				{
					object o;
					if (_cache.TryGetValue("UpperToleranceAbsoluteInDisplayUnit", out o))
						return (decimal?)o;

					decimal? upper = null;
					if (Configuration.TargetWeight != null)
					{
						if (UpperToleranceAbsolute != null)
						{
							upper = WeightUnit.Gram.ConvertTo(Configuration.TargetWeight.Unit, UpperToleranceAbsolute, Configuration.CustomUnit);
						}
					}

					_cache.Add("UpperToleranceAbsoluteInDisplayUnit", upper);

					return upper;
				}
			}
		}

		#endregion Tolerances

		#region Start/End


		public decimal? Start
		{
			get
			{
				lock (_lock)
				{
					decimal? target = TargetWeight;
					// Checked before the cache lookup, so a null result here is never cached.
					if (target == null || _maximumWeight == null)
						return null;

					object o;
					if (_cache.TryGetValue("Start", out o))
						return (decimal?) o;

					decimal? lowerTolerance = LowerTolerance;

					decimal start;
					// With a lower tolerance, Start is ten tolerances below the target: 500 g and
					// 10 g give 400 g. Without one, it is 90% of a positive target (500 to 450),
					// 110% of a negative one (-500 to -550), or -10% of the maximum for a zero
					// target (3000 to -300).
					if (lowerTolerance != null && lowerTolerance.Value != 0)
					{
						if (lowerTolerance < 0)
						{
							// CalculateTolerance never returns a negative value, so this branch
							// can only be reached through an override of the virtual
							// LowerTolerance.
							throw new NotSupportedException("Only positive relative lower tolerances supported");
						}

						start = target.Value - 10 * lowerTolerance.Value;
					}
					else if (target.Value > 0)
					{
						start = 0.9m*target.Value;
					}
					else if (target.Value < 0)
					{
						start = 1.1m*target.Value;
					}
					else
					{
						start = 0.1m*-_maximumWeight.Value;
					}

					// Clamped only from below, at minus the maximum weight.
					if (start < -_maximumWeight.Value)
					{
						start = -_maximumWeight.Value;
					}

					_cache.Add("Start", start);
					return start;
				}
			}
		}

		public decimal? End
		{
			get
			{
				lock (_lock)
				{
					decimal? target = TargetWeight;
					if (target == null || _maximumWeight == null)
						return null;

					object o;
					if (_cache.TryGetValue("End", out o))
						return (decimal?) o;

					decimal? upperTolerance = UpperTolerance;

					decimal end;
					// Mirrors Start: target 500 g with upper tolerance 10 g gives 600 g. Without a
					// tolerance, 500 gives 550, -500 gives -450, and a zero target gives 300 with
					// maximum 3000 g.
					if (upperTolerance != null && upperTolerance.Value != 0)
					{
						if (upperTolerance < 0)
						{
							throw new NotSupportedException("Only positive relative upper tolerances supported");
						}

						end = target.Value + 10 * upperTolerance.Value;
					}
					else if (target.Value > 0)
					{
						end = 1.1m * target.Value;
					}
					else if (target.Value < 0)
					{
						end = 0.9m * target.Value;
					}
					else
					{
						end = 0.1m * _maximumWeight.Value;
					}

					// Clamped only from above, at the maximum weight.
					if (end > _maximumWeight.Value)
					{
						end = _maximumWeight.Value;
					}

					_cache.Add("End", end);
					return end;
				}
			}

		}

		#endregion Start/End


		#region Events

		private void ConfigurationOnPropertyChanged(object sender, EventArgs args)
		{
			// Any property change on the current configuration discards every cached value and
			// raises ConfigurationChanged.
			ClearCache();
		}

		private void FireConfigurationChanged()
		{
			// Copying the delegate first means an unsubscribe between the null check and the call
			// cannot leave it null.
			var handler = ConfigurationChanged;
			if (handler != null)
				handler(this, new EventArgs());
		}

		#endregion
	}
}
