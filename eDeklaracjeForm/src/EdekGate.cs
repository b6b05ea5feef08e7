/*
 * Sends a prepared tax document to one of two web-service gates and then asks that gate for its
 * official receipt (UPO), writing every answer onto the given Zestawy set. The constructor picks
 * the test or the main gate once, and each public call branches on that choice. WyslijDokument
 * must run before its private senders, because it stores the set they write the reference id into.
 * PobierzUPO reads that reference id back, stores the status and the UPO, and marks the set as
 * sent only on status 200.
 */
using System;
using System.Text;
using Pity.Base;
using NHibernate;
using NHibernate.Criterion;
using PitDB;
using PitDB.Model;
using PitDB.Mapping;
using eDeklaracje.BramkaTestowa;
using eDeklaracje.BramkaMain;

namespace eDeklaracje.Form
{
    class EdekGate
    {
        /// <summary>
        /// Only one of the two clients is created, chosen by is_test in the constructor; the other
        /// stays null, so only the methods for the chosen gate may be reached.
        /// </summary>
        private eDeklaracje.BramkaTestowa.GateService test_gate = null;
        private eDeklaracje.BramkaMain.GateService main_gate = null;
        private readonly bool is_test = false;
        /// <summary>
        /// Set by WyslijDokument and read by the four private senders when they store the reference
        /// id; those senders rely on it being assigned first.
        /// </summary>
        private PitDB.Model.Zestawy zestaw = null;

        public EdekGate(bool is_test)
        {
            this.is_test = is_test;
            if (is_test)
                test_gate = new eDeklaracje.BramkaTestowa.GateService();
            else
                main_gate = new eDeklaracje.BramkaMain.GateService();
        }

        #region Wysyłanie

        /// <summary>
        /// Wysłanie elektronicznego dokumentu
        /// </summary>
        public void WyslijDokument(byte[] b64Buffer, bool sign, PitDB.Model.Zestawy zestaw)
        {
            this.zestaw = zestaw;
            this.zestaw.SendEdekDate = DateTime.Now;
            UTF8Encoding encoding = new UTF8Encoding();
            // The send date and the document text are put on the set before the gate is called, so
            // both are already there if the call throws; nothing here catches, so send errors
            // reach the caller.
            this.zestaw.Edek = encoding.GetString(b64Buffer);
            if (is_test)
            {
                if (sign)
                    TestWyslijPodpisany(b64Buffer);
                else
                    TestWyslijNiepodpisany(b64Buffer);
            }
            else
            {
                if (sign)
                    WyslijPodpisany(b64Buffer);
                else
                    WyslijNiepodpisany(b64Buffer);
            }
        }

        // Pobranie UPO
        public void PobierzUPO(PitDB.Model.Zestawy zestaw)
        {
            // Any gate error, including a null statusOpis, is shown in a dialog and swallowed
            // here, so the caller goes on as if the call had returned.
            try
            {
                if (is_test)
                    TestPobierzUpo(zestaw);
                else
                    PobierzUpoMain(zestaw);
                // Only status 200, which brings the UPO, marks the set as sent; a document still
                // being processed (3xx) or refused (4xx) leaves it unconfirmed.
                if (zestaw.Resultcode == "200")
                    AddDeklaracjaToZestaw(zestaw);
            }
            catch (Exception ex)
            {
                CommonDialogs.MessageBoxError("Błąd pobieranie UPO", ex);
            }
        }

        private void TestWyslijNiepodpisany(byte[] dok)
        {
            // tworzenie parametru wejściowego
            var req = new eDeklaracje.BramkaTestowa.sendUnsignDocument()
            {
                document = dok,
                language = eDeklaracje.BramkaTestowa.sendUnsignDocumentLanguage.PL,
                languageSpecified = true,
                signatureType = eDeklaracje.BramkaTestowa.sendUnsignDocumentSignatureType.MDG,
                signatureTypeSpecified = true
            };
            var ret = test_gate.sendUnsignDocument(req);
            // Unlike the main-gate senders, the test senders accept an empty refId without raising
            // an error.
            zestaw.Refid = ret.refId;
        }

        private void TestWyslijPodpisany(byte[] dok)
        {
            // tworzenie parametru wejściowego
            var req = new eDeklaracje.BramkaTestowa.sendDocument() { document = dok };
            var ret = test_gate.sendDocument(req);
            zestaw.Refid = ret.refId;
        }

        public void TestPobierzUpo(PitDB.Model.Zestawy z)
        {
            var req = new eDeklaracje.BramkaTestowa.requestUPO()
            {
                refId = z.Refid,
                language = eDeklaracje.BramkaTestowa.requestUPOLanguage.PL,
                languageSpecified = true
            };
            var ret = test_gate.requestUPO(req);
            // Any other status keeps the UPO already stored on the set, but still clears
            // Czypobranoupo and overwrites the code and description.
            if (ret.status == 200)
                z.Upo = ret.upo;
            z.Czypobranoupo = ret.status == 200;
            z.Resultcode = ret.status.ToString();
            // Single quotes are removed from the status text, so "Dokument 'A'" is stored as
            // "Dokument A".
            z.Resultdesc = ret.statusOpis.Replace("'", "");
        }

        private void WyslijNiepodpisany(byte[] dok)
        {
            var req = new eDeklaracje.BramkaMain.sendUnsignDocument()
            {
                document = dok
            };
            var ret = main_gate.sendUnsignDocument(req);
            zestaw.Refid = ret.refId;
            // Treating an empty reference id as a failure stops a set being kept with no id, which
            // PobierzUpoMain would later need.
            if (string.IsNullOrEmpty(zestaw.Refid))
                throw new Exception("Serwer Ministerstwa Finansów nie nadał rozliczeniu numeru referencyjnego");
        }

        private void WyslijPodpisany(byte[] dok)
        {
            var req = new eDeklaracje.BramkaMain.sendDocument()
            {
                document = dok
            };
            var ret = main_gate.sendDocument(req);
            zestaw.Refid = ret.refId;
            if (string.IsNullOrEmpty(zestaw.Refid))
                throw new Exception("Serwer Ministerstwa Finansów nie nadał rozliczeniu numeru referencyjnego");
        }

        private void PobierzUpoMain(PitDB.Model.Zestawy dek)
        {
            var req = new eDeklaracje.BramkaMain.requestUPO()
            {
                refId = dek.Refid
            };
            var ret = main_gate.requestUPO(req);

            if (ret.status == 200)
            {
                dek.Czypobranoupo = true;
                dek.Upo = ret.upo;
            }
            else
                dek.Czypobranoupo = false;
            dek.Resultcode = ret.status.ToString();
            dek.Resultdesc = ret.statusOpis.Replace("'", "");
        }

        #endregion Wysyłanie

        private void AddDeklaracjaToZestaw(PitDB.Model.Zestawy zestaw)
        {
            zestaw.Status = 1;
            // Stored as text in the current culture's short date format, holding only today's date
            // and no time.
            zestaw.Upodate = DateTime.Today.ToShortDateString();
        }
    }
}
