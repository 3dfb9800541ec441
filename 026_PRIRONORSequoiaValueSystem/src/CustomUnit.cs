/*
 * Defines a serializable set of unit identifiers, each with an explicit integer value, covering
 * base and compound measurement units. Because the enum carries [DataContract], the data contract
 * serializer writes members by name, so renaming a member changes serialized data, while code that
 * stores or casts the integer depends on the numbers. The values are not contiguous, and Custom
 * sits at int.MaxValue, apart from the rest.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Each enumerator is named as category + unit name, excl any dash or other punctuation, since enumerators must
    /// be valid identifiers.
    /// </summary>
    [DataContract]
    public enum CustomUnit
    {
        // Base units.
        [EnumMember]
        mV = 0, 
        /// <summary>
        /// Every member carries [EnumMember]; in a [DataContract] enum, a member without it could
        /// not be serialized, so new members need the attribute too.
        /// </summary>
        [EnumMember]
        pH = 1,
        [EnumMember]
        uSPerCm = 2,
        [EnumMember]
        mSPerCm = 3,
        /// <summary>
        /// Values 4 through 7 are not assigned; casting one of those integers to CustomUnit still
        /// compiles and runs, but it yields an unnamed value that Enum.IsDefined rejects.
        /// </summary>
        [EnumMember]
        ppm = 8, 
        [EnumMember]
        molPerL = 9,
        [EnumMember]
        mmolPerL = 10, 
        [EnumMember]
        gPerL = 11, 
        [EnumMember]
        mgPerL = 12, 
        [EnumMember]
        gPerKg = 13, 
        [EnumMember]
        mgPerKg = 14, 
        [EnumMember]
        PercentT = 15, 
        [EnumMember]
        Absorbance = 16,
        [EnumMember]
        uA = 17,

        // compund units
        [EnumMember]
        AbsorbancePerML = 21,
        /// <summary>
        /// Compound values start at 21, leaving 18 through 20 free; more unassigned numbers follow,
        /// such as 23, 25, 41 and 52 to 54.
        /// </summary>
        [EnumMember]
        CelsiusPerML = 22,
        [EnumMember]
        FahrenheitPerML = 24,
        [EnumMember]
        mLPerMin = 26,
        [EnumMember]
        KelvinPerML = 27, 
        [EnumMember]
        mSPerCmPerML = 28, 
        [EnumMember]
        mSPerML = 29, 
        [EnumMember]
        mVPerGPerKg = 30, 
        [EnumMember]
        mVPerGPerL = 31,
        [EnumMember]
        mVPerMgPerKg = 32, 
        [EnumMember]
        mVPerMgPerL = 33, 
        [EnumMember]
        mVPerML = 34,
        [EnumMember]
        mVPerMmolPerL = 35,
        [EnumMember]
        mVPerMolPerL = 36,
        [EnumMember]
        mVPerPercentT = 37, 
        [EnumMember]
        mVPerPH = 38, 
        [EnumMember]
        mVPerPpm = 39, 
        [EnumMember]
        nm = 40, 
        [EnumMember]
        Percentage = 42, 
        [EnumMember]
        PercentPerCelsius = 43, 
        [EnumMember]
        PercentPerFahrenheit = 44, 
        [EnumMember]
        PercentPerKelvin = 45, 
        [EnumMember]
        PercentTPerML = 46, 
        [EnumMember]
        perCm = 47,
        [EnumMember]
        pHPerML = 48,
        [EnumMember]
        Piece = 49,
        [EnumMember]
        pMPerML = 50,
        [EnumMember]
        pXPerML = 51, 
        [EnumMember]
        uAPerML = 55,
        [EnumMember]
        uSPerCmPerML = 56,
        [EnumMember]
        uSPerML = 57, 
        [EnumMember]
        gPerMol = 60,
        [EnumMember]
        mmol = 61, 
        [EnumMember]
        molPerKg = 62,
        [EnumMember]
        ugPerMin = 63,
        [EnumMember]
        AbsorbancePerSquareML = 64,
        [EnumMember]
        CelsiusPerSquareML = 65,
        [EnumMember]
        FahrenheitPerSquareML = 66, 
        [EnumMember]
        KelvinPerSquareML = 67, 
        [EnumMember]
        mSPerCmPerSquareML = 68, 
        [EnumMember]
        mSPerSquareML = 69, 
        [EnumMember]
        mVPerSquareML = 70,
        [EnumMember]
        PercentTPerSquareML = 71, 
        [EnumMember]
        pHPerSquareML = 72, 
        [EnumMember]
        pMPerSquareML = 73, 
        [EnumMember]
        pXPerSquareML = 74, 
        [EnumMember]
        uAPerSquareML = 75, 
        [EnumMember]
        uSPerCmPerSquareML = 76,
        [EnumMember]
        uSPerSquareML = 77, 
        [EnumMember]
        uLPerMin = 78,
        [EnumMember]
        mVPerPM = 79,
        [EnumMember]
        mVPerPX = 80,
        [EnumMember]
        mgPerG = 82,
        [EnumMember]
        mgPerML = 83,
        [EnumMember]
        mSPerDeltaTime = 84,
        [EnumMember]
        mVPerDeltaTime = 85,
        [EnumMember]
        uAPerDeltaTime = 86,
        [EnumMember]
        uSPerDeltaTime = 87,
        [EnumMember]
        CelsiusPerDeltaTime = 88,
        [EnumMember]
        FahrenheitPerDeltaTime = 89,
        [EnumMember]
        KelvinPerDeltaTime = 90,
        [EnumMember]
        gPerML = 91,
        [EnumMember]
        ppmPerML = 92,
        [EnumMember]
        ppmPerSquareML = 93,
        [EnumMember]
        mLPerDeltaTime = 94,
        /// <summary>
        /// Numbers 95 to 97, 99, 100, 102 and 104 to 107 are skipped around here; reusing one for a
        /// new member would make any integer already stored with that number read back as the new
        /// unit.
        /// </summary>
        [EnumMember]
        gPerPiece = 98,
        [EnumMember]
        mmolPerMin = 101,
        [EnumMember]
        mmolPerLPerPH = 103,
        [EnumMember]
        mgPerPiece = 108,
        [EnumMember]
        mgPerMin = 109,
        [EnumMember]
        mVPer30s = 110,
        [EnumMember]
        uS = 111,
        [EnumMember]
        mS = 112,
        [EnumMember]
        mC = 113,
        [EnumMember]
        SquareAbsorbancePerSquareML = 114,
        [EnumMember]
        SquarePercentTPerSquareML = 115,
        [EnumMember]
        SquarePHPerSquareML = 116,
        [EnumMember]
        SquarePMPerSquareML = 117,
        [EnumMember]
        SquarePpmPerSquareML = 118,
        [EnumMember]
        SquareMSPerSquareML = 119,
        [EnumMember]
        SquareMSPerCmPerSquareML = 120,
        [EnumMember]
        SquareMVPerSquareML = 121,
        [EnumMember]
        SquareUAPerSquareML = 122,
        [EnumMember]
        SquareUSPerSquareML = 123,
        [EnumMember]
        SquareUSPerCmPerSquareML = 124,
        [EnumMember]
        SquareCelsiusPerSquareML = 125,
        [EnumMember]
        SquareFahrenheitPerSquareML = 126,
        [EnumMember]
        SquareKelvinPerSquareML = 127,
        /// <summary>
        /// From 111 to 131 the numbers run without gaps, so the next free value after this block is
        /// 132.
        /// </summary>
        [EnumMember]
        pM = 128,
        [EnumMember]
        pX = 129,
        [EnumMember]
        mm = 130,
        [EnumMember]
        mPascalSecond = 131,

        /// <summary>
        /// Custom takes int.MaxValue, so it sorts after every numbered unit; adding one to it wraps
        /// to int.MinValue in unchecked code and throws OverflowException in checked code.
        /// </summary>
        [EnumMember]
        Custom = int.MaxValue,
    }
}
