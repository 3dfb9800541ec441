/*
 * Two internal event-argument types that carry keyboard data as read-only snapshots: each
 * constructor copies its arguments into properties whose setters are private, so the values cannot
 * change after creation. One type carries a keyboard identifier, an action type and two view
 * models; the other carries a text box name, its text and two flags.
 */
using System;
using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    internal class KeyboardNavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments are stored exactly as given, with no null checks, so handlers may receive a
        /// null identifier, data context or tag.
        /// </summary>
        public KeyboardNavigationEventArgs(string keyboardIdentifier, KeyboardActionType keyboardActionType, NotifyPropertyChangedBase dataContext, NotifyPropertyChangedBase tag)
        {
            this.KeyboardIdentifier = keyboardIdentifier;
            this.KeyboardActionType = keyboardActionType;
            this.DataContext = dataContext;
            this.Tag = tag;
        }

        public string KeyboardIdentifier
        {
            get;
            private set;
        }

        public KeyboardActionType KeyboardActionType
        {
            get;
            private set;
        }

        public NotifyPropertyChangedBase DataContext
        {
            get;
            private set;
        }

        public NotifyPropertyChangedBase Tag
        {
            get;
            private set;
        }
    }

    internal class KeyboardValidationEventArgs : EventArgs
    {
        /// <summary>
        /// The intermediate and isValid flags are stored independently, and no combination of them
        /// is rejected here.
        /// </summary>
        public KeyboardValidationEventArgs(string textBoxName, string text, bool intermediate, bool isValid)
        {
            this.TextBoxName = textBoxName;
            this.Text = text;
            this.Intermediate = intermediate;
            this.IsValid = isValid;
        }

        public string TextBoxName
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            private set;
        }

        public bool Intermediate
        {
            get;
            private set;
        }

        public bool IsValid
        {
            get;
            private set;
        }
    }
}
