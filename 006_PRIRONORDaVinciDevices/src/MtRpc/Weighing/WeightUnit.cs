namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightUnit : ushort {
        
        Currency2 = 31,
        
        Currency1 = 30,
        
        Custom2 = 29,
        
        Custom1 = 28,
        
        Percent = 27,
        
        Pieces = 26,
        
        None = 25,
        
        PoundOunce = 20,
        
        Baht = 19,
        
        Tola = 18,
        
        Tical = 17,
        
        TaiwanTael = 16,
        
        SingaporeTael = 15,
        
        HongKongTael = 14,
        
        Mesghal = 13,
        
        Momme = 12,
        
        Pennyweight = 11,
        
        Grain = 10,
        
        TroyOunce = 9,
        
        Ounce = 8,
        
        Pound = 7,
        
        Newton = 6,
        
        Carat = 5,
        
        Microgram = 4,
        
        Milligram = 3,
        
        Ton = 2,
        
        Kilogram = 1,
        
        Gram = 0,
        // values read by 004 BusinessLogic
        PercentWeighing = 32,
        Other = 33,
        charge = 34,
        TontokOrMun = 35,
        Tael = 36,
        SegregatedCount = 37,
        ParticleCount = 38,
        None2 = 39,
        MilliEntier = 40,
        MicroEntier = 41,
        MesghalOfficial = 42,
        MesghalCommercial = 43,
        LeanCount = 44,
        Kilogram3Decimals = 45,
        DropCount = 46,
        Don = 47,
        Covan = 49,
        AUS_mt = 50,
        AUS_Kt = 51,
        WeightedAverageWeighing = 52,
        TroyPoung = 53,
        TroyGrain = 54,
        Tare = 55,
        Stone = 56,
        StackWeighing = 57,
        Slug = 58,
        ShortTonne = 59,
        ReferenceWeighing = 60,
        RateFrequency = 61,
        Quintal = 62,
        PieceCountingWeighing = 63,
        PieceCounting1000Pcs = 64,
        PercentCode = 65,
        Percent2 = 66,
        NoComm = 67,
        Net = 68,
        NULL = 69,
        MerchantPound = 70,
        LongTonne = 71,
        LastPcs = 72,
        KiloVolt = 73,
        Kelvin = 74,
        // Placed here so that Mono's Enum.ToString still prints Pieces, Custom1 and Custom2 for these values.
        CustomPieceCounting = Pieces,
        CustomUnit_2 = Custom2,
        CustomUnit_1 = Custom1,
        Items = 75,
        Internal = 76,
        Gross = 77,
        Fahrenheit = 78,
        Dynamic = 79,
        Delisle = 80,
        Customized = 81,
        CustomerUnit = 82,
        CustomerIntegerUnit = 83,
        CustomUnitCode = 86,
        CustomStandard = 87,
        CustomSimulated = 88,
        Custom02 = 89,
        Cunit4 = 90,
        Cunit3 = 91,
        Cunit2 = 92,
        Cunit1 = 93,
        ColorIndex = 94,
        Cnt = 95,
        CheckWeighing = 96,
        Celsius = 97,
        ApproxPiece = 98,
        Any = 99,
        ActiveUnitOfBalance = 100,
        Accumulated = 101,
        AbsoluteWeight = 102,
        Custom = Custom1,
        g = Gram,
        Undefined = None,
        Unknown = None,
        mg = Milligram,
        kg = Kilogram,
        Tonne = Ton,
        Pcs = Pieces,
        PieceCounting = 103,
        cp_Percentstartextperage = 104,
        cp_Permyriad = 105,
        cp_Perthousand = 106,
        Default = 107,
        Feet = 108,
        GrAvoirdupois = 109,
        Invalid = 111,
        Meters = 112,
        OutOfRange = 113,
        Ppm = 115,
        V2 = 116,
        V2p4 = 117,
        V2p5 = 118,
        V3 = 119,
        V4 = 120,
        Yards = 121,
    }
}
