/*
 * Disposable contract that sets and reads the KeyMode of a key, or sets a mode through an overload
 * that takes no key. It also answers whether a key is available or configurable, and it raises
 * KeyConfigurationChanged and property-change events.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public interface IKeyConfigurator : INotifyPropertyChanged, IDisposable
    {
        event EventHandler<KeyConfigurationChangedEventArgs> KeyConfigurationChanged;
        
        void SetKeyMode(Key key, KeyMode keyMode);
        void SetKeyMode(KeyMode keyMode);

        KeyMode GetKeyMode(Key key);

        bool IsAvailable(Key key);
        bool IsConfigurable(Key key);
    }
}
