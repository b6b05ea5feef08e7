// Stand-in for the Ministry of Finance's e-Deklaracje gateway (a server), test and production: the
// GateService classes with the requests and responses the program uses. The gateway's work is done
// in process. A document that is not well-formed XML, or for sendDocument carries no valid XML
// signature, is refused with a 4xx status and no reference number; an accepted one gets a new
// reference number and is kept in a folder under the user's temp folder, so that requestUPO in a
// later run still finds it. requestUPO answers 200 with a UPO built from the kept document, or a
// 4xx status for an unknown reference number.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace eDeklaracje.BramkaTestowa
{
    public enum sendUnsignDocumentLanguage { PL }

    public enum sendUnsignDocumentSignatureType { MDG }

    public enum requestUPOLanguage { PL }

    public class sendDocument { public byte[] document; }

    public class sendUnsignDocument
    {
        public byte[] document;
        public sendUnsignDocumentLanguage language;
        public bool languageSpecified;
        public sendUnsignDocumentSignatureType signatureType;
        public bool signatureTypeSpecified;
    }

    public class requestUPO
    {
        public string refId;
        public requestUPOLanguage language;
        public bool languageSpecified;
    }

    public class sendDocumentResponse { public string refId; public int status; public string statusOpis; }

    public class requestUPOResponse { public int status; public string statusOpis; public string upo; }

    /// <summary>The test gateway; its documents are kept in a folder of its own.</summary>
    public class GateService
    {
        private readonly string folder;

        public GateService() : this("test")
        {
        }

        protected GateService(string nazwa)
        {
            folder = Path.Combine(Path.GetTempPath(), "eDeklaracje", nazwa);
        }

        public sendDocumentResponse sendDocument(sendDocument request)
        {
            return Przyjmij(request.document, true);
        }

        public sendDocumentResponse sendUnsignDocument(sendUnsignDocument request)
        {
            return Przyjmij(request.document, false);
        }

        private sendDocumentResponse Przyjmij(byte[] document, bool podpisany)
        {
            XmlDocument xml = new XmlDocument() { PreserveWhitespace = true };
            try
            {
                xml.Load(new MemoryStream(document));
            }
            catch (XmlException ex)
            {
                return new sendDocumentResponse() { status = 401, statusOpis = "Dokument nie jest poprawnym dokumentem XML: " + ex.Message };
            }
            if (podpisany && !PodpisPoprawny(xml))
                return new sendDocumentResponse() { status = 403, statusOpis = "Brak poprawnego podpisu dokumentu" };
            string refId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, refId + ".xml"), document);
            return new sendDocumentResponse() { status = 300, statusOpis = "Dokument w trakcie przetwarzania", refId = refId };
        }

        private static bool PodpisPoprawny(XmlDocument xml)
        {
            XmlNodeList podpisy = xml.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (podpisy.Count != 1)
                return false;
            SignedXml signed = new SignedXml(xml);
            signed.LoadXml((XmlElement)podpisy[0]);
            return signed.CheckSignature();
        }

        public requestUPOResponse requestUPO(requestUPO request)
        {
            string refId = request.refId;
            string plik = Path.Combine(folder, (refId ?? "") + ".xml");
            if (string.IsNullOrEmpty(refId) || !File.Exists(plik))
                return new requestUPOResponse() { status = 404, statusOpis = "Nieznany numer referencyjny dokumentu" };
            byte[] dokument = File.ReadAllBytes(plik);
            XmlDocument xml = new XmlDocument();
            xml.Load(new MemoryStream(dokument));
            Func<string, XmlNode> element = nazwa => xml.SelectSingleNode("//*[local-name()='" + nazwa + "']");
            XmlElement kod = (XmlElement)element("KodFormularza");
            DateTime wplyniecie = File.GetLastWriteTime(plik);
            using (SHA1 sha = SHA1.Create())
            {
                StringBuilder upo = new StringBuilder("<UPO xmlns=\"http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/UPO/\"><Potwierdzenie>");
                Action<string, string> dodaj = (nazwa, wartosc) => upo.AppendFormat("<{0}>{1}</{0}>", nazwa, System.Security.SecurityElement.Escape(wartosc ?? ""));
                dodaj("NazwaPodmiotuPrzyjmujacego", "Ministerstwo Finansów");
                dodaj("NumerReferencyjny", refId);
                dodaj("SkrotDokumentu", Convert.ToBase64String(sha.ComputeHash(dokument)));
                dodaj("SkrotZlozonejStruktury", Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(xml.DocumentElement.OuterXml))));
                dodaj("NazwaStrukturyLogicznej", kod == null ? "" : kod.GetAttribute("kodSystemowy").Replace(" ", "") + "_v" + kod.GetAttribute("wersjaSchemy") + ".xsd");
                dodaj("DataWplyniecia", wplyniecie.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                dodaj("StempelCzasu", wplyniecie.ToUniversalTime().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "Z");
                dodaj("KodUrzedu", element("KodUrzedu") == null ? "" : element("KodUrzedu").InnerText);
                for (int i = 1; i <= 2; i++)
                {
                    XmlNode id = xml.SelectSingleNode("//*[local-name()='Podmiot" + i + "']//*[local-name()='NIP' or local-name()='PESEL']");
                    if (id != null)
                        dodaj(id.LocalName + i, id.InnerText);
                }
                dodaj("KodFormularza", kod == null ? "" : kod.InnerText);
                upo.Append("</Potwierdzenie></UPO>");
                return new requestUPOResponse() { status = 200, statusOpis = "Przetwarzanie dokumentu zakończone poprawnie, pobierz UPO", upo = upo.ToString() };
            }
        }
    }
}

namespace eDeklaracje.BramkaMain
{
    public class sendDocument : BramkaTestowa.sendDocument { }

    public class sendUnsignDocument : BramkaTestowa.sendUnsignDocument { }

    public class requestUPO : BramkaTestowa.requestUPO { }

    /// <summary>The production gateway: the same work in a folder of its own.</summary>
    public class GateService : BramkaTestowa.GateService
    {
        public GateService() : base("produkcja")
        {
        }
    }
}
