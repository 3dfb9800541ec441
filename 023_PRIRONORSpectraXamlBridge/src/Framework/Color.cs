namespace PRIRONOR.Spectra.XamlBridge.Framework
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    ///     Structure that represents a color value, similar to
    ///     System.Drawing.Color but without Microsoft.NET dependency.
    /// </summary>
    public struct Color
    {
        /// <summary>
        ///     Internal representation of the color value.
        /// </summary>
        private readonly uint _value;

        /// <summary>
        ///     Gets transparent color.
        /// </summary>
        public static Color Transparent
        {
            get
            {
                // Transparent has alpha 0 but white colour channels, so it packs to 0x00FFFFFF.
                // Equality compares all 32 bits, so it is not equal to FromArgb(0), even though
                // both are fully transparent.
                return FromArgb(
                               a: 0,
                               r: 255,
                               g: 255,
                               b: 255);
            }
        }

        /// <summary>
        ///     Gets black color.
        /// </summary>
        public static Color Black
        {
            // The opaque colours put 255 in the top byte, so Black packs to 0xFF000000.
            get { return FromArgb(a: 255, r: 0, g: 0, b: 0); }
        }

        /// <summary>
        ///     Gets white color.
        /// </summary>
        public static Color White
        {
            get { return FromArgb(a: 255, r: 255, g: 255, b: 255); }
        }

        /// <summary>
        ///     Gets red color.
        /// </summary>
        public static Color Red
        {
            get { return FromArgb(a: 255, r: 255, g: 0, b: 0); }
        }

        /// <summary>
        ///     Gets green color.
        /// </summary>
        public static Color Green
        {
            get { return FromArgb(a: 255, r: 0, g: 255, b: 0); }
        }

        /// <summary>
        ///     Gets blue color.
        /// </summary>
        public static Color Blue
        {
            get { return FromArgb(a: 255, r: 0, g: 0, b: 255); }
        }

        /// <summary>
        ///     Gets yellow color.
        /// </summary>
        public static Color Yellow
        {
            get { return FromArgb(a: 255, r: 255, g: 255, b: 0); }
        }

        /// <summary>
        ///     Gets magenta color.
        /// </summary>
        public static Color Magenta
        {
            get { return FromArgb(a: 255, r: 255, g: 0, b: 255); }
        }

        /// <summary>
        ///     Gets cyan color.
        /// </summary>
        public static Color Cyan
        {
            get { return FromArgb(a: 255, r: 0, g: 255, b: 255); }
        }

        /// <summary>
        ///     Gets orange color.
        /// </summary>
        public static Color Orange
        {
            // A green of 128 makes Orange pack to 0xFFFF8000.
            get { return FromArgb(a: 255, r: 255, g: 128, b: 0); }
        }

        /// <summary>
        ///     Initializes a new instance of the struct.
        /// </summary>
        /// <param name="argb">
        ///     The argb.
        /// </param>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "argb")]
        public Color(uint argb)
        {
            // The value is stored unchanged. The layout is alpha in the top byte, then red, green
            // and blue in the lowest byte.
            _value = argb;
        }

        /// <summary>
        ///     Initializes a new instance of the struct.
        /// </summary>
        /// <param name="r">
        ///     The r.
        /// </param>
        /// <param name="g">
        ///     The g.
        /// </param>
        /// <param name="b">
        ///     The b.
        /// </param>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "b")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "g")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "r")]
        public Color(byte r, byte g, byte b)
            : this(a: 255, r: r, g: g, b: b)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the struct.
        /// </summary>
        /// <param name="a">
        ///     The a.
        /// </param>
        /// <param name="r">
        ///     The r.
        /// </param>
        /// <param name="g">
        ///     The g.
        /// </param>
        /// <param name="b">
        ///     The b.
        /// </param>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "a")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "g")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "r")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "b")]
        public Color(byte a, byte r, byte g, byte b)
        {
            // Each byte is widened to uint before shifting, so alpha 255 shifted by 24 stays an
            // unsigned 0xFF000000. For example, a=255, r=255, g=128, b=0 gives 0xFF000000 |
            // 0x00FF0000 | 0x00008000 | 0x00 = 0xFFFF8000.
            _value = ((((((uint) a) << 24) | (((uint) r) << 16)) |
                       (((uint) g) << 8)) | b);
        }

        /// <summary>
        ///     The from argb.
        /// </summary>
        /// <param name="argb">
        ///     The argb.
        /// </param>
        /// <returns>
        ///     The <see cref="Color" />.
        /// </returns>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Argb")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "argb")]
        public static Color FromArgb(uint argb)
        {
            // No alpha is added here. A 24-bit value such as 0x00FF0000 produces red with alpha 0,
            // so callers must include the alpha byte themselves.
            return new Color(argb: argb);
        }

        /// <summary>
        ///     The from argb.
        /// </summary>
        /// <param name="r">
        ///     The r.
        /// </param>
        /// <param name="g">
        ///     The g.
        /// </param>
        /// <param name="b">
        ///     The b.
        /// </param>
        /// <returns>
        ///     The <see cref="Color" />.
        /// </returns>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Argb")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "b")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "g")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "r")]
        public static Color FromArgb(byte r, byte g, byte b)
        {
            // The three-component overload is always opaque.
            return FromArgb(a: 255, r: r, g: g, b: b);
        }

        /// <summary>
        ///     The from argb.
        /// </summary>
        /// <param name="a">
        ///     The a.
        /// </param>
        /// <param name="r">
        ///     The r.
        /// </param>
        /// <param name="g">
        ///     The g.
        /// </param>
        /// <param name="b">
        ///     The b.
        /// </param>
        /// <returns>
        ///     The <see cref="Color" />.
        /// </returns>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Argb")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "a")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "b")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "g")]
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "r")]
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(a: a, r: r, g: g, b: b);
        }

        /// <summary>
        ///     The to argb.
        /// </summary>
        /// <returns> The <see cref="uint" />. </returns>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Argb")]
        public uint ToArgb()
        {
            return _value;
        }

        /// <summary>
        ///     Gets the alpha component of the color.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "A")]
        public byte A
        {
            // The top byte is masked out and shifted down. For 0x80FF8000 this gives A = 0x80 =
            // 128.
            get { return (byte) ((_value & 0xFF000000) >> 24); }
        }

        /// <summary>
        ///     Gets the red component of the color.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "R")]
        public byte R
        {
            get { return (byte) ((_value & 0x00FF0000) >> 16); }
        }

        /// <summary>
        ///     Gets the green component of the color.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "G")]
        public byte G
        {
            // For 0xFFFF8000 this gives G = 0x80 = 128.
            get { return (byte) ((_value & 0x0000FF00) >> 8); }
        }

        /// <summary>
        ///     Gets the blue component of the color.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Naming",
            checkId: "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "B")]
        public byte B
        {
            get { return (byte) (_value & 0x000000FF); }
        }

        /// <summary>
        ///     The ==.
        /// </summary>
        /// <param name="left">
        ///     The left.
        /// </param>
        /// <param name="right">
        ///     The right.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool operator ==(Color left, Color right)
        {
            // The comparison covers all four channels including alpha. Two fully transparent
            // colours with different RGB bytes are therefore unequal.
            return left._value == right._value;
        }

        /// <summary>
        ///     The !=.
        /// </summary>
        /// <param name="left">
        ///     The left.
        /// </param>
        /// <param name="right">
        ///     The right.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        /// <summary>
        ///     The equals.
        /// </summary>
        /// <param name="other">
        ///     The other.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public bool Equals(Color other)
        {
            return _value == other._value;
        }

        /// <summary>
        ///     The equals.
        /// </summary>
        /// <param name="obj">
        ///     The obj.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(objA: null, objB: obj))
            {
                return false;
            }

            // Only a boxed Color can compare equal. Any other type, including
            // System.Drawing.Color, gives false.
            return obj is Color && Equals((Color) obj);
        }

        /// <summary>
        ///     The get hash code.
        /// </summary>
        /// <returns>
        ///     The <see cref="int" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The packed value is reinterpreted as int, so any alpha of 128 or more gives a
            // negative hash. For example, 0xFF000000 becomes -16777216 in an unchecked context.
            // Equal colours always hash equally.
            return (int) _value;
        }
    }
}
