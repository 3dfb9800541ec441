// Stand-in for the Noemax WCF-X library: the server certificate for its HTTPS transport, passed as
// a binding parameter. Under Mono the HTTPS listener takes its certificate from Mono's own
// httplistener store; this keeps the loaded certificate for it.
namespace Noemax.WCFX.Channels
{
    using System.IO;
    using System.Security.Cryptography.X509Certificates;

    public class NoemaxTlsAuthentication
    {
        public X509Certificate2 Certificate { get; private set; }

        public void SetCertificate(Stream certificateStream, char[] password)
        {
            using (var buffer = new MemoryStream())
            {
                certificateStream.CopyTo(buffer);
                Certificate = new X509Certificate2(buffer.ToArray(), new string(password));
            }
        }
    }
}
