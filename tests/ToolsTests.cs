/*
 * Drives the helper buttons beside form fields and checks what their dialogs write back. Each test
 * builds a fresh set with NewSet and fills fields with Type and Tick. It then calls Click with the
 * expected dialog type, the field, the button name and the actions to perform on the dialog, and
 * finally reads the fields. Several tests add a PIT-O, so their asserts also cover values passed
 * between documents of one set.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Pit.Types;
using Pity.Base;
using Pity.Base.Dialogs;
using Pity.Base.Documents;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void SummingButtonAddsTheAmountsIntoTheField()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            // 1000 + 250.50 gives 1250.50, which is expected both in field 35 and in field 62.
            Click<SumatorDialog>(pit, "35", "sumator", d => { d.Add(1000M); d.Add(250.50M); d.Zatwierdz(); });

            Assert.Equal(1250.50M, pit["35"]);
            Assert.Equal(1250.50M, pit["62"]);
        }

        [Fact]
        public void CostsButtonOpensTheCostsDialog()
        {
            Document pit = NewSet(DocType.PIT_36).MainDocument;
            // The same costs dialog serves PIT-36 field 44 and PIT-37 field 36. The result depends
            // on Wariant, and here on six months; the second call leaves Miesiace unset.
            Click<KosztyUzyskaniaDialog>(pit, "44", "sumator", d => { d.Wariant = 1; d.Miesiace = 6; d.Zatwierdz(); });
            Assert.Equal(834.36M, pit["44"]);

            pit = NewSet(DocType.PIT_37).MainDocument;
            Click<KosztyUzyskaniaDialog>(pit, "36", "sumator", d => { d.Wariant = 3; d.Zatwierdz(); });
            Assert.Equal(2502.56M, pit["36"]);
        }

        [Fact]
        public void RehabilitationExpensesAreCappedByKindAndReachTheReturn()
        {
            Documents set = NewSet(DocType.PIT_37);
            Type(set.MainDocument, "35", "60000");
            Document o = set.AddDocument(DocType.PIT_O);
            // The entries total 3000 + 500 = 3500, yet 2780 is expected, so the per-kind caps cut
            // 720. The result then passes from field 19 to field 32 and on to field 99 of the
            // PIT-37.
            Click<OdliczeniaRehabilitacyjneDialog>(o, "19", "sumator", d => { d.SetWydatek(1, 3000M); d.SetWydatek(3, 500M); d.Zatwierdz(); });

            Assert.Equal(2780M, o["19"]);
            Assert.Equal(2780M, o["32"]);
            Assert.Equal(2780M, set.MainDocument["99"]);
        }

        [Fact]
        public void ChildReliefFollowsTheOrderAndMonthsOfTheChildren()
        {
            Documents set = NewSet(DocType.PIT_37);
            Tick(set.MainDocument, "6.2");
            Type(set.MainDocument, "35", "90000");
            Type(set.MainDocument, "97", "5000");
            Type(set.MainDocument, "107", "4000");
            Document o = set.AddDocument(DocType.PIT_O);
            Type(o, "38", "3");
            // SetMiesiace takes the child number and two month counts. Only the second child gets
            // a nonzero second count, and only that child gets an E2.8 value.
            Click<PitODzieci>(o, "38", "dzieci_calc", d => { d.SetMiesiace(1, 12, 0); d.SetMiesiace(2, 12, 12); d.SetMiesiace(3, 6, 0); d.Zatwierdz(); });

            Assert.Equal(1112.04M, o["E1.7"]);
            Assert.Equal(556.02M, o["E2.7"]);
            Assert.Equal(556.02M, o["E2.8"]);
            Assert.Equal(1000.02M, o["E3.7"]);
            // Field 116 must equal 5000 + 4000 from fields 97 and 107. Field 120 must hold every
            // child amount: 1112.04 + 556.02 + 1000.02 = 2668.08 from the .7 fields, plus 556.02
            // from E2.8.
            Assert.Equal(9000M, set.MainDocument["116"]);
            Assert.Equal(2668.08M + 556.02M, set.MainDocument["120"]);
        }

        [Fact]
        public void Pit36ChildReliefButtonTakesTheLimitAndTheReliefFollows()
        {
            Documents set = NewSet(DocType.PIT_36);
            Document pit = set.MainDocument;
            Tick(pit, "6.1");
            Type(pit, "43", "100000");
            Type(pit, "44", "30000");
            Type(pit, "165", "3000");
            Type(pit, "207", "2000");
            Document o = set.AddDocument(DocType.PIT_O);
            Type(o, "38", "1");
            Click<PitODzieci>(o, "38", "dzieci_calc", d => { d.SetMiesiace(1, 12, 0); d.Zatwierdz(); });
            // An empty action is passed here. The button must fill 323 with 5000, which equals the
            // 3000 + 2000 typed in fields 165 and 207, and the one-child relief of 1112.04 must
            // reach fields 325 and 327.
            Click<Form>(pit, "323", "laczna_ulga_na_dzieci", d => { });

            Assert.Equal(5000M, pit["323"]);
            Assert.Equal(1112.04M, pit["325"]);
            Assert.Equal(1112.04M, pit["327"]);
        }

        [Fact]
        public void OneChildGivesNoReliefAboveTheIncomeLimit()
        {
            Documents set = NewSet(DocType.PIT_37);
            Tick(set.MainDocument, "6.1");
            Type(set.MainDocument, "35", "120000");
            Document o = set.AddDocument(DocType.PIT_O);
            Type(o, "38", "1");
            // The same single child as in the PIT-36 case, but with 120000 in field 35 the amount
            // in E1.7 must be zero.
            Click<PitODzieci>(o, "38", "dzieci_calc", d => { d.SetMiesiace(1, 12, 0); d.Zatwierdz(); });

            Assert.Equal(0M, o["E1.7"]);
        }

        [Fact]
        public void DonationsAreCutToSixPercentOfTheIncome()
        {
            Documents set = NewSet(DocType.PIT_37);
            Type(set.MainDocument, "35", "50000");
            Document o = set.AddDocument(DocType.PIT_O);
            Click<DarowiznyPitO>(o, "13", "darowizny_calc", d =>
            {
                // Before any entry, the dialog shows 3000, which is 6% of the 50000 income. The
                // 5000 entered is then cut down to that amount.
                Assert.Equal(3000M, d.DochodKwota);
                Assert.False(d.EditOrganizacje);
                d.DarReligie = 5000M;
                d.Zatwierdz();
            });

            Assert.Equal(3000M, o["13"]);
            Assert.Equal(3000M, o["32"]);
            Assert.Equal(3000M, set.MainDocument["99"]);
        }

        [Fact]
        public void TaxOfficePickerGivesTheOfficeCode()
        {
            Document pit = NewSet(DocType.PIT28).MainDocument;
            // Setting DialogResult to OK closes the picker as accepted. Field 5 then shows the
            // office name, and USKod keeps the chosen code.
            Click<UrzedySkarboweDialog>(pit, "5", "urzedy_skarbowe", d => { d.Urzad = "3021"; d.DialogResult = DialogResult.OK; });

            Assert.Equal("PIERWSZY URZĄD SKARBOWY W POZNANIU", pit.ToString("5"));
            Assert.Equal("3021", pit.USKod);
        }

        [Fact]
        public void GusButtonFillsTheBlockOfTheNumberFound()
        {
            Documents set = NewSet(DocType.PIT_36);
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "21", "7010123452");
            Click<Form>(b, "21", "gus", d => { });

            Assert.Equal("SOFTWARE HOUSE SP. J.", b.ToString("19"));
            Assert.Equal("141234562", b.ToString("22"));
            Assert.Equal("ul. Prosta 10 5 00-838 WARSZAWA", b.ToString("23"));

            Type(b, "8", "360524135");
            // The button beside field 7 reads the number from field 8, so the button's field and
            // the field holding the number can differ.
            Click<Form>(b, "7", "gus", d => { });
            Assert.Equal("Działalność rachunkowo-księgowa", b.ToString("7"));
            Assert.Equal("ul. Długa 3 31-147 KRAKÓW", b.ToString("9"));
        }

        [Fact]
        public void GusButtonSaysSoWhenTheNumberIsUnknown()
        {
            var messages = new List<string>();
            // Replacing the static message hook collects the texts instead of showing them. The
            // unknown number must produce exactly one message and leave fields 30 and 33 empty.
            CommonDialogs.Show = (text, caption, icon) => messages.Add(text);
            Documents set = NewSet(DocType.PIT_36);
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "32", "5260250274");
            Click<Form>(b, "30", "gus", d => { });

            Assert.Equal(new[] { "Brak danych podmiotu" }, messages);
            Assert.Equal("", b.ToString("30"));
            Assert.Equal("", b.ToString("33"));
        }
    }
}
