/*
 * Holds the text for one display area: a required center element, an optional bottom element and
 * an optional icon string, all set once in a constructor and exposed read-only.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    public class TextArea
    {
        private readonly TextElement _centerElement;
        private readonly TextElement _bottomElement;
        private readonly string _icon;

        /// <summary>
        /// Chains with a null bottom element, and the icon stays null.
        /// </summary>
        public TextArea(TextElement centerElement) : this(centerElement, null)
        {
        }

        public TextArea(TextElement centerElement, TextElement bottomElement)
        {
            // Only the center element is checked, so a null bottom element is accepted.
            ParameterHelper.ThrowIfNull(centerElement, "centerElement");
            _centerElement = centerElement;
            _bottomElement = bottomElement;
        }

        public TextArea(TextElement centerElement, TextElement bottomElement, string icon)
        {
            ParameterHelper.ThrowIfNull(centerElement, "centerElement");
            _centerElement = centerElement;
            _bottomElement = bottomElement;
            // The icon may be null or any string, since it is stored unchecked.
            _icon = icon;
        }

        public TextElement CenterElement
        {
            get { return _centerElement; }
        }

        public TextElement BottomElement
        {
            get { return _bottomElement; }
        }

        public string Icon
        {
            get { return _icon; }
        }
    }
}
