namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Unit of Measure (UoM) of a weight value which must be supported by the driver..
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MassUnit : ushort {
        Currency2 = 28,
        Currency1 = 27,
        Custom2 = 26,
        Custom1 = 25,
        Percent = 24,
        Pieces = 23,
        None = 22,
        PoundOunce = 21,
        Baht = 20,
        Tola = 19,
        Tical = 18,
        TaiwanTael = 17,
        SingaporeTael = 16,
        HongKongTael = 15,
        Mesghal = 14,
        Momme = 13,
        Pennyweight = 12,
        Grain = 11,
        TroyOunce = 10,
        Ounce = 9,
        Pound = 8,
        Newton = 7,
        Carat = 6,
        Microgram = 5,
        Milligram = 4,
        Ton = 3,
        Kilogram = 2,
        Gram = 1,
        Undefined = 0,
        PieceWeight = Pieces,
        Any = Undefined,
        External = 30,
        MilliEntier = 31,
        MicroEntier = 32,
        MesghalOfficial = 33,
        MesghalCommercial = 34,
        Tael = 35,
        Covan = 36,
        Don = 37,
        TontokOrMun = 38,
    }
}
