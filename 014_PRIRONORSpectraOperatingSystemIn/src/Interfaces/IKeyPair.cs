namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// A public and private key pair.
    /// </summary>
    public interface IKeyPair
    {
        IKey PublicKey { get; }
        IKey PrivateKey { get; }
    }
}
