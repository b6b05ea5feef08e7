/*
 * Builds a PIT-O attachment from a list of documents. The first document acts as master and
 * supplies both subjects and most fixed positions. Every document, the master included, adds to
 * the totals for positions 38 to 40 and contributes child rows to sections D and E. Each element
 * is cast to PIT_O_Document for the per-child deduction sums, so the list must hold only that
 * type. The list must also be non-empty, because list[0] is read first.
 */
using eDeklaracje.Schemas.PIT36;
using Pity;
using Pity.Base.Documents;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_O_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_O GetZalacznik_PIT_O(List<Document> list)
        {

            // list[0] is both the source of master fields and the first item of the loops below,
            // so its own 38 to 40 values and child rows are counted too.
            Document masterDoc = list[0];                
            Zalacznik_PIT_O pitO = new Zalacznik_PIT_O();
            pitO.Naglowek = new TNaglowek_PIT_O();
            pitO.Naglowek.WariantFormularza = 23;
            pitO.Naglowek.KodFormularza = new TNaglowek_PIT_OKodFormularza();

            pitO.Podmiot1 = new Zalacznik_PIT_OPodmiot1();
            // The subject fields here are numbered 5 to 7, and 8 to 10 for the spouse, with
            // identifiers in fields 1 and 2. This differs from the other attachments.
            pitO.Podmiot1.DataUrodzenia = GetDate(masterDoc.GetField("7").Value);
            pitO.Podmiot1.ImiePierwsze = masterDoc.GetField("6").Value.ToString();
            pitO.Podmiot1.Nazwisko = masterDoc.GetField("5").Value.ToString();
            // The identifier is not stripped of dashes. IsNip below only picks its element name.
            pitO.Podmiot1.Item = masterDoc.GetField("1").Value.ToString();
            if (((PageNipPeselField)masterDoc.GetField("1")).IsNip())
            {
                pitO.Podmiot1.ItemElementName = ItemChoiceType1.NIP;
            }
            else
            {
                pitO.Podmiot1.ItemElementName = ItemChoiceType1.PESEL;
            }            
            // Podmiot2 is created only for a joint return; otherwise it stays null.
            if (masterDoc.MasterDocument.IsRazem)
            {
                pitO.Podmiot2 = new Zalacznik_PIT_OPodmiot2();

                pitO.Podmiot2.DataUrodzenia = GetDate(masterDoc.GetField("10").Value);
                pitO.Podmiot2.ImiePierwsze = masterDoc.GetField("9").Value.ToString();
                pitO.Podmiot2.Nazwisko = masterDoc.GetField("8").Value.ToString();
                pitO.Podmiot2.Item = masterDoc.GetField("2").Value.ToString();

                if (((PageNipPeselField)masterDoc.GetField("2")).IsNip())
                {
                    pitO.Podmiot2.ItemElementName = ItemChoiceType1.NIP;
                }
                else
                {
                    pitO.Podmiot2.ItemElementName = ItemChoiceType1.PESEL;
                } 
            }                
            


            pitO.PozycjeSzczegolowe = new Zalacznik_PIT_OPozycjeSzczegolowe();

            // Copies positions 11 through 28 from the master document only.
            for (int i = 11; i <= 28; i++)
            {
                SetFieldValue(masterDoc, pitO.PozycjeSzczegolowe, i, true);
            }
            string str = masterDoc.GetField("29").Value.ToString();
            // Positions 30 and 31 are emitted only when text position 29 is filled, and then even
            // if they are zero.
            if (!string.IsNullOrEmpty(str))
            {
                pitO.PozycjeSzczegolowe.P_29 = str;


                pitO.PozycjeSzczegolowe.P_30 = masterDoc.ToDecimal("30");
                pitO.PozycjeSzczegolowe.P_30Specified = true;
                
                pitO.PozycjeSzczegolowe.P_31 = masterDoc.ToDecimal("31");
                pitO.PozycjeSzczegolowe.P_31Specified = true;
            }

            // Copies positions 32 through 37 from the master document.
            for (int i = 32; i <= 37; i++)
            {
                SetFieldValue(masterDoc, pitO.PozycjeSzczegolowe, i, true);
            }

            
            // These totals gather positions 38 to 40 and the per-child deductions across every
            // document in the list.
            decimal sum38 = 0;
            decimal razemOdliczeniPodatnik=0;
            decimal razemOdliczeniaMalzonek=0;
            decimal sumDochodTotalDzieci=0;
            decimal sumStrata = 0;

            foreach (Document doc in list)
            {
                sum38 += doc.ToDecimal("38");
                
                // SumOdliczenieDzieciPodatnik and SumOdliczenieDzieciMalzonek come from each
                // PIT_O_Document. A different Document type in the list raises
                // InvalidCastException here.
                razemOdliczeniPodatnik += ((PIT_O_Document)doc).SumOdliczenieDzieciPodatnik();
                razemOdliczeniaMalzonek += ((PIT_O_Document)doc).SumOdliczenieDzieciMalzonek();
                sumDochodTotalDzieci += doc.ToDecimal("39");
                sumStrata += doc.ToDecimal("40");
            }
            
            // The whole block 38 to 40 is written only when the summed position 38 is positive.
            // Otherwise 38A, 38B, 39 and 40 stay unspecified, even if the sums for 39 or 40 are
            // non-zero.
            if (sum38 > 0)
            {

                // P_38 is a string, so the decimal total is formatted with the current culture's
                // number format.
                pitO.PozycjeSzczegolowe.P_38 = sum38.ToString();
                //Jeżeli deklarujemy odliczenie dla dzieci większa niz 1 do maksymalnej wartosc 5400zł do podzielenia między podatnika i małżonka. Jeżeli wiecej to trzeba ręcznie wypełnić 38A i 38B
                if (razemOdliczeniPodatnik <= 2700)//podatnik może rozliczyć do 2700 zł pozostałą kwotę może przekazać na rzecz współmałżonka
                {
                    pitO.PozycjeSzczegolowe.P_38A = razemOdliczeniPodatnik;
                }
                else
                {
                    // Each share is capped separately. For example, taxpayer deductions of 1800
                    // and 1500 sum to 3300, so 38A becomes 2700, and 38A plus 38B can reach at
                    // most 5400.
                    pitO.PozycjeSzczegolowe.P_38A = 2700;
                }
                pitO.PozycjeSzczegolowe.P_38ASpecified = true;                

                if (razemOdliczeniaMalzonek<= 2700)//j.w.
                {
                    pitO.PozycjeSzczegolowe.P_38B = razemOdliczeniaMalzonek;
                }
                else
                {
                    pitO.PozycjeSzczegolowe.P_38B = 2700;
                }
                pitO.PozycjeSzczegolowe.P_38BSpecified = true;

                pitO.PozycjeSzczegolowe.P_39 = sumDochodTotalDzieci;
                pitO.PozycjeSzczegolowe.P_39Specified = true;

                pitO.PozycjeSzczegolowe.P_40 = sumStrata;
                pitO.PozycjeSzczegolowe.P_40Specified = true;

            }


            // Copies positions 41 and 42 from the master document.
            for (int i = 41; i <= 42; i++)
            {
                SetFieldValue(masterDoc, pitO.PozycjeSzczegolowe, i, true);
            }

            str = masterDoc.GetField("43").Value.ToString();
            // Positions 44 and 45 follow the same rule as 30 and 31: they are emitted only when
            // text position 43 is filled.
            if (!string.IsNullOrEmpty(str))
            {

                pitO.PozycjeSzczegolowe.P_43 = str;

                pitO.PozycjeSzczegolowe.P_44 = masterDoc.ToDecimal("44");
                pitO.PozycjeSzczegolowe.P_44Specified = true;

                pitO.PozycjeSzczegolowe.P_45 = masterDoc.ToDecimal("45");
                pitO.PozycjeSzczegolowe.P_45Specified = true;
            }

            for (int i = 46; i <= 47; i++)
            {
                SetFieldValue(masterDoc, pitO.PozycjeSzczegolowe, i, true);

            }

            // Position 4 is always emitted as 1.
            pitO.PozycjeSzczegolowe.P_4 = 1;
            pitO.PozycjeSzczegolowe.P_4Specified = true;

            //dane o małoletnich dzieciach

            List<Zalacznik_PIT_OPozycjeSzczegoloweP_D> dzieciD = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_D>();
            List<Zalacznik_PIT_OPozycjeSzczegoloweP_E> dzieciE = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_E>();

            // The D and E lists are created once and shared across documents, so rows build up
            // over the list. P_D and P_E are reassigned after each document with the running
            // array, and the last assignment holds every row. For example, two D rows in the
            // master and one in the next document end as three.
            foreach (Document doc in list)
            {
                for (int i = 1; i <= 5; i++)
                {
                    // A D row is taken only when IsAllEntered reports D{i}.1 as filled. Slots 1 to
                    // 5 are checked in each document.
                    if(doc.IsAllEntered(string.Format("D{0}.1",i)))
                    {
                        Zalacznik_PIT_OPozycjeSzczegoloweP_D d = new Zalacznik_PIT_OPozycjeSzczegoloweP_D();
                        d.P_D1 = doc.GetField(string.Format("D{0}.1",i)).Value.ToString();
                        // The country is fixed to PL for every D row.
                        d.P_D3 = TKodKraju.PL;
                        d.P_D4 = doc.ToDecimal(string.Format("D{0}.4", i));
                        decimal kq = doc.ToDecimal(string.Format("D{0}.5", i));
                        // D5 is emitted only when it is positive.
                        if (kq>0)
                        {
                            d.P_D5 = kq;
                            d.P_D5Specified = true;
                        }
                         dzieciD.Add(d);
                    }

                }
                
                if(dzieciD.Count >0)
                pitO.PozycjeSzczegolowe.P_D = dzieciD.ToArray();
                // Up to six E rows are checked per document. E1 to E4 are read first, for every
                // slot, before deciding whether to keep the row.
                for (int i = 1; i <= 6; i++)
                {
                    string pole= string.Format("E{0}.1",i);
                    string P_E1 = doc.GetField(pole).Value.ToString();   
                    pole = string.Format("E{0}.2", i);
                    string P_E2 = doc.GetField(pole).Value.ToString();
                    pole = string.Format("E{0}.3", i);
                    string P_E3 = doc.GetField(pole).Value.ToString();
                    pole = string.Format("E{0}.4", i);
                    
                    DateTime dt = GetDate(doc.GetField(pole).Value);
                    // A row is kept when E1 is filled, or when E2 and E3 are both filled and
                    // GetDate produced a real date. For example, empty E1, filled E2 and E3 and an
                    // empty date skips the row silently.
                    if (!string.IsNullOrEmpty(P_E1) || ((!string.IsNullOrEmpty(P_E2)) && (!string.IsNullOrEmpty(P_E3)) && (dt!=DateTime.MinValue)))
                    {
                            Zalacznik_PIT_OPozycjeSzczegoloweP_E e = new Zalacznik_PIT_OPozycjeSzczegoloweP_E();
                            //nie dodajemy lub pomijamy E2, E3 oraz E4 w zaleznosci od tego co podał podatnik
                            System.Collections.Generic.List<ItemsChoiceType2> listaCh = new System.Collections.Generic.List<ItemsChoiceType2>();
                            System.Collections.Generic.List<Object> listaE = new System.Collections.Generic.List<Object>();
                            // Items and ItemsElementName are parallel arrays, where entry k of
                            // listaCh names the element holding listaE[k]. The row carries either
                            // E1 alone, or E2, E3 and E4 in that order.
                            if (!string.IsNullOrEmpty(P_E1))
                            {
                                listaCh.Add(ItemsChoiceType2.P_E1);
                                listaE.Add(P_E1);
                            }
                            else
                            {
                                listaCh.Add(ItemsChoiceType2.P_E2);
                                listaE.Add(P_E2);

                                listaCh.Add(ItemsChoiceType2.P_E3);
                                listaE.Add(P_E3);

                                if (dt == DateTime.MinValue)
                                {
                                    throw new Exception("Błąd konwersji daty urodzenia dziecka nr [" + i.ToString() + "]");
                                }
                                listaCh.Add(ItemsChoiceType2.P_E4);
                                listaE.Add(dt);
                                
                            }

                            e.Items = listaE.ToArray();
                            e.ItemsElementName = listaCh.ToArray();

                            
                            
                            // E5 and E6 are read as bytes and E7 and E8 as decimals. E9 is always
                            // 1.
                            e.P_E5 = doc.ToByte(string.Format("E{0}.5",i));
                            e.P_E6 = doc.ToByte(string.Format("E{0}.6",i));
                            e.P_E7 = doc.ToDecimal(string.Format("E{0}.7", i));
                            e.P_E8 = doc.ToDecimal(string.Format("E{0}.8", i));
                            e.P_E9 = 1;
                        dzieciE.Add(e);
                    }
                }

                if (dzieciE.Count > 0)
                    pitO.PozycjeSzczegolowe.P_E = dzieciE.ToArray();

            }
            return pitO;
        }
    }
}
