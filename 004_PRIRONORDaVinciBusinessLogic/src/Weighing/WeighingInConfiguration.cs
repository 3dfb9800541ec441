/*
 * Mutable holder for a weighing-in target weight, an upper and a lower tolerance and a custom unit
 * definition, reporting changes through INotifyPropertyChanged. Values come either from the
 * setters or from the copy constructor, which reads another IWeighingInConfiguration. Equality and
 * the hash code are both built from the same four fields, so two instances whose fields match
 * compare equal and hash alike.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class WeighingInConfiguration : IWeighingInConfiguration, INotifyPropertyChanged
    {
        private Weight _targetWeight;
        private Weight _upperTargetTolerance;
        private Weight _lowerTargetTolerance;
        private CustomUnitDefinition _customUnit;

        public WeighingInConfiguration()
        {            
        }

        /// <summary>
        /// Assigns the source's four values straight to the fields, so no PropertyChanged event is
        /// raised while copying; a null configuration throws when its first property is read.
        /// </summary>
        public WeighingInConfiguration(IWeighingInConfiguration configuration)
        {
            _targetWeight = configuration.TargetWeight;
            _upperTargetTolerance = configuration.UpperTargetTolerance;
            _lowerTargetTolerance = configuration.LowerTargetTolerance;
            _customUnit = configuration.CustomUnit;
        }

        public Weight TargetWeight
        {
            get { return _targetWeight; }
            set
            {
                // An equal value raises no PropertyChanged event.
                if (_targetWeight != value)
                {
                    _targetWeight = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TargetWeight"));
                }
            }
        }

        public Weight UpperTargetTolerance
        {
            get { return _upperTargetTolerance; }
            set
            {
                if (_upperTargetTolerance != value)
                {
                    _upperTargetTolerance = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UpperTargetTolerance"));
                }
            }
        }

        public Weight LowerTargetTolerance
        {
            get { return _lowerTargetTolerance; }
            set
            {
                if (_lowerTargetTolerance != value)
                {
                    _lowerTargetTolerance = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LowerTargetTolerance"));
                }
            }
        }

        public CustomUnitDefinition CustomUnit
        {
            get
            {
                return _customUnit;
            }
            set
            {
                // Unlike the three weight setters, this one has no equality check, so assigning
                // the current value again still raises PropertyChanged.
                _customUnit = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CustomUnit"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Reading the delegate into a local first means a handler removed between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected bool Equals(WeighingInConfiguration other)
        {
            // The weights are compared with ==, while the custom unit goes through static
            // object.Equals, which treats two nulls as equal and otherwise calls the instance
            // Equals.
            return _targetWeight == other._targetWeight && _upperTargetTolerance == other._upperTargetTolerance && _lowerTargetTolerance == other._lowerTargetTolerance && Equals(_customUnit, other._customUnit);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requiring the exact runtime type means a subclass instance never equals a base
            // instance, even when all fields match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WeighingInConfiguration)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in with multiply-by-397 and XOR, with a null field
                // contributing 0, and unchecked lets the multiplication wrap. Because the fields
                // are settable, the hash changes whenever a property gets a new value.
                int hashCode = (_targetWeight == null ? 0 : _targetWeight.GetHashCode());
                hashCode = (hashCode * 397) ^ (_upperTargetTolerance == null ? 0 : _upperTargetTolerance.GetHashCode());
                hashCode = (hashCode * 397) ^ (_lowerTargetTolerance == null ? 0 : _lowerTargetTolerance.GetHashCode());
                hashCode = (hashCode * 397) ^ (_customUnit == null ? 0 : _customUnit.GetHashCode());
                return hashCode;
            }
        }
    }
}
