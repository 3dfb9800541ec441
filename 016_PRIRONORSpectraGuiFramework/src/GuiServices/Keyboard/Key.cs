using System.Collections.ObjectModel;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// Represents a key of a virtual keyboard.
    /// </summary>
    public class Key
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Key"/> class.
        /// </summary>
        /// <param name="content">The content of this button.</param>
        /// <param name="keyName">Name of the key.</param>
        public Key(string content, string keyName)
            : this(content, content, null, null, keyName)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Key"/> class.
        /// </summary>
        /// <param name="shiftedValue">The shifted context.</param>
        /// <param name="content">The normal content.</param>
        /// <param name="keyName">Name of the key.</param>
        public Key(string shiftedValue, string content, string keyName)
          : this(shiftedValue, content, null, null, keyName)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Key"/> class.
        /// </summary>
        /// <param name="shiftedValue">The shifted context.</param>
        /// <param name="content">The normal content.</param>
        /// <param name="shiftedValueLongPress">The shifted longpress values, if null none of the content has to be shifted</param>
        /// <param name="contentLongPress">The normal longpress values, if null none of the content has to be shifted</param>
        /// <param name="keyName">Name of the key.</param>
        public Key(string shiftedValue, string content, Collection<string> shiftedValueLongPress,
            Collection<string> contentLongPress, string keyName)
        {
            IsEnabled = true;
            KeyName = keyName;
            ShiftedValue = shiftedValue;
            Content = content;

            if (shiftedValueLongPress != null)
            {
                ShiftedValueLongPress = shiftedValueLongPress;
                // The first long-press entry becomes the hint shown on the key, so a non-null
                // collection must contain at least one item.
                ShiftedValueLongPressHint = ShiftedValueLongPress[0];
            }
            // A null collection leaves the unshifted long-press list and hint null.
            // HasLongPressContent can still be true through the shifted list alone.
            if (contentLongPress != null)
            {
                ContentLongPress = contentLongPress;
                ContentLongPressHint = ContentLongPress[0];
            }            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Key"/> class.
        /// </summary>
        /// <param name="shiftedValue">The shifted context.</param>
        /// <param name="content">The normal content.</param>
        /// <param name="longPress">The longpress values can be set if the key doesnt have a shifted value.</param>
        /// <param name="keyName">Name of the key.</param>
        public Key(string shiftedValue, string content, Collection<string> longPress, string keyName)
        {
            IsEnabled = true;
            KeyName = keyName;
            ShiftedValue = shiftedValue;
            Content = content;

            // The shifted and unshifted states share the same collection instance, so a change to
            // one is seen through both properties.
            ShiftedValueLongPress = longPress;
            ContentLongPress = longPress;

            // This constructor requires a non-null, non-empty collection. Unlike the five-argument
            // constructor, it has no null check.
            ShiftedValueLongPressHint = longPress[0];
            ContentLongPressHint = longPress[0];
        }

        /// <summary>
        /// Gets or sets a value indicating whether this key is enabled.
        /// </summary>
        /// <value><c>true</c> if this key is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the content that this button will insert.
        /// </summary>
        /// <value>The content.</value>
        public string Content
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the shifted content that this button will insert if shift mode is active.
        /// </summary>
        /// <value>The shifted content.</value>
        public string ShiftedValue { get; set; }

        /// <summary>
        /// Gets the longpress value of the shifted content.
        /// </summary>
        /// <value>The shifted longpress.</value>
        public Collection<string> ShiftedValueLongPress
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the longpress hint shown for a shifted key with longpress.
        /// </summary>
        /// <value>The shifted longpress hint.</value>
        public string ShiftedValueLongPressHint { get; set; }

        /// <summary>
        /// Gets the longpress value of the content.
        /// </summary>
        /// <value>The longpress.</value>
        public Collection<string> ContentLongPress
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the longpress hint shown for a key with longpress.
        /// </summary>
        /// <value>The longpress hint.</value>
        public string ContentLongPressHint { get; set; }

        /// <summary>
        /// Gets or sets the name of the key.
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Key"/> has long press content.
        /// </summary>
        /// <value><c>true</c> if this instance has long press content; otherwise, <c>false</c>.</value>
        public bool HasLongPressContent
        {
            get
            {
                    // The key counts as having long-press content if either state has a list, even
                    // if the current shift state has none.
                    return ContentLongPress != null || ShiftedValueLongPress != null;
            }
        }
    }
}
