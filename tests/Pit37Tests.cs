/*
 * Checks PIT-37 computations and the input checks under them: typed income flows to the base, tax
 * and amount due, the joint box halves the base, authors' costs are capped, and bad identifiers,
 * accounts and formats are refused. Two tests open the main window and do their work in its Shown
 * handler, reading the page panel of the set they open there. The rest fill a set through the
 * Forms helpers or call the shared helpers directly: Document.CalcTax, Validators, ProgramHelp and
 * RandomizeOpp.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Pit.Types;
using Pity;
using Pity.Base;
using Pity.Base.Classes;
using Pity.Base.Documents;
using Pity.SzybkoPit;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class Pit37Tests
    {
        [Fact]
        public void TypedIncomeGivesTaxAndAmountDue()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            Tick(pit, "6.1");
            Type(pit, "35", "60000");
            Type(pit, "36", "1335");
            Type(pit, "39", "5000");

            // 37 is 35 less 36: 60000 - 1335 = 58665, carried unchanged to 102 and 104.
            Assert.Equal(58665M, pit["37"]);
            Assert.Equal(58665M, pit["102"]);
            Assert.Equal(58665M, pit["104"]);
            Assert.Equal(Document.CalcTax(58665M), pit["105"]);
            // 114 takes the 5000 typed in 39 off the 10004 in 113: 10004 - 5000 = 5004, and 115
            // stays 0 as nothing is overpaid.
            Assert.Equal(10004M, pit["113"]);
            Assert.Equal(5004M, pit["114"]);
            Assert.Equal(0M, pit["115"]);
        }

        [Fact]
        public void JointReturnHalvesTheBaseAndOpensTheSpouseFields()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            // 66 opens only after 6.2 is ticked; then 104 is half the two incomes, (60000 + 20000)
            // / 2 = 40000, and 105 is twice the tax on that half.
            Assert.True(pit.GetField("66").IsReadOnly);
            Tick(pit, "6.2");
            Assert.False(pit.GetField("66").IsReadOnly);
            Type(pit, "35", "60000");
            Type(pit, "66", "20000");

            Assert.Equal(40000M, pit["104"]);
            Assert.Equal(2 * Document.CalcTax(40000M), pit["105"]);
        }

        [Fact]
        public void AuthorsCostsAreCappedBeforeTheIncomeIsSummed()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            Tick(pit, "6.1");
            Type(pit, "40", "100000");
            Type(pit, "41", "50000");

            // The 50000 typed in 41 is cut to 42764 on commit, so 37 is 100000 - 42764 = 57236,
            // and 63 carries the capped cost.
            Assert.Equal(42764M, pit["41"]);
            Assert.Equal(57236M, pit["37"]);
            Assert.Equal(42764M, pit["63"]);
            Assert.Equal(57236M, pit["102"]);
        }

        [Fact]
        public void OverpaymentComesOutWhenAdvancesExceedTheTax()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            Tick(pit, "6.1");
            Type(pit, "35", "20000");
            Type(pit, "39", "4000");

            // With 4000 of advances above the tax on 20000, 114 is 0 and 115 holds the difference,
            // 4000 - 113.
            Assert.Equal(0M, pit["114"]);
            Assert.Equal(4000M - pit["113"], pit["115"]);
        }

        [Fact]
        public void WrongNipIsRefusedBesideTheField()
        {
            OppSettings.Load();
            var form = new MainForm();
            // Runs in Shown, with the window up and the message loop running; Close ends
            // Application.Run.
            form.Shown += (s, e) =>
            {
                Document pit = form.NowyZestaw(DocType.PIT_37).MainDocument;
                PagePanel panel = pit.Pages[0].PagePanel;
                int index = pit.Pages[0].Fields.IndexOf(pit.GetField("1"));
                // EditField with the field's index opens its editor, and EditField(-1, field)
                // commits that field; a bad NIP makes the commit throw and leaves the message in
                // m_error for the edit control.
                panel.EditField(index, null);
                pit.GetField("1").EditControl.Text = "1234567890";
                Assert.ThrowsAny<Exception>(() => panel.EditField(-1, pit.GetField("1")));
                Assert.Equal("Nieprawidłowy numer NIP lub PESEL.", panel.m_error.GetError(pit.GetField("1").EditControl));
                // A valid NIP typed with dashes is stored as its ten digits alone.
                pit.GetField("1").EditControl.Text = "526-025-02-74";
                panel.EditField(-1, pit.GetField("1"));
                Assert.Equal("5260250274", pit.GetField("1").Value);
                form.Close();
            };
            Application.Run(form);
        }

        [Fact]
        public void PagesOfTheDocumentLeftAreDisposed()
        {
            OppSettings.Load();
            var form = new MainForm();
            PagePanel panel = null;
            form.Shown += (s, e) =>
            {
                panel = form.NowyZestaw(DocType.PIT_37).MainDocument.Pages[0].PagePanel;
                // After DodajZalacznik and Close, the PIT-37 page panel read before must be
                // disposed.
                form.DodajZalacznik(DocType.PIT_O, true);
                form.Close();
            };
            Application.Run(form);

            Assert.True(panel.IsDisposed);
        }

        [Fact]
        public void CalcTaxFollowsThe2018Scale()
        {
            // Small incomes give a negative result rather than zero: 5000 gives -540, 8000 gives
            // exactly 0, and the result rises with the income through 10000, 50000, 85528 and
            // 130000.
            Assert.Equal(-540M, Document.CalcTax(5000M));
            Assert.Equal(0M, Document.CalcTax(8000M));
            Assert.Equal(713.59M, Document.CalcTax(10000M));
            Assert.Equal(8443.98M, Document.CalcTax(50000M));
            Assert.Equal(14839.02M, Document.CalcTax(85528M));
            Assert.Equal(29626.08M, Document.CalcTax(130000M));
        }

        [Fact]
        public void IdentifiersAndAccountsAreCheckedByTheirCheckDigits()
        {
            // Most refusals change only the last digit of a valid number. NIP accepts dashes,
            // REGON takes 9 or 14 digits, and an account passes with spaces but not without its PL
            // prefix.
            Assert.True(Validators.ValidateNip("526-025-02-74"));
            Assert.False(Validators.ValidateNip("5260250275"));
            Assert.True(Validators.ValidatePesel("44051401359"));
            Assert.False(Validators.ValidatePesel("44051401358"));
            Assert.False(Validators.ValidatePesel("44133101357"));
            Assert.True(Validators.ValidateRegon("123456785"));
            Assert.False(Validators.ValidateRegon("123456786"));
            Assert.True(Validators.ValidateRegon("12345678512347"));
            Assert.True(Validators.ValidateBankAccount("PL61 1090 1014 0000 0712 1981 2874"));
            Assert.False(Validators.ValidateBankAccount("PL61109010140000071219812875"));
            Assert.False(Validators.ValidateBankAccount("61109010140000071219812874"));
        }

        [Fact]
        public void FieldInputIsCheckedByItsKind()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            // Each refused Type throws from the commit, and CancelEdit on that field follows
            // before it is typed again. Negative and comma-grouped amounts are refused, 22 wants
            // five digits and shows them as 00-123, a day.month.year entry comes back year first,
            // and 9 takes a code that ends in USKod but not free text.
            Assert.Throws<Exception>(() => Type(pit, "35", "-5"));
            pit.GetField("35").CancelEdit();
            Assert.Throws<Exception>(() => Type(pit, "35", "12,345"));
            pit.GetField("35").CancelEdit();
            Assert.Throws<Exception>(() => Type(pit, "22", "0012"));
            pit.GetField("22").CancelEdit();
            Type(pit, "22", "00123");
            Assert.Equal("00-123", pit.ToString("22"));
            Type(pit, "13", "14.05.1944");
            Assert.Equal("1944-05-14", pit.ToString("13"));
            Assert.Throws<Exception>(() => Type(pit, "9", "URZĄD, KTÓREGO NIE MA"));
            pit.GetField("9").CancelEdit();
            Type(pit, "9", "1434");
            Assert.Equal("1434", pit.USKod);
        }

        [Fact]
        public void ForeignRefundNeedsAValidAccountAndSwift()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            Type(pit, "137", "NIEMCY");
            Type(pit, "138.1", "PL61109010140000071219812875");

            // A bad account in 138.1 makes both 138.1 and 138.2 Errors; a valid account clears
            // 138.1.
            Assert.Equal(WarningType.Error, pit.GetMessageType("138.1"));
            Assert.Equal(WarningType.Error, pit.GetMessageType("138.2"));
            Type(pit, "138.1", "PL61109010140000071219812874");
            Assert.Equal(WarningType.None, pit.GetMessageType("138.1"));
        }

        [Fact]
        public void CheckBoxGroupsKeepOneOrNoneTicked()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            // 6.1 and 6.2 keep one box ticked: ticking 6.1 unticks 6.2, and ticking 6.1 again
            // leaves it ticked.
            Tick(pit, "6.2");
            Tick(pit, "6.1");
            Assert.True(pit.ToBool("6.1"));
            Assert.False(pit.ToBool("6.2"));
            Tick(pit, "6.1");
            Assert.True(pit.ToBool("6.1"));

            // 132.1 and 132.2 keep at most one ticked; 132.2 makes 134 an Error until text is
            // typed, and unticking 132.2 also unticks 133.2.
            Tick(pit, "132.1");
            Tick(pit, "133.2");
            Tick(pit, "132.2");
            Assert.False(pit.ToBool("132.1"));
            Assert.Equal(WarningType.Error, pit.GetMessageType("134"));
            Type(pit, "134", "Jan Kowalski, ul. Prosta 1, Warszawa");
            Assert.Equal(WarningType.None, pit.GetMessageType("134"));
            Tick(pit, "132.2");
            Assert.False(pit.ToBool("132.2"));
            Assert.False(pit.ToBool("133.2"));
        }

        [Fact]
        public void OppAmountIsOnePercentOfTheTaxRoundedDownToTenGroszy()
        {
            Document pit = NewSet(DocType.PIT_37).MainDocument;
            Tick(pit, "6.1");
            // 123 takes a KRS number, and its message gives the organisation's name. 124 is 1% of
            // the tax in 113 rounded down to ten groszy: 10004 × 1% = 100.04 gives 100.00, and a
            // higher income lifts it to 100.10.
            Type(pit, "123", "0000023456");
            Type(pit, "35", "60000");
            Type(pit, "36", "1335");
            Assert.Equal(10004M, pit["113"]);
            Assert.Equal(100.00M, pit["124"]);
            Assert.Equal("Stowarzyszenie Przyjaciół Zwierząt", pit.GetMessage("123"));

            Type(pit, "35", "60050");
            Assert.Equal(100.10M, pit["124"]);

            // Clearing 123 sets 124 to 0, and text in 125 with no KRS gives a Warning.
            Type(pit, "123", "");
            Assert.Equal(0M, pit["124"]);
            Type(pit, "125", "Pomoc dzieciom");
            Assert.Equal(WarningType.Warning, pit.GetMessageType("125"));
        }

        [Fact]
        public void HelpIsReadFromTheFormsHelpFile()
        {
            // GetHelp finds the text by form and field; 36 and 67 share one text, and an unknown
            // field or a form with no help gives an empty string.
            Assert.StartsWith("Identyfikator podatkowy podatnika", ProgramHelp.GetHelp(DocType.PIT_37, "1"));
            Assert.Equal(ProgramHelp.GetHelp(DocType.PIT_37, "36"), ProgramHelp.GetHelp(DocType.PIT_37, "67"));
            Assert.Equal("", ProgramHelp.GetHelp(DocType.PIT_37, "999"));
            Assert.Equal("", ProgramHelp.GetHelp(DocType.PIT_Z, "1"));
        }

        [Fact]
        public void EveryFormAndAttachmentHasItsHelp()
        {
            Documents set = NewSet(DocType.PIT_36);
            // Field 1 must have help on the three main forms and on the PIT-36 form with the
            // attachments added to its set.
            foreach (DocType type in new[] { DocType.PIT_O, DocType.PIT_B, DocType.PIT_BR, DocType.PIT_2K })
                set.AddDocument(type);
            var docs = new[] { DocType.PIT_37, DocType.PIT_36L, DocType.PIT28 }.Select(t => NewSet(t).MainDocument).Concat(set.DocItems);

            Assert.All(docs, d => Assert.NotEqual("", ProgramHelp.GetHelp(d.DocType, "1")));
            Assert.StartsWith("Kwota ulgi", ProgramHelp.GetHelp(DocType.PIT_O, "E1.7"));
        }

        [Fact]
        public void OppIsDrawnByWeightAndFoundByKrs()
        {
            OppSettings.Load();
            // Over 3000 draws a KRS with more weight must come up more often; indexing counts
            // throws if a KRS was never drawn. GetKrs with a number gives its entry, or null for
            // one it does not know.
            var counts = Enumerable.Range(0, 3000).Select(i => RandomizeOpp.GetKrs().KRS)
                .GroupBy(k => k).ToDictionary(g => g.Key, g => g.Count());

            Assert.True(counts["0000012345"] > counts["0000023456"]);
            Assert.True(counts["0000023456"] > counts["0000034567"]);
            Assert.True(counts["0000034567"] > 0);
            Assert.Equal("Fundacja Rehabilitacji", RandomizeOpp.GetKrs("0000034567").Nazwa);
            Assert.Null(RandomizeOpp.GetKrs("0000000000"));
        }
    }
}
