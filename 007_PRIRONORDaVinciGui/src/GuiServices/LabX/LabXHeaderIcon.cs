/*
 * A value that pairs an icon path with an animation. Code outside the assembly cannot change it.
 * Equality compares both fields, and the hash code comes from their formatted text, so equal
 * values always share a hash.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
    public struct LabXHeaderIcon
    {
        public LabXHeaderIcon(string iconPath, IconAnimation animation)
            : this()
        {
            IconPath = iconPath;
            IconAnimation = animation;
        }

        public string IconPath { get; internal set; }

        public IconAnimation IconAnimation { get; internal set; }

        public bool Equals(LabXHeaderIcon other)
        {
            // String == compares ordinally and treats two null paths as equal, so two default
            // instances are equal.
            return IconPath == other.IconPath
                && IconAnimation == other.IconAnimation;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            return obj is LabXHeaderIcon && Equals((LabXHeaderIcon)obj);
        }

        public static bool operator ==(LabXHeaderIcon left, LabXHeaderIcon right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(LabXHeaderIcon left, LabXHeaderIcon right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Path and animation are written back to back with no separator, and GetHashCode hashes
        /// this string.
        /// </summary>
        public override string ToString()
        {
            return StringHelper.Format("{0}{1}", IconPath, IconAnimation);
        }
    }
}
