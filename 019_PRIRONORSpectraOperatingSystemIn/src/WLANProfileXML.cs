/*
 * Converts between WirelessNetworkInfo and WLAN profile XML in both directions. ParseNetworkInfo
 * reads the first WLANProfile, SSID and authEncryption elements and fills an object marked as a
 * saved, unconnected network, turning strings into modes through WlanConversionHelper.
 * GenerateXMLProfile builds a fresh document: WriteXMLWLANProfile assembles the root from the
 * profile name, SSIDConfig, fixed connection settings and the MSM security block, with every leaf
 * made by WriteXMLTextNode. All builders receive the same XmlDocument, since an element can only
 * be appended to the document that created it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal class WLANProfileXML
    {
        private const string WLANProfileXmlns = "http://www.microsoft.com/networking/WLAN/profile/v1";

        public static WirelessNetworkInfo ParseNetworkInfo(string profileXml)
        {
            WirelessNetworkInfo info = new WirelessNetworkInfo();
            info.IsConnected = false;
            info.IsConnectable = false;
            info.IsSavedNetwork = true;
            info.SignalQuality = SignalQuality.NotFound;
            // A profile holds no BSSID, so the address is six zero bytes.
            info.PhysicalAddress = new byte[6];

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // input; malformed XML throws XmlException to the caller.
            doc.XmlResolver = null;
            doc.LoadXml(profileXml);

            XmlNodeList wlanProfile = doc.GetElementsByTagName("WLANProfile");
            if (wlanProfile.Count > 0)
            {
                // Only direct children of the first WLANProfile are read; if no name child exists
                // ProfileName stays null, and if several exist the last one wins.
                foreach (XmlNode childElement in wlanProfile[0].ChildNodes)
                {
                    if (childElement.Name == "name")
                    {
                        info.ProfileName = childElement.InnerText;
                    }
                }
            }
            // GetElementsByTagName searches the whole document, so this takes the first SSID
            // element anywhere and reads its name child, ignoring the hex form.
            XmlNodeList ssid = doc.GetElementsByTagName("SSID");
            if (ssid.Count > 0)
            {
                foreach (XmlNode childElement in ssid[0].ChildNodes)
                {
                    if (childElement.Name == "name")
                    {
                        info.SSID = childElement.InnerText;
                    }
                }
            }

            // These defaults remain when authEncryption or its children are missing.
            info.AuthenticationMode = AuthenticationMode.Open;
            info.EncryptionMode = EncryptionMode.None;
            XmlNodeList encryption = doc.GetElementsByTagName("authEncryption");
            if (encryption.Count > 0)
            {
                foreach (XmlNode childElement in encryption[0].ChildNodes)
                {
                    if (childElement.Name == "authentication")
                    {
                        info.AuthenticationMode = WlanConversionHelper.ConvertStringToAuthenticationMode(childElement.InnerText);
                    }
                    if (childElement.Name == "encryption")
                    {
                        info.EncryptionMode = WlanConversionHelper.ConvertStringToEncryptionMode(childElement.InnerText);
                    }
                }
            }
            // Secured if either mode differs from open and none; for example authentication open
            // with encryption WEP gives true.
            info.IsSecured = info.AuthenticationMode != AuthenticationMode.Open || info.EncryptionMode != EncryptionMode.None;
            return info;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "Generates system XML string, no user string involved")]
        public static string GenerateXMLProfile(WirelessNetworkInfo network, string passphrase)
        {
            XmlDocument doc = new XmlDocument();
            // The new document has no root yet, so DocumentElement is null and InsertBefore places
            // the declaration as the first node, ahead of the profile appended next.
            XmlDeclaration declNode = doc.CreateXmlDeclaration("1.0", null, null);
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(declNode, root);

            XmlElement profile = WriteXMLWLANProfile(ref doc, network, passphrase, WLANProfileXmlns);

            doc.AppendChild(profile);

            StringWriter sw = new StringWriter();
            XmlWriter xw = XmlWriter.Create(sw);
            doc.WriteTo(xw);
            // The writer buffers output, so it must be flushed before the StringWriter's text is
            // read.
            xw.Flush();

            string result = sw.GetStringBuilder().ToString();
            return result;
        }

        private static XmlElement WriteXMLWLANProfile(ref XmlDocument doc, WirelessNetworkInfo network, string passphrase, string xmlns)
        {
            // Children are appended in the order name, SSIDConfig, connectionType, connectionMode,
            // MSM; the connection type ESS and mode manual are fixed for every profile.
            XmlElement profile = doc.CreateElement(string.Empty, "WLANProfile", xmlns);
            profile.AppendChild(WriteXMLTextNode(ref doc, "name", network.ProfileName, xmlns));
            profile.AppendChild(WriteXMLSSIDConfig(ref doc, network.SSID, xmlns));
            profile.AppendChild(WriteXMLTextNode(ref doc, "connectionType", "ESS", xmlns));
            profile.AppendChild(WriteXMLTextNode(ref doc, "connectionMode", "manual", xmlns));
            profile.AppendChild(WriteXMLMSM(ref doc, network, passphrase, xmlns));
            return profile;
        }

        private static XmlElement WriteXMLSSIDConfig(ref XmlDocument doc, string ssid, string xmlns)
        {
            XmlElement ssidConfig = doc.CreateElement(string.Empty, "SSIDConfig", xmlns);
            XmlElement ssidElem = doc.CreateElement(string.Empty, "SSID", xmlns);
            // The hex form covers at most 32 characters; for the SSID Lab it is 4c6162, and if any
            // of the first 32 characters is above 255 it comes out empty while name keeps the full
            // SSID.
            ssidElem.AppendChild(WriteXMLTextNode(ref doc, "hex", WlanConversionHelper.ConvertUnicodeToHexString(ssid, 32), xmlns));
            ssidElem.AppendChild(WriteXMLTextNode(ref doc, "name", ssid, xmlns));
            ssidConfig.AppendChild(ssidElem);
            ssidConfig.AppendChild(WriteXMLTextNode(ref doc, "nonBroadcast", "false", xmlns));
            return ssidConfig;
        }

        private static XmlElement WriteXMLMSM(ref XmlDocument doc, WirelessNetworkInfo network, string passphrase, string xmlns)
        {
            XmlElement msm = doc.CreateElement(string.Empty, "MSM", xmlns);

            // Use two local copies to modify as needed
            string authentication = WlanConversionHelper.ConvertAuthenticationModeToString(network.AuthenticationMode);
            string encryption = WlanConversionHelper.ConvertEncryptionModeToString(network.EncryptionMode);
            // passPhrase is the key type for the WPA and WPA2 personal modes; the WEP branch below
            // changes it.
            string keyType = "passPhrase";
            string keyIndex = string.Empty;

            bool includeSharedKey = false;

            // Personal WPA modes always get a sharedKey; other modes get one only through the WEP
            // branch, so for example WPA2 with AES writes authEncryption alone.
            if (network.AuthenticationMode == AuthenticationMode.WPAPersonal || network.AuthenticationMode == AuthenticationMode.WPA2Personal)
            {
                includeSharedKey = true;
            }
            else if (network.EncryptionMode == EncryptionMode.WEP)
            {
                // For WEP, a passphrase keeps the network's authentication and adds a network key at
                // index 0, while no passphrase writes an open profile without a key.
                if (!String.IsNullOrEmpty(passphrase))
                {
                    //  The AP that is using Open Authentication with WEP requires 
                    // the shared key element to be present
                    includeSharedKey = true;
                    keyType = "networkKey";
                    keyIndex = "0";
                }
                else
                {
                    // Authentication becomes open while encryption stays WEP, so a WEP network
                    // saved without a passphrase still records WEP encryption.
                    authentication = "open";
                    includeSharedKey = false;
                    keyType = string.Empty;
                }
            }
            XmlElement security = doc.CreateElement(string.Empty, "security", xmlns);
            XmlElement authEncryption = doc.CreateElement(string.Empty, "authEncryption", xmlns);
            authEncryption.AppendChild(WriteXMLTextNode(ref doc, "authentication", authentication, xmlns));
            authEncryption.AppendChild(WriteXMLTextNode(ref doc, "encryption", encryption, xmlns));
            authEncryption.AppendChild(WriteXMLTextNode(ref doc, "useOneX", "false", xmlns));
            security.AppendChild(authEncryption);

            if (includeSharedKey)
            {
                XmlElement sharedKey = doc.CreateElement(string.Empty, "sharedKey", xmlns);
                sharedKey.AppendChild(WriteXMLTextNode(ref doc, "keyType", keyType, xmlns));
                sharedKey.AppendChild(WriteXMLTextNode(ref doc, "protected", "false", xmlns));
                // The key material is written as plain text with protected set to false.
                sharedKey.AppendChild(WriteXMLTextNode(ref doc, "keyMaterial", passphrase, xmlns));
                security.AppendChild(sharedKey);
                if (!string.IsNullOrEmpty(keyIndex))
                {
                    // keyIndex is a sibling of sharedKey inside security, and only the WEP path
                    // with a passphrase sets it, to 0.
                    security.AppendChild(WriteXMLTextNode(ref doc, "keyIndex", keyIndex, xmlns));
                }
            }

            msm.AppendChild(security);
            return msm;
        }

        private static XmlElement WriteXMLTextNode(ref XmlDocument doc, string name, string text, string xmlns)
        {
            // An empty prefix with the namespace URI makes each element serialize unprefixed under
            // the default namespace of the root.
            XmlElement elem = doc.CreateElement(string.Empty, name, xmlns);
            elem.AppendChild(doc.CreateTextNode(text));
            return elem;
        }
    }
}
