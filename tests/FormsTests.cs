/*
 * Drives the tax forms the way a user fills them and checks the fields the document works out,
 * read back by their form numbers. A set is made with NewSet, fields are typed or ticked with the
 * Forms helpers, and attachments are added with AddDocument or from the main window's attachment
 * menu. Their amounts are checked where they land in the main form, and removing an attachment
 * checks that its sums, counts and numbering are taken back. Tick flips a box, so a second Tick
 * unticks it unless the form holds the box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Pit.Types;
using Pity;
using Pity.Base;
using Pity.Base.Documents;
using Pity.SzybkoPit;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class FormsTests
    {
        [Fact]
        public void Pit36ComputesTaxOnBusinessIncome()
        {
            // NewSet loads the OPP settings and builds a fresh set, so the test starts from empty
            // fields.
            Document pit = NewSet(DocType.PIT_36).MainDocument;
            Tick(pit, "6.1");
            Type(pit, "43", "100000");
            Type(pit, "44", "30000");
            Type(pit, "47", "10000");
            Type(pit, "328", "1000");

            // 96 is revenue 43 less costs 44: 100000 - 30000 = 70000, and 169 carries the same
            // 70000 down.
            Assert.Equal(70000M, pit["96"]);
            Assert.Equal(70000M, pit["169"]);
            // The tax is checked against Document.CalcTax rather than a fixed number, so the scale
            // itself is tested only in the CalcTax scale test.
            Assert.Equal(Document.CalcTax(70000M), pit["202"]);
            Assert.Equal(12044M, pit["215"]);
            // 217 comes out 10000 below 215, the amount typed in 47: 12044 - 10000 = 2044.
            Assert.Equal(2044M, pit["217"]);
            Assert.NotEqual(0M, pit["338"]);
            Assert.Equal(-pit["339"], pit["341"]);
        }

        [Fact]
        public void Pit36SOpensTheYearOfItsOwnBox()
        {
            // The second argument of NewSet sets PrzedsiebiorstwoWSpadku in the document
            // parameters, and with it the form gets the extra pit36s field.
            Document pit = NewSet(DocType.PIT_36, true).MainDocument;
            Assert.NotNull(pit.GetField("pit36s"));
            // 42_3 stays read-only until 41b is ticked; once open it is an Error while empty, and
            // typing a year in it clears the Error.
            Assert.True(pit.GetField("42_3").IsReadOnly);
            Tick(pit, "41b");
            Assert.False(pit.GetField("42_3").IsReadOnly);
            Assert.Equal(WarningType.Error, pit.GetMessageType("42_3"));
            Type(pit, "42_3", "2015");
            Assert.Equal(WarningType.None, pit.GetMessageType("42_3"));
        }

        [Fact]
        public void Pit36LTaxesTheIncomeOfItsPitB()
        {
            Documents set = NewSet(DocType.PIT_36L);
            Document pit = set.MainDocument;
            // The PIT/B is added to the set rather than typed into the main form; its 10 and 11
            // reach 13 and 14 of the PIT-36L.
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "10", "100000");
            Type(b, "11", "40000");
            Type(pit, "27", "1000");

            Assert.Equal(100000M, pit["13"]);
            Assert.Equal(40000M, pit["14"]);
            Assert.Equal(1000M, pit["27"]);
            // 31 is the PIT/B income less 27: 100000 - 40000 - 1000 = 59000, and 43 is 19% of it,
            // 59000 × 0.19 = 11210. 146 is 1 with the one PIT/B.
            Assert.Equal(59000M, pit["31"]);
            Assert.Equal(11210M, pit["43"]);
            Assert.Equal(1M, pit["146"]);

            // A pair typed on the main form adds in: 20 = 5000 - 2000 = 3000, and 31 grows from
            // 59000 to 62000.
            Type(pit, "18", "5000");
            Type(pit, "19", "2000");
            Assert.Equal(3000M, pit["20"]);
            Assert.Equal(62000M, pit["31"]);
        }

        [Fact]
        public void Pit28SplitsRevenueSharesAndTaxDue()
        {
            Document pit = NewSet(DocType.PIT28).MainDocument;
            Type(pit, "111", "5000");
            Type(pit, "114", "1000");
            Type(pit, "123", "3000");

            // 119 is 111 less 114: 5000 - 1000 = 4000.
            Assert.Equal(4000M, pit["119"]);
            Assert.Equal(1000M, pit["124"]);
            // Typing 2000 in 115 leaves 1000 in it, so the form limits what 115 keeps instead of
            // taking the typed amount.
            Type(pit, "115", "2000");
            Assert.Equal(1000M, pit["115"]);
        }

        [Fact]
        public void Pit28TaxesTwentyPercentRevenueIn108AndKeepsTheTyped109()
        {
            Documents set = NewSet(DocType.PIT28);
            Document pit = set.MainDocument;
            // 109 is typed before the PIT/28A exists; the test checks that the typed 100 survives
            // the recomputing done when the attachment is added and typed into.
            Type(pit, "109", "100");
            Type(set.AddDocument(DocType.PIT28A), "13", "10000");

            // 108 is 20% of the 10000 typed in 13 of the PIT/28A, and 110 adds the typed 109: 2000
            // + 100 = 2100.
            Assert.Equal(2000M, pit["108"]);
            Assert.Equal(100M, pit["109"]);
            Assert.Equal(2100M, pit["110"]);
        }

        [Fact]
        public void Pit28TaxesTheRevenueOfItsPit28AAndPit28BAddedFromTheMainWindow()
        {
            // The work runs in the Shown handler, with the window up and the message loop running;
            // Close ends Application.Run, and the asserts then read the set left behind.
            OppSettings.Load();
            var form = new MainForm();
            Documents set = null;
            string[] menu36 = null, menu28 = null;
            form.Shown += (s, e) =>
            {
                // A PIT-36 set is opened first only to read its attachment menu, which must offer
                // the spouse's PIT/B; the PIT-28 set opened after it must offer no spouse item.
                form.NowyZestaw(DocType.PIT_36);
                menu36 = Zalaczniki(form).Select(i => i.Text).ToArray();
                set = form.NowyZestaw(DocType.PIT28);
                menu28 = Zalaczniki(form).Select(i => i.Text).ToArray();
                // The attachments are added by clicking menu items found by their exact Polish
                // text, so renaming a menu item breaks this test.
                Zalaczniki(form).Single(i => i.Text == "Dodaj PIT/28A podatnika").PerformClick();
                Zalaczniki(form).Single(i => i.Text == "Dodaj PIT/28B podatnika").PerformClick();
                form.Close();
            };
            Application.Run(form);
            Document pit = set.MainDocument;
            Document a = set.GetFirstDocument(DocType.PIT28A);
            Type(pit, "5", "3021");
            Tick(pit, "6.1");
            XmlTests.FillTaxpayer(pit, "7");
            Type(a, "6", "HANDEL");
            Type(a, "8", "10000");
            Type(a, "9", "20000");
            Type(set.GetFirstDocument(DocType.PIT28B), "65", "5000");

            Assert.Contains("Dodaj PIT/B małżonka", menu36);
            Assert.DoesNotContain(menu28, t => t.Contains("małżonka"));
            // 40 sums 8 of the PIT/28A and 65 of the PIT/28B: 10000 + 5000 = 15000; 41 takes 9 of
            // the PIT/28A, 20000.
            Assert.Equal(15000M, pit["40"]);
            Assert.Equal(20000M, pit["41"]);
            // 102 is 3% of 15000 = 450 and 103 is 5.5% of 20000 = 1100; 110 and 113 hold their sum
            // 1550, and 146 and 148 are 1 with one of each attachment.
            Assert.Equal(450M, pit["102"]);
            Assert.Equal(1100M, pit["103"]);
            Assert.Equal(1550M, pit["110"]);
            Assert.Equal(1550M, pit["113"]);
            Assert.Equal(1M, pit["146"]);
            Assert.Equal(1M, pit["148"]);
            // The attachment elements are found by local name, so the check does not depend on the
            // XML namespace; amounts are written with two decimals.
            XElement xml = XmlTests.Serialize(set);
            XElement za = xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT28_A");
            Assert.Equal("HANDEL", XmlTests.Value(za, "P_6"));
            Assert.Equal("20000.00", XmlTests.Value(za, "P_9"));
            Assert.Equal("5000.00", XmlTests.Value(xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT28_B"), "P_65"));

            // Removing the PIT/28A leaves only the PIT/28B's 5000: 41 drops to 0 and 110 to 3% of
            // 5000 = 150.
            set.RemoveDocument(a);
            Assert.Equal(0M, pit["41"]);
            Assert.Equal(150M, pit["110"]);
        }

        /// <summary>
        /// Returns the items of the Załączniki menu; Single throws if the main menu has no such
        /// item or more than one.
        /// </summary>
        static ToolStripItem[] Zalaczniki(MainForm form)
        {
            return form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Załączniki").DropDownItems.Cast<ToolStripItem>().ToArray();
        }

        [Fact]
        public void PitOReliefsReachPit37AndAreNumbered()
        {
            Documents set = NewSet(DocType.PIT_37);
            Document pit = set.MainDocument;
            Tick(pit, "6.1");
            Type(pit, "35", "60000");
            // Two PIT/O are added but only the first gets amounts, so 99 and 109 take its 1000 and
            // 300 while 128 counts both.
            Document o1 = set.AddDocument(DocType.PIT_O);
            Document o2 = set.AddDocument(DocType.PIT_O);
            Type(o1, "17", "1000");
            Type(o1, "34", "300");

            Assert.Equal(1000M, pit["99"]);
            Assert.Equal(300M, pit["109"]);
            Assert.Equal(2M, pit["128"]);
            // Field 4 numbers the PIT/O in the order they were added, 1 and 2; typing 100 in D1.4
            // of the second gives a Warning on its D1.1.
            Assert.Equal(1M, o1["4"]);
            Assert.Equal(2M, o2["4"]);
            Type(o2, "D1.4", "100");
            Assert.Equal(WarningType.Warning, o2.GetMessageType("D1.1"));

            // Removing the first PIT/O takes its amounts back to 0, drops the count to 1 and
            // renumbers the other PIT/O to 1.
            set.RemoveDocument(o1);
            Assert.Equal(0M, pit["99"]);
            Assert.Equal(0M, pit["109"]);
            Assert.Equal(1M, pit["128"]);
            Assert.Equal(1M, o2["4"]);
        }

        [Fact]
        public void PitOOpensSixChildSlotsWhenMoreChildrenAreGiven()
        {
            Document o = NewSet(DocType.PIT_37).AddDocument(DocType.PIT_O);
            // Giving 7 in 38 must make the sixth child row, E6.1, editable.
            Type(o, "38", "7");

            Assert.False(o.GetField("E6.1").IsReadOnly);
        }

        [Fact]
        public void PitOReliefsReachPit36AndPit28()
        {
            Documents set36 = NewSet(DocType.PIT_36);
            Tick(set36.MainDocument, "6.1");
            Type(set36.MainDocument, "43", "100000");
            Document o = set36.AddDocument(DocType.PIT_O);
            Type(o, "17", "1000");
            Type(o, "34", "300");
            // With a PIT-36 main form the same PIT/O amounts land in 171 and 211, and 428 is 1
            // with one PIT/O.
            Assert.Equal(1000M, set36.MainDocument["171"]);
            Assert.Equal(300M, set36.MainDocument["211"]);
            Assert.Equal(1M, set36.MainDocument["428"]);

            Documents set28 = NewSet(DocType.PIT28);
            Type(set28.MainDocument, "111", "5000");
            o = set28.AddDocument(DocType.PIT_O);
            // Under PIT-28, 38 on the PIT/O is read-only; the 300 typed in 34 reaches 116 and
            // comes off 119: 5000 - 300 = 4700.
            Assert.True(o.GetField("38").IsReadOnly);
            Type(o, "34", "300");
            Assert.Equal(300M, set28.MainDocument["116"]);
            Assert.Equal(4700M, set28.MainDocument["119"]);
            Assert.Equal(1M, set28.MainDocument["144"]);
        }

        [Fact]
        public void PitBTotalsReachTheRowOfItsPersonInPit36()
        {
            Documents set = NewSet(DocType.PIT_36);
            Document pit = set.MainDocument;
            // 6.2 is ticked for a joint return; bm, added with false as the second argument, feeds
            // other rows of PIT-36 than b1 and b2.
            Tick(pit, "6.2");
            Document b1 = set.AddDocument(DocType.PIT_B);
            Document b2 = set.AddDocument(DocType.PIT_B);
            Document bm = set.AddDocument(DocType.PIT_B, false);
            Type(b1, "10", "50000");
            Type(b2, "11", "20000");
            Type(bm, "16", "8000");

            // b1's 53 already holds b2's amount, so the totals sum the PIT/B added without false:
            // 52 = 50000, 53 = 20000, 54 = 50000 - 20000 = 30000. The same three reach 59 to 61,
            // and bm's 8000 in 16 reaches 114 and 116.
            Assert.Equal(50000M, b1["52"]);
            Assert.Equal(20000M, b1["53"]);
            Assert.Equal(30000M, b1["54"]);
            Assert.Equal(50000M, pit["59"]);
            Assert.Equal(20000M, pit["60"]);
            Assert.Equal(30000M, pit["61"]);
            Assert.Equal(8000M, pit["114"]);
            Assert.Equal(8000M, pit["116"]);
        }

        [Fact]
        public void PitBrReliefIsCappedByPitBIncomeAndReachesPit36L()
        {
            Documents set = NewSet(DocType.PIT_36L);
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "10", "10000");
            Type(b, "11", "7000");
            Document br = set.AddDocument(DocType.PIT_BR);
            Type(br, "13", "5000");

            // The 5000 typed in 13 shows whole in 42, but 43 is capped at the PIT/B income 10000 -
            // 7000 = 3000; that 3000 reaches 32 of the PIT-36L, and 149 is 1 with the one PIT/BR.
            Assert.Equal(5000M, br["42"]);
            Assert.Equal(3000M, br["43"]);
            Assert.Equal(3000M, set.MainDocument["32"]);
            Assert.Equal(1M, set.MainDocument["149"]);

            // Ticking 61 makes F1.63 an Error until text is typed in F2.63.
            Tick(br, "61");
            Assert.Equal(WarningType.Error, br.GetMessageType("F1.63"));
            Type(br, "F2.63", "Instytut Badawczy");
            Assert.Equal(WarningType.None, br.GetMessageType("F1.63"));
        }

        [Fact]
        public void Pit2KBelongsToItsPersonAndKeepsOneBoxTicked()
        {
            Documents set = NewSet(DocType.PIT_37);
            // k is added plain and km with false; both are children of the main form, listed in
            // the order added, and field 6 is read-only only on k.
            Document k = set.AddDocument(DocType.PIT_2K);
            Document km = set.AddDocument(DocType.PIT_2K, false);

            Assert.Same(set.MainDocument, k.MasterDocument);
            Assert.Equal(new[] { k, km }, set.MainDocument.GetChildDocuments(DocType.PIT_2K));
            Assert.True(k.GetField("6").IsReadOnly);
            Assert.False(km.GetField("6").IsReadOnly);
            // Ticking 9.1 leaves it ticked, and a year typed in 14 gives an Info message rather
            // than an Error.
            Tick(k, "9.1");
            Assert.True(k.ToBool("9.1"));
            Type(k, "14", "2010");
            Assert.Equal(WarningType.Info, k.GetMessageType("14"));
        }
    }
}
