/*
 * Holds exactly eight lines of service contact text, each at most 40 characters. Short input is
 * padded with empty strings. Equality and hashing compare all eight lines, and CopyWithText builds
 * a new checked instance instead of changing this one.
 */
using System;
using System.Globalization;
using System.Linq;

namespace PRIRONOR.DaVinci.Base
{
    public class ServiceContactInfo
    {
        /// <summary>
        /// Fixes the line count. The constructor always fills this many slots, whatever number of
        /// items is passed in.
        /// </summary>
        private const int ItemCount = 8;
        private readonly string[] _items;

        public ServiceContactInfo(params string[] items)
        {
            // Limit the number of items
            if (items.Length > ItemCount)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Expecting max {0} text items.", ItemCount), "items");
            }

            // Instantiate lines collection and add empty string
            _items = new string[ItemCount];
            // Each slot takes the matching item, or an empty string when the input runs out. Null
            // items also become empty, so no slot is ever null. For example, ("A", null) gives "A"
            // followed by seven empty lines.
            for (var i = 0; i < _items.Length; i++)
            {
                var item = i < items.Length ? items[i] : string.Empty;
                item = item ?? string.Empty;

                // Limit the length
                if (item.Length > 40)
                {
                    // Exactly 40 characters is allowed. A 41-character item throws, and no
                    // instance is created.
                    throw new ArgumentException("Item text length is limited to 40 characters.");
                }

                _items[i] = item;
            }
        }

        public int LineCount
        {
            get { return _items.Length; }
        }

        /// <summary>
        /// Index must be 0 to 7. Any other value throws IndexOutOfRangeException from the array.
        /// </summary>
        public string this[int index]
        {
            get { return _items[index]; }
        }

        public override string ToString()
        {
            return String.Join(System.Environment.NewLine, _items);
        }

        public override bool Equals(Object obj)
        {
            var serviceContactInfo = obj as ServiceContactInfo;
            if(serviceContactInfo == null)
            {
                // No comparison possible
                return false;
            }

            if(ReferenceEquals(serviceContactInfo, this))
            {
                return true;
            }

            // Compares the eight lines in order using ordinal string equality.
            return _items.SequenceEqual(serviceContactInfo._items);
        }

        public override int GetHashCode()
        {
            // XORs the hash of each line. Because no slot is null, this never throws, and equal
            // instances get equal hashes.
            var hashCode = _items[0].GetHashCode();
            for(var i = 1; i < _items.Length; i++)
            {
                hashCode ^= _items[i].GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Copies the lines, replaces one, and builds a new instance, so the original never
        /// changes. A null text becomes empty, a text over 40 characters throws, and an index
        /// outside 0 to 7 throws.
        /// </summary>
        public ServiceContactInfo CopyWithText(int index, string text)
        {
            var lines = new string[_items.Length];
            Array.Copy(_items, lines, _items.Length);
            lines[index] = text;

            return new ServiceContactInfo(lines);
        }
    }
}
