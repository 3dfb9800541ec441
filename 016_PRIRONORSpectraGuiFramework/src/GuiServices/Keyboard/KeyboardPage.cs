namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Defines a keyboard page.
    /// </summary>
    public class KeyboardPage : INotifyPropertyChanged
    {
        /// <summary>
        /// All keys of this page.
        /// </summary>
        private readonly Collection<Key> _keys;

        /// <summary>
        /// Gets all keys of this page.
        /// </summary>
        /// <value>All keys on this page.</value>
        public Collection<Key> Keys
        {
            get
            {
                // Returns the live collection. Keys added through it skip the duplicate-name check
                // in AddKey, so GetKey would then return only the first of two keys with the same
                // name.
                return _keys;
            }
        }

        /// <summary>
        /// Gets or sets the page name.
        /// </summary>
        /// <value>The page name. Hardcoded keyboard only.</value>
        public string PageSelectorCaption
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardPage"/> class.
        /// </summary>
        /// <param name="keys">All keys of this page.</param>
        public KeyboardPage(Collection<Key> keys)
        {
            // The collection is stored, not copied, so the caller and this page share the same
            // list. A null argument is not rejected here.
            this._keys = keys;
        }

        /// <summary>
        /// Adds a key to this page.
        /// </summary>
        /// <param name="key">The key to add.</param>
        /// <param name="replaceExisting">A value indicating whether an existing key should be replaced.</param>
        /// <returns><c>true</c>, if there was no key on this page with the same name as <paramref name="key"/> or if <paramref name="replaceExisting"/> was equal to <c>true</c>; otherwise <c>false</c>.</returns>
        public bool AddKey(Key key, bool replaceExisting)
        {
            // Names are compared case-sensitively and ordinally. A null key, or any stored key
            // with a null KeyName, throws NullReferenceException here.
            var existingKey = _keys.FirstOrDefault((k) => k.KeyName.Equals(key.KeyName));
            if (existingKey != null)
            {
                if (replaceExisting)
                {
                    // A replaced key is removed and the new one appended, so the key moves to the
                    // end of the collection rather than keeping its position.
                    this._keys.Remove(existingKey);
                    this._keys.Add(key);
                }
                else
                {
                    // The page is left unchanged when a key of the same name exists and
                    // replacement was not requested.
                    return false;
                }
            }
            else
            {
                this._keys.Add(key);
            }

            return true;
        }

        /// <summary>
        /// Adds a key to this page. There is no modification if the key already exists.
        /// </summary>
        /// <param name="key">The key to add.</param>
        /// <returns><c>true</c>, if there was no key on this page with the same name as <paramref name="key"/>; otherwise <c>false</c>.</returns>
        public bool AddKey(Key key)
        {
            // Never replaces an existing key; duplicates by name are rejected and false is
            // returned.
            return this.AddKey(key, false);
        }

        /// <summary>
        /// Removes a key from this page.
        /// </summary>
        /// <param name="key">The key to remove.</param>
        /// <returns><c>true</c>, if the key was removed from this page; otherwise <c>false</c>.</returns>
        public bool RemoveKey(Key key)
        {
            // Removes by equality with the given instance, not by name. A different Key object
            // with the same name is not removed unless Key's equality says so.
            return this._keys.Remove(key);
        }

        /// <summary>
        /// Gets a key identified by its name, e.g. 'Row0Column1Button'.
        /// </summary>
        /// <param name="keyName">The name of the key to retrieve.</param>
        /// <returns>The key at the specified position; otherwise <c>null</c> if there is no key defined for the specified position.</returns>
        public Key GetKey(string keyName)
        {
            // Returns the first key with a matching name, compared case-sensitively. A null or
            // unknown name yields null.
            return _keys.FirstOrDefault((key) => key.KeyName.Equals(keyName));
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This cannot be an event")]
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied first so that an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
