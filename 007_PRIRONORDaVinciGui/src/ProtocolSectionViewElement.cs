using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The kinds of rows a protocol section page shows.
    /// </summary>
    public enum ProtocolSectionViewElementKind
    {
        CheckBox,
        ProtocolTitleTextBox,
        SettingsGroupTitle
    }

    /// <summary>
    /// Describes one row of a protocol section page: a check box for a protocol part, the
    /// protocol title text box or a group heading. Two elements are equal when kind, part and
    /// heading key are equal, so an ordered list can position the available elements.
    /// </summary>
    /// <typeparam name="T">The protocol part enum.</typeparam>
    public sealed class ProtocolSectionViewElement<T> : IEquatable<ProtocolSectionViewElement<T>>
        where T : struct
    {
        private ProtocolSectionViewElement(ProtocolSectionViewElementKind kind, T? part, string titleKey)
        {
            Kind = kind;
            Part = part;
            TitleKey = titleKey;
        }

        public ProtocolSectionViewElementKind Kind { get; private set; }

        public T? Part { get; private set; }

        public string TitleKey { get; private set; }

        public static ProtocolSectionViewElement<T> CreateCheckBox(T part)
        {
            return new ProtocolSectionViewElement<T>(ProtocolSectionViewElementKind.CheckBox, part, null);
        }

        public static ProtocolSectionViewElement<T> CreateProtocolTitleTextBox()
        {
            return new ProtocolSectionViewElement<T>(ProtocolSectionViewElementKind.ProtocolTitleTextBox, null, null);
        }

        public static ProtocolSectionViewElement<T> CreateSettingsGroupTitle(string titleKey)
        {
            return new ProtocolSectionViewElement<T>(ProtocolSectionViewElementKind.SettingsGroupTitle, null, titleKey);
        }

        public bool Equals(ProtocolSectionViewElement<T> other)
        {
            return other != null
                   && Kind == other.Kind
                   && Nullable.Equals(Part, other.Part)
                   && string.Equals(TitleKey, other.TitleKey, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProtocolSectionViewElement<T>);
        }

        public override int GetHashCode()
        {
            return ((int)Kind * 397) ^ Part.GetHashCode() ^ (TitleKey != null ? TitleKey.GetHashCode() : 0);
        }
    }
}
