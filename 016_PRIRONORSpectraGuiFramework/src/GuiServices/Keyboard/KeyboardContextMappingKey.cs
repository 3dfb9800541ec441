/*
 * Immutable pair of a KeyboardLanguage and a context string used as a value key: two keys match
 * when they hold the same language instance and equal context strings, and their hashes agree with
 * that.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// A key for accessing a keyboard page
    /// </summary>
    public class KeyboardContextMappingKey
    {
        #region Private Fields

        private readonly KeyboardLanguage _language;
        private readonly string _contextKey;

        #endregion
        
        #region Constructors

        public KeyboardContextMappingKey(KeyboardLanguage language, string contextKey)
        {
            _language = language;
            _contextKey = contextKey;
        }

        #endregion

        #region Public Properties
        
        public KeyboardLanguage Language => _language;
        public string ContextKey => _contextKey;

        #endregion

        #region Methods

        /// <summary>
        /// Language goes through object.Equals, which for KeyboardLanguage means the same instance;
        /// other is not null-checked, since Equals(object) has already rejected null.
        /// </summary>
        protected bool Equals(KeyboardContextMappingKey other)
        {
            return Equals(Language, other.Language) && string.Equals(ContextKey, other.ContextKey);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((KeyboardContextMappingKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds before XOR, so this is (languageHash*397) ^ contextHash;
                // unchecked lets the product wrap, and a null part counts as 0, so both null gives
                // 0.
                return (_language != null ? Language.GetHashCode() : 0)*397 ^ (_contextKey != null ? ContextKey.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
