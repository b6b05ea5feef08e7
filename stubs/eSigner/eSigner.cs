// Stand-in for the qualified-signature software (an outside program with a signature card, a
// device): it signs the XML file with an enveloped XML signature under an RSA key made for the
// run, and leaves the base64 of the signed document in Base64Signed.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace eDeklaracje
{
    public class eSigner
    {
        private static readonly RSA klucz = new RSACryptoServiceProvider(2048);

        public string Base64Signed { get; private set; }

        /// <summary>Signs the XML in filePath; false when the file is missing, empty or not XML.</summary>
        public bool Sign(string uri, string filePath)
        {
            XmlDocument xml = new XmlDocument() { PreserveWhitespace = true };
            try
            {
                xml.Load(filePath);
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            SignedXml signed = new SignedXml(xml) { SigningKey = klucz };
            Reference reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signed.AddReference(reference);
            signed.KeyInfo = new KeyInfo();
            signed.KeyInfo.AddClause(new RSAKeyValue(klucz));
            signed.ComputeSignature();
            xml.DocumentElement.AppendChild(xml.ImportNode(signed.GetXml(), true));
            Base64Signed = Convert.ToBase64String(new UTF8Encoding(false).GetBytes(xml.OuterXml));
            return true;
        }
    }
}
