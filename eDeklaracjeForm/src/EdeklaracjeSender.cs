/*
 * Turns a set of tax documents into one XML declaration, optionally signs it, and sends it through
 * EdekGate, then fetches the receipt and saves the set to the database. SendDocument runs these
 * steps in a fixed order behind a wait form and reports every failure in a dialog instead of
 * throwing. PobierzUPO repeats only the receipt fetch and the save for a set that was sent before.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using Pity.Base;
using PitDB;
using PitDB.Model;
using PitDB.Mapping;
using NHibernate;
using NHibernate.Linq;
using eDeklaracje.Schemas;

namespace eDeklaracje.Form
{
    public class EdeklaracjeSender : IDisposable
    {
        private EdekGate edek_gate = null;

        public EdeklaracjeSender(bool test_gate)
        {
            edek_gate = new EdekGate(test_gate);
        }

        /// <summary>
        /// Wysyła zestaw dokumentów do izby skarbowej
        /// </summary>
        public bool SendDocument(Pity.Base.Documents.Documents documents, decimal kwota, bool sign)
        {
            if (documents.DocItems.Count <= 0)
            {
                CommonDialogs.MessageBoxInfo("Brak dokumentów do wysłania");
                return false;
            }
            try
            {
                // A set whose UPO was already fetched is refused; returning inside the try still
                // runs the finally, which closes the wait form.
                if (documents.Zestaw.Czypobranoupo)
                {
                    CommonDialogs.MessageBoxInfo("Nie można ponownie wysłać zestawu");
                    return false;
                }
                WaitCursor.ShowWaitForm("Proszę czekać", "Trwa przygotowanie deklaracji");
                var adapter = AdapterCore.Construct(documents.MainDocument);
                // The adapter is built from the main document and serializes only the first item,
                // together with the item count, the amount and the sign flag.
                var document = adapter.SerializeDocument(documents.DocItems[0], documents.DocItems.Count, kwota, sign);
                documents.Zestaw.Kwotazestawu = kwota;

                string b64Data = string.Empty;
                if (sign)
                {
                    WaitCursor.UpdateWaitForm("Podpisywanie deklaracji...");
                    // The XML is written as UTF-8 text to a temporary file named after the set;
                    // the finally below deletes it whether signing succeeds, returns false, or
                    // throws.
                    string file_path = Path.Combine(Path.GetTempPath(), documents.Zestaw.Nazwa + ".edec");
                    UTF8Encoding encoding = new UTF8Encoding();
                    using (StreamWriter sw = new StreamWriter(file_path))
                        sw.Write(encoding.GetString(document));
                    Thread.Sleep(500);
                    var signer = new eSigner();
                    try
                    {
                        if (!signer.Sign(string.Format("file:///{0}", file_path), file_path))
                            return false;
                    }
                    catch (Exception ex)
                    {
                        CommonDialogs.MessageBoxError(ex);
                        return false;
                    }
                    finally
                    {
                        File.Delete(file_path);
                    }
                    b64Data = signer.Base64Signed;
                }
                else
                    b64Data = Convert.ToBase64String(document);
                // Both branches end as Base64 text and are decoded back to raw bytes here, so
                // WyslijDokument gets the plain or signed document itself.
                byte[] b64Buffer = Convert.FromBase64String(b64Data);

                WaitCursor.UpdateWaitForm("Łączenie z bramką...");
                Thread.Sleep(500);

                WaitCursor.UpdateWaitForm("Wysyłanie deklaracji...");
                Thread.Sleep(500);

                edek_gate.WyslijDokument(b64Buffer, sign, documents.Zestaw);

                WaitCursor.UpdateWaitForm("Pobieranie urzędowego potwierdzenia odbioru...");
                Thread.Sleep(1000);

                // EdekGate.PobierzUPO catches its own errors, so a failed receipt fetch still
                // reaches Zapisz, which keeps the reference id and status for a later PobierzUPO.
                edek_gate.PobierzUPO(documents.Zestaw);

                WaitCursor.UpdateWaitForm("Pobieranie zakończone");
                Thread.Sleep(100);

                // The amount, send date and reference id set above reach the database only here;
                // an exception earlier leaves them unsaved.
                Zapisz(documents.Zestaw);
                return true;            
            }
            catch (Exception ex)
            {
                CommonDialogs.MessageBoxError(ex);
                return false;
            }
            finally
            {
                WaitCursor.CloseWaitForm();
            }
        }

        /// <summary>
        /// Fetches again the UPO of a set sent before and saves the set with the answer.
        /// </summary>
        public void PobierzUPO(Zestawy zestaw)
        {
            edek_gate.PobierzUPO(zestaw);
            Zapisz(zestaw);
        }

        private static void Zapisz(Zestawy zestaw)
        {
            // Each save opens a fresh session and transaction, and SaveOrUpdate inserts a new set
            // or updates an existing one.
            using (var session = DBConnector.NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    session.SaveOrUpdate(zestaw);
                    tx.Commit();
                }
            }
        }

        public void Dispose()
        {
            edek_gate = null;
        }
    }
}
