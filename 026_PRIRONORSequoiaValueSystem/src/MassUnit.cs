namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Members have implicit values in declaration order, so Gram is 0 and Undefined is 27. Insert
    /// new units only before Custom, and remember that this renumbers Custom and Undefined.
    /// </summary>
    [System.Serializable]
    public enum MassUnit
    {
        /// <summary>
        /// Unit of mass in the Système International
        /// </summary>
        Gram,
        /// <summary>
        /// A kilogram is 1,000 grams (basic unit)
        /// </summary>
        Kilogram,
        /// <summary>
        /// A metric ton is 1,000 Kilogram
        /// </summary>
        Ton,
        /// <summary>
        /// A milligram is one thousandth of a gram
        /// </summary>
        Milligram,
        /// <summary>
        /// A microgram is one-millionth of a gram
        /// </summary>
        Microgram,
        /// <summary>
        /// A nanogram is one billionth of a gram
        /// </summary>
        Nanogram,
        /// <summary>
        /// Carat and the units that follow have no summaries, and their place in the order fixes
        /// their numbers.
        /// </summary>
        Carat,
        /// <summary>
        /// 1 Pound weight
        /// </summary>
        PoundAvdp,
        /// <summary>
        /// 1 Ounce weight
        /// </summary>
        OunceAvdp,
        OunceTroy,
        /// <summary>
        /// 1 Grain weight
        /// </summary>
        Grain,
        Pennyweight,
        Momme,
        Mesghal,
        TaelHongkong,
        TaelSingapore,
        TaelTaiwan,
        Tola,
        Baht,
        /// <summary>
        /// A troy pound is 12 troy ounces (373.2417216 g)
        /// </summary>
        TroyPound,
        /// <summary>
        /// A short ton is 2,000 pounds (907.18474 kg)
        /// </summary>
        ShortTonne,
        /// <summary>
        /// A long ton is 2,240 pounds (1,016.0469088 kg)
        /// </summary>
        LongTonne,
        /// <summary>
        /// A quintal is 100 kilograms
        /// </summary>
        Quintal,
        /// <summary>
        /// A slug is the mass that 1 lbf accelerates by 1 ft/s² (about 14.5939 kg)
        /// </summary>
        Slug,
        /// <summary>
        /// Mass of one US fluid ounce (29.5735295625 ml) of water at 1 g/ml
        /// </summary>
        Fluidounce,
        /// <summary>
        /// Custom and Undefined sit last, so their numbers shift whenever a unit is inserted above
        /// them.
        /// </summary>
        Custom,
        Undefined
    }
}
