/*
 * Keeps a lock-guarded table of key configurations, each with a fixed configurable flag and a
 * mutable mode, and lets callers query and change the modes. Derived classes fill and empty the
 * table through CreateKeyConfiguration and ClearConfiguration. The public setters check that a key
 * exists and is configurable, store the mode through Update, then recompute
 * ExecutionOfAllKeysIsDisabled. A mode change raises KeyConfigurationChanged, and a flip of the
 * aggregate flag raises PropertyChanged. Dispose empties the table, after which every lookup
 * throws KeyNotFoundException.
 */
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Configurator")]
    public class KeyConfiguratorBase : IKeyConfigurator, INotifyPropertyChanged, IDisposable
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(KeyConfiguratorBase));
        private readonly object _lock = new object();
        /// <summary>
        /// Maps each key to its configuration, and every access goes through _lock. A key missing
        /// here makes the query methods log and throw.
        /// </summary>
        private readonly Dictionary<Key, KeyConfiguration> _keyConfigurations = new Dictionary<Key, KeyConfiguration>();
        private bool _disposed = false;
        private bool _executionOfAllKeysIsDisabled = false;
        public bool ExecutionOfAllKeysIsDisabled
        {
            get
            {
                return _executionOfAllKeysIsDisabled;
            }

            // Setting the same value again raises no PropertyChanged. The setter is public, so an
            // outside write lasts only until the next UpdateProperties recompute.
            set
            {
                if (_executionOfAllKeysIsDisabled == value)
                {
                    return;
                }

                _executionOfAllKeysIsDisabled = value;
                RaisePropertyChanged("ExecutionOfAllKeysIsDisabled");
            }
        }
          
        /// <summary>
        /// The precondition check runs first and throws before any change, so an unknown or
        /// non-configurable key leaves both the table and the flag untouched.
        /// </summary>
        public virtual void SetKeyMode(Key key, KeyMode keyMode)
        {
            lock (_lock)
            {
                CheckPreconditions(key);
                Update(key, keyMode);
                UpdateProperties();
            }
        }

        private void CheckPreconditions(Key key)
        {
            CheckAvailability(key);

            if (!_keyConfigurations[key].IsConfigurable)
            {
                throw new InvalidOperationException("The key " + key + " is not configurable");
            }
        }

        private void CheckAvailability(Key key)
        {
            if (!_keyConfigurations.ContainsKey(key))
            {
                KeyNotFoundException exception = new KeyNotFoundException(key.ToString());
                Log.Error("Key configuration not present.", exception);
                throw exception;
            }
        }

        /// <summary>
        /// Runs the per-key overload for every configurable key while already holding _lock.
        /// Monitor locks are reentrant, so the nested lock does not block. As a result,
        /// UpdateProperties runs once per key and once more here, and KeyConfigurationChanged
        /// handlers run with the lock held.
        /// </summary>
        public void SetKeyMode(KeyMode keyMode)
        {
            lock (_lock)
            {
                ConfigurableKeys.DoForEach(key =>
                {
                    SetKeyMode(key, keyMode);
                });

                UpdateProperties();
            }
        }

        private void UpdateProperties()
        {
            // The flag is true when every configurable key is in the enum's zero value or
            // NotifyOnly. Example: A=NotifyOnly and B=zero give true, and switching B to any other
            // mode gives false. With no configurable keys, All returns true.
            ExecutionOfAllKeysIsDisabled = ConfigurableKeys.All(key =>
            {
                KeyMode keyMode = GetKeyMode(key);
                return keyMode == 0 || (keyMode == KeyMode.NotifyOnly);
            });
        }

        private IEnumerable<Key> ConfigurableKeys
        {
            get
            {
                return _keyConfigurations
                    .Where(configuration => configuration.Value.IsConfigurable)
                    .Select(pair => pair.Key);
            }
        }

        public virtual KeyMode GetKeyMode(Key key)
        {
            lock (_lock)
            {
                CheckAvailability(key);
                return _keyConfigurations[key].KeyMode;
            }
        }

        public bool IsConfigurable(Key key)
        {
            lock (_lock)
            {
                CheckAvailability(key);
                return _keyConfigurations[key].IsConfigurable;
            }
        }

        public bool IsAvailable(Key key)
        {
            lock (_lock)
            {
                bool contains = _keyConfigurations.ContainsKey(key);
                return contains;
            }
        }

        /// <summary>
        /// There is no existence check here, so a missing key makes the dictionary indexer throw
        /// KeyNotFoundException. An unchanged mode returns early without raising the event, and the
        /// event fires only after this method's lock block exits.
        /// </summary>
        protected void Update(Key key, KeyMode keyMode)
        {
            lock (_lock)
            {
                if (_keyConfigurations[key].KeyMode == keyMode)
                {
                    return;
                }

                _keyConfigurations[key].KeyMode = keyMode;
            }

            OnKeyConfigurationChanged(key, keyMode);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a key already present, so each key can be
        /// created only once until ClearConfiguration.
        /// </summary>
        protected void CreateKeyConfiguration(Key key, bool isConfigurable, KeyMode keyMode)
        {
            lock (_lock)
            {
                _keyConfigurations.Add(key, new KeyConfiguration(isConfigurable, keyMode));
            }
        }

        protected void ClearConfiguration()
        {
            lock (_lock)
            {
                _keyConfigurations.Clear();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // handler list if a subscriber detaches in between.
            var handlers = PropertyChanged;

            if (handlers != null)
            {
                handlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event EventHandler<KeyConfigurationChangedEventArgs> KeyConfigurationChanged;

        private void OnKeyConfigurationChanged(Key key, KeyMode keyMode)
        {
            var handlers = KeyConfigurationChanged;
            
            if (handlers != null)
            {
                handlers(this, new KeyConfigurationChangedEventArgs(key, keyMode));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag turns repeated calls into no-ops. The table is cleared whatever the
        /// value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            ClearConfiguration();
        }

        /// <summary>
        /// IsConfigurable is fixed at construction while KeyMode is changed in place by Update. The
        /// dictionary itself is therefore not modified while ConfigurableKeys is being enumerated.
        /// </summary>
        private class KeyConfiguration
        {
            public bool IsConfigurable { get; private set; }
            public KeyMode KeyMode { get; set; }

            public KeyConfiguration(bool isConfigurable, KeyMode keyMode)
            {
                IsConfigurable = isConfigurable;
                KeyMode = keyMode;
            }
        }
    }
}
