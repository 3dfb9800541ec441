using VendorLri = PRIRONOR.VALBEMEX.Licensing.lri;

namespace PRIRONOR.DaVinci.BusinessLogic.License.Lri
{
    /// <summary>
    /// Creates the LRI generator and SAC decoder of the VALBEMEX licensing library (024).
    /// </summary>
    /// <remarks>Written from its creator (LicenseManagerCreator) and the ILriFactory interfaces.</remarks>
    public class LriFactory : ILriFactory
    {
        public ILriGenerator CreateLriGenerator()
        {
            return new LriGeneratorAdapter(new VendorLri.LriGenerator());
        }

        public ISacDecoder CreateSacDecoder(string shortActivationCode)
        {
            return new SacDecoderAdapter(new VendorLri.SacDecoder(shortActivationCode ?? string.Empty));
        }

        private sealed class LriGeneratorAdapter : ILriGenerator
        {
            private readonly VendorLri.LriGenerator _generator;

            public LriGeneratorAdapter(VendorLri.LriGenerator generator)
            {
                _generator = generator;
            }

            public void SetProductId(int productId)
            {
                _generator.SetProductId(productId);
            }

            public void SetProductEdition(int productEdition)
            {
                _generator.SetProductEdition(productEdition);
            }

            public void SetProductVersion(int productVersion)
            {
                _generator.SetProductVersion(productVersion);
            }

            public void SetProductLevel(int productLevel)
            {
                _generator.SetProductLevel(productLevel);
            }

            public void SetHardwareId(string hardwareId)
            {
                _generator.SetHardwareId(hardwareId);
            }

            public string GenerateLri()
            {
                return _generator.GenerateLri();
            }
        }

        private sealed class SacDecoderAdapter : ISacDecoder, ISacValidity
        {
            private readonly VendorLri.SacDecoder _decoder;

            public SacDecoderAdapter(VendorLri.SacDecoder decoder)
            {
                _decoder = decoder;
            }

            public bool IsValid
            {
                get { return _decoder.IsValid; }
            }

            public int ProductId
            {
                get { return _decoder.ProductId; }
            }

            public int ProductEdition
            {
                get { return _decoder.ProductEdition; }
            }

            public int ProductLevel
            {
                get { return _decoder.ProductLevel; }
            }

            public int ProductVersion
            {
                get { return _decoder.ProductVersion; }
            }

            public string HardwareId
            {
                get { return _decoder.HardwareId; }
            }

            /// <summary>
            /// The date after which the code cannot be used (DateTime.MaxValue when it does not expire).
            /// </summary>
            public System.DateTime ValidUntil
            {
                get { return _decoder.ValidUntil; }
            }
        }
    }

    /// <summary>
    /// Expiry of a decoded short activation code (the 024 SacDecoder carries it; ISacDecoder does not).
    /// </summary>
    internal interface ISacValidity
    {
        System.DateTime ValidUntil { get; }
    }
}
