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
    }
}
