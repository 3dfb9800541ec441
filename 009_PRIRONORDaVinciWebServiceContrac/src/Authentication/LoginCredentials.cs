using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Authentication
{
    /// <summary>Represents the login credentials.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The login credentials.")]
    public class LoginCredentials
    {
        /// <summary>
        ///     Gets or sets the encrypted password. The session ID is used as salt to encrypt the user password.
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription(
            "The encrypted password. The session ID is used as salt to encrypt the user password.")]
        public string EncryptedPassword { get; set; }

        /// <summary>Gets or sets the user name. Note: The administrator user name is internally translated.</summary>
        [MessageBodyMember]
        [MultilineDescription("The user name. Note: The administrator user name is internally translated.")]
        public string UserName { get; set; }
    }
}
