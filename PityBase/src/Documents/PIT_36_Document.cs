/*
 * Defines a seven-page form drawn over a PDF, whose numbered fields are filled by the user, by
 * attached child documents and by a long recalculation chain. DocumentNew creates every field and
 * numbers most of them from one running counter. The names it produces are exactly the keys that
 * Validate, UpdateFromChilds and the attachment methods read and write. UpdateFromChilds copies
 * PIT_Z, PIT_ZG and PIT_NP values into fixed positions, while AddAttachmentValues and
 * RemoveAttachmentValues register and drop the per-PIT_ZG sources for the same calc fields.
 * Validate recomputes income rows, totals, caps, the CalcTax result in 202, the PIT_O amounts in
 * 325–327 and the final balance in 338–341, then hands over to the base class. The two
 * recalculations feed each other: Validate reads 199, 200, 204, 205, 173 and 174 from
 * UpdateFromChilds, and UpdateFromChilds reads 96, 151 and 202 from the last Validate.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Pity.Base.Dialogs;
using Pity.Base.Events;
using Pit.Types;
using System;

namespace Pity.Base.Documents
{  
  /// <summary>
  /// Fields are addressed by their string names through the indexer, ToDecimal, ToBool and
  /// GetField, so every numeric literal below is a field name, not a constant.
  /// </summary>
  public class PIT_36_Document : Document
  {
    /// <summary>
    /// The PDF path and DocType are fixed per class; bPodatnik is passed straight to the base,
    /// which exposes it as Podatnik, and DocumentNew uses it to decide whether field 324 gets a
    /// recalculation button.
    /// </summary>
    public PIT_36_Document(Documents docs, bool bPodatnik, DocumentParameters parameters)
      : base(docs, bPodatnik, parameters)
    {
      m_pdfName = @"Pdf\pit-36.pdf";
      m_docType = DocType.PIT_36;
    }

    /// <summary>
    /// Runs the base checks first, then adds errors for dependent fields that were left empty. Each
    /// ticked checkbox requires the year field paired with it.
    /// </summary>
    protected override void DisplayWarningMessages()
    {
      base.DisplayWarningMessages();
      PageField field = null;

      // Clearing the three year fields first lets an error vanish once the year is typed or the
      // box unticked; without it a message from an earlier pass would stay attached to the field.
      ClearErrorMessage(new string[] { "42_1", "42_2", "42_3" });
      if (ToBool("40"))
      {
        field = GetField("42_1");
        if (field.IsEmpty())
        {
          UpdateErrorMessage(WarningType.Error, field.Name, "Podaj rok lub nie zaznaczaj kwadratu w pozycji 40");
        }
      }
      // The pairing is by position: 40 goes with 42_1, 40a with 42_2 and 41b with 42_3. The same
      // pairs are locked and emptied in Validate when their box is unticked.
      if (ToBool("40a"))
      {
        field = GetField("42_2");
        if (field.IsEmpty())
        {
          UpdateErrorMessage(WarningType.Error, field.Name, "Podaj rok lub nie zaznaczaj kwadratu w pozycji 40a");
        }
      }
      if (ToBool("41b"))
      {
        field = GetField("42_3");
        if (field.IsEmpty())
        {
          UpdateErrorMessage(WarningType.Error, field.Name, "Podaj rok lub nie zaznaczaj kwadratu w pozycji 41b");
        }
      }
      // The message on 161 is reset to WarningType.None and then re-raised only if still needed.
      // For example, 162 = 0 and 163 = 500 with 161 empty gives an error on 161; typing any text
      // into 161 clears it on the next call.
      UpdateErrorMessage(WarningType.None, "161", "");
      if (ToDecimal("162") > 0 || ToDecimal("163") > 0)
      {
        field = GetField("161");
        if (field.IsEmpty())
        {
          UpdateErrorMessage(WarningType.Error, field.Name, "Należy wymienić źródla strat z lat ubiegłych");
        }
      }

      // Ticking 433.2 makes the text field 435 mandatory; 433.1 or neither box imposes no
      // requirement here.
      if (ToBool("433.2"))
      {
        field = GetField("435");
        if (field.IsEmpty())
        {
          UpdateErrorMessage(WarningType.Error, field.Name, "Należy wypełnić pozycję 435");
        }
      }

    }

    /// <summary>
    /// Every field that the code below builds with += is zeroed first, so repeated calls do not
    /// pile up. Without the reset, a PIT_Z value of 1000 read into 54 twice would show 2000.
    /// </summary>
    public override void UpdateFromChilds()
    {
      base.UpdateFromChilds();
      this["53"] = 0.0M;
      this["54"] = 0.0M;
      this["55"] = 0.0M;
      this["56"] = 0.0M;
      this["58"] = 0.0M;
      this["108"] = 0.0M;
      this["109"] = 0.0M;
      this["110"] = 0.0M;
      this["111"] = 0.0M;
      this["113"] = 0.0M;
      this["198"] = 0.0M;
      this["199"] = 0.0M;
      this["200"] = 0.0M;
      this["204"] = 0.0M;
      this["205"] = 0.0M;

      // GetFirstDocument is asked once with true and once with false, giving one PIT_Z for the
      // Podatnik side and one for the other side; either may be null and is then skipped.
      Document pdf = m_documents.GetFirstDocument(DocType.PIT_Z, true);
      Document mdf = m_documents.GetFirstDocument(DocType.PIT_Z, false);

      if (pdf != null)
      {
        // Field 53 is assigned rather than added, and the PIT_ZG loop below then adds each
        // Podatnik child's field 13 onto it.
        this["53"] = pdf["52"];
        // The cast requires field 39 to hold a bool, and a null value throws. The PIT_Z income
        // goes to 58 when 39 is ticked and to 55 otherwise, as 39a routes the spouse's.
        this["54"] += pdf["53"];
        if (!(bool)GetField("39").Value)
          this["55"] += pdf["54"];
        else
          this["58"] += pdf["54"];
        this["56"] += pdf["55"];
      }
      if (mdf != null)
      {
        // Mirrors the block above for the non-Podatnik PIT_Z into 108–113, with 39a choosing
        // between 110 and 113 in the same way 39 chooses between 55 and 58.
        this["108"] += mdf["52"];
        this["109"] += mdf["53"];
        if (!(bool)GetField("39a").Value)
          this["110"] += mdf["54"];
        else
          this["113"] += mdf["54"];
        this["111"] += mdf["55"];
      }

      // acc_43 and acc_98 collect PIT_ZG field 28 per side, and _204 and _205 collect field 29 per
      // side. They are used after the loop to size 204 and 205.
      decimal acc_43 = 0;
      decimal acc_98 = 0;
      decimal _204 = 0;
      decimal _205 = 0;

      // SetCalcValue stores each child's value keyed by its GuidDocument and source field name.
      // This is the same pair that AddAttachmentValues registers and RemoveAttachmentValues drops,
      // so several PIT_ZG children can each contribute to one field.
      foreach (Document ch in GetChildDocuments(DocType.PIT_ZG))
      {
        if (ch.Podatnik)
        {
          // Podatnik children map source fields 9, 16, 19, 22 and 25 to 43, 64, 69, 74 and 89.
          // These targets are the calc fields DocumentNew creates, the first column of their rows.
          PageField field_43 = GetField("43");
          decimal val = ch.ToDecimal("9");
          field_43.SetCalcValue(val, ch.GuidDocument, "9");
          acc_43 += ch["28"];
          this["53"] += ch["13"];

          PageField field_64 = GetField("64");
          val = ch.ToDecimal("16");
          field_64.SetCalcValue(val,ch.GuidDocument,"16");

          PageField field_69 = GetField("69");
          val = ch.ToDecimal("19");
          field_69.SetCalcValue(val, ch.GuidDocument, "19");

          PageField field_74 = GetField("74");
          val = ch.ToDecimal("22");
          field_74.SetCalcValue(val, ch.GuidDocument, "22");

          PageField field_89 = GetField("89");
          val = ch.ToDecimal("25");
          field_89.SetCalcValue(val, ch.GuidDocument, "25");

          this["199"] += ch["27"];
          _204 += ch["29"];
        }
        else
        {
          // Non-Podatnik children map the same source fields to 98, 119, 124, 129 and 144. Here
          // the raw field Value goes through Convert.ToDecimal, which turns a null into 0.
          PageField field_98 = GetField("98");
          decimal val = Convert.ToDecimal(ch.GetField("9").Value);
          field_98.SetCalcValue(val, ch.GuidDocument, "9");
          acc_98 += ch["28"];
          this["108"] += ch["13"];

          PageField field_119 = GetField("119");
          val = Convert.ToDecimal(ch.GetField("16").Value);
          field_119.SetCalcValue(val, ch.GuidDocument, "16");

          PageField field_124 = GetField("124");
          val = Convert.ToDecimal(ch.GetField("19").Value);
          field_124.SetCalcValue(val, ch.GuidDocument, "19");

          PageField field_129 = GetField("129");
          val = Convert.ToDecimal(ch.GetField("22").Value);
          field_129.SetCalcValue(val, ch.GuidDocument, "22");

          PageField field_144 = GetField("144");
          val = Convert.ToDecimal(ch.GetField("25").Value);
          field_144.SetCalcValue(val, ch.GuidDocument, "25");

          this["200"] += ch["27"];
          _205 += ch["29"];
        }
      }

      // Shares the tax in 202, from the last Validate, in proportion to acc_43 over total 96.
      // Example: 202 = 10000, acc_43 = 20000 and 96 = 80000 give 2500. When 96 is zero or negative
      // the share stays 0 and no division happens.
      decimal tax_37 = 0;
      if (this["96"] > 0 && this["96"] != 0)
        tax_37 = this["202"] * acc_43 / this["96"];

      decimal tax_149 = 0;
      if (this["151"] > 0 && this["151"] != 0)
        tax_149 = this["202"] * acc_98 / this["151"];

      // Each result is capped by the summed PIT_ZG field 29 of its side. Continuing the example, a
      // _204 of 1800 makes 204 = 1800; a _204 of 3000 leaves it at 2500.
      this["204"] = Math.Min(tax_37, _204);
      this["205"] = Math.Min(tax_149, _205);

      IsOpen = false;
      // Field 43 of every PIT_NP child is summed by side and assigned to 173 and 174, replacing
      // earlier values. Validate then subtracts 175 and 176 from these to get 177 and 178.
      List<Document> podatnik_np = GetChildDocuments(DocType.PIT_NP);
      decimal sum_43_podatnik = 0, sum_43_malzonek = 0;
      foreach (Document dd in podatnik_np)
      {
        if (dd.Podatnik)
          sum_43_podatnik += dd.ToDecimal("43");
        else
          sum_43_malzonek += dd.ToDecimal("43");
      }
      this["173"] = sum_43_podatnik;
      this["174"] = sum_43_malzonek;

    }

    /// <summary>
    /// Walks all PIT_ZG documents in m_documents, not only this document's children, and registers
    /// each as a source labelled "Pit ZG" on the same five fields per side that UpdateFromChilds
    /// fills.
    /// </summary>
    public override void AddAttachmentValues()
    {
      List<Document> pzg_list = m_documents.GetDocuments(DocType.PIT_ZG);
      foreach (Document pzg in pzg_list)
      {
        if (pzg.Podatnik)
        {
          GetField("43").AddCalcValue(pzg.GuidDocument, "9", "Pit ZG",false);
          GetField("64").AddCalcValue(pzg.GuidDocument, "16", "Pit ZG",false);
          GetField("69").AddCalcValue(pzg.GuidDocument, "19", "Pit ZG",false);
          GetField("74").AddCalcValue(pzg.GuidDocument, "22", "Pit ZG",false);
          GetField("89").AddCalcValue(pzg.GuidDocument, "25", "Pit ZG",false);
        }
        else
        {
          GetField("98").AddCalcValue(pzg.GuidDocument, "9", "Pit ZG",false);
          GetField("119").AddCalcValue(pzg.GuidDocument, "16", "Pit ZG",false);
          GetField("124").AddCalcValue(pzg.GuidDocument, "19", "Pit ZG",false);
          GetField("129").AddCalcValue(pzg.GuidDocument, "22", "Pit ZG",false);
          GetField("144").AddCalcValue(pzg.GuidDocument, "25", "Pit ZG",false);
        }
      }
    }

    /// <summary>
    /// Removes the sources that AddAttachmentValues registered for one document. The side is chosen
    /// from d.Podatnik, so it must match the side used when the document was added, or its entries
    /// remain in the other set of fields.
    /// </summary>
    public override void RemoveAttachmentValues(Document d)
    {
      if (d.Podatnik)
      {
        GetField("43").RemoveCalcValue(d.GuidDocument, "9");
        GetField("64").RemoveCalcValue(d.GuidDocument, "16");
        GetField("69").RemoveCalcValue(d.GuidDocument, "19");
        GetField("74").RemoveCalcValue(d.GuidDocument, "22");
        GetField("89").RemoveCalcValue(d.GuidDocument, "25");
      }
      else
      {
        GetField("98").RemoveCalcValue(d.GuidDocument, "9");
        GetField("119").RemoveCalcValue(d.GuidDocument, "16");
        GetField("124").RemoveCalcValue(d.GuidDocument, "19");
        GetField("129").RemoveCalcValue(d.GuidDocument, "22");
        GetField("144").RemoveCalcValue(d.GuidDocument, "25");
      }
    }

    /// <summary>
    /// pf is the field that changed, or null. Every call recomputes the whole chain from the top,
    /// and the order of steps matters because later formulas read fields written by earlier ones in
    /// the same pass.
    /// </summary>
    public override void Validate(PageField pf, bool validate_main = true)
    {
      var doc = this;

      // Uses pf to keep one box ticked within each group, 6.1–6.4 and 10.1–10.2.
      CheckBoxesOnlyOne(pf, new string[] { "6.1", "6.2", "6.3", "6.4" });
      CheckBoxesOnlyOne(pf, new string[] { "10.1", "10.2" });
      // Field 8 is forced off unless 6.2 or 6.3 is ticked; ticking it alongside 6.1 or 6.4 is
      // undone on the next validation.
      bool b_62and63 = ToBool("6.2") || ToBool("6.3");

      if (!b_62and63)
      {
        GetField("8").SetValue(false);
      }
      

      decimal total_posn = 0;
      PageField fld = null;

      #region Source income

      // Makes 39 and 40 exclusive. Ticking one clears both and then restores the ticked one: with
      // 40 on, ticking 39 leaves 39 on and 40 off. Unticking skips the clearing, so pf just stays
      // off. The bool cast needs a bool Value.
      if (pf != null)
      {
        if (pf.Name == "39" || pf.Name == "40")
        {
          object val = pf.Value;
          if ((bool)val)
          {
            GetField("39").SetValue(false);
            GetField("40").SetValue(false);
          }
          pf.SetValue(val);
        }
        // Same exclusivity for 39a and 40a, which guard 113 and 42_2 in the same way as 39 and 40
        // guard 58 and 42_1.
        if (pf.Name == "39a" || pf.Name == "40a")
        {
          object val = pf.Value;
          if ((bool)val)
          {
            GetField("39a").SetValue(false);
            GetField("40a").SetValue(false);
          }
          pf.SetValue(val);
        }
      }
      // Without 39, field 58 is locked and zeroed. UpdateFromChilds routes the PIT_Z income into
      // 55 instead of 58 in that case.
      if (!ToBool("39"))
      {
        GetField("58").Attribute = Field.FieldAttribute.ReadOnly;
        doc["58"] = 0;

      }
      else
        GetField("58").Attribute = Field.FieldAttribute.Normal;

      // Without 39a, field 113 is locked and zeroed, mirroring 58 for the other side; it is set
      // once more further down before the totals read it.
      if (!ToBool("39a"))
      {
        GetField("113").Attribute = Field.FieldAttribute.ReadOnly;
        doc["113"] = 0;
      }
      else
        GetField("113").Attribute = Field.FieldAttribute.Normal;

      // An unticked 40, 40a or 41b locks and empties its year field. This keeps
      // DisplayWarningMessages from asking for a year that is not needed.
      if (!ToBool("40"))
      {
        GetField("42_1").Attribute = Field.FieldAttribute.ReadOnly;
        GetField("42_1").SetValue(string.Empty);
      }
      else
        GetField("42_1").Attribute = Field.FieldAttribute.Normal;

      if (!ToBool("40a"))
      {
        GetField("42_2").Attribute = Field.FieldAttribute.ReadOnly;
        GetField("42_2").SetValue(string.Empty);
      }
      else
        GetField("42_2").Attribute = Field.FieldAttribute.Normal;
      if (!ToBool("41b"))
      {
        GetField("42_3").Attribute = Field.FieldAttribute.ReadOnly;
        GetField("42_3").SetValue(string.Empty);
      }
      else
        GetField("42_3").Attribute = Field.FieldAttribute.Normal;

      // Each pair stores the difference both ways, so one is always the negative of the other;
      // nothing in this method clamps either. Example: 43 = 50000, 48 = 0, 44 = 3000 and 49 = 0
      // give 45 = 47000 and 46 = -47000.
      doc["45"] = doc["43"] + doc["48"] - (doc["44"] + doc["49"]);
      doc["46"] = doc["44"] + doc["49"] - (doc["43"] + doc["48"]);
      // The row of field 50 has no cost column, so its result 51 simply copies the income.
      doc["51"] = doc["50"];

      // 55 and 56 are rebuilt here from 53 and 54, replacing whatever UpdateFromChilds added into
      // them.
      doc["55"] = doc["53"] - doc["54"];
      doc["56"] = doc["54"] - doc["53"];

      doc["61"] = doc["59"] - doc["60"];
      doc["62"] = doc["60"] - doc["59"];

      doc["66"] = doc["64"] - doc["65"];
      doc["67"] = doc["65"] - doc["64"];

      doc["71"] = doc["69"] - doc["70"];
      doc["72"] = doc["70"] - doc["69"];

      // The row of 74 is combined with the row of 79 and 80 before the two-way difference, like 43
      // with 48 and 49 above.
      doc["76"] = doc["74"] + doc["79"] - (doc["75"] + doc["80"]);
      doc["77"] = doc["75"] + doc["80"] - (doc["74"] + doc["79"]);

      doc["83"] = doc["81"] - doc["82"];
      doc["84"] = doc["82"] - doc["81"];

      doc["87"] = doc["85"] - doc["86"];
      doc["88"] = doc["86"] - doc["85"];

      doc["91"] = doc["89"] - doc["90"];
      doc["92"] = doc["90"] - doc["89"];

      // The four loops build the column totals: 94 sums the first column, 95 the second, 96 the
      // third and 97 the last. 96 is also the divisor UpdateFromChilds uses to share 202 into 204.
      total_posn = 0;
      foreach (string posn in new string[] { "43", "48", "50", "53", "59", "64", "69", "74", "79", "81", "85", "89" })
        total_posn += ToDecimal(posn);
      GetField("94").SetValue(total_posn);

      total_posn = 0;
      foreach (string posn in new string[] { "44", "49", "54", "60", "65", "70", "75", "80", "82", "86", "90" })
        total_posn += ToDecimal(posn);
      GetField("95").SetValue(total_posn);

      total_posn = 0;
      foreach (string posn in new string[] { "45", "51", "55", "58", "61", "66", "71", "76", "83", "87", "91" })
        total_posn += ToDecimal(posn);
      GetField("96").SetValue(total_posn);

      total_posn = 0;
      foreach (string posn in new string[] { "47", "52", "57", "63", "68", "73", "78", "93" })
        total_posn += ToDecimal(posn);
      GetField("97").SetValue(total_posn);

      // Malzonek

      doc["100"] = doc["98"] + doc["103"] - (doc["99"] + doc["104"]);
      // Fields 100–147 mirror 45–92 for the other side, mostly offset by 55: 45 becomes 100, 55
      // becomes 110 and 91 becomes 146.
      doc["101"] = doc["99"] + doc["104"] - (doc["98"] + doc["103"]);
      doc["106"] = doc["105"];
      doc["110"] = doc["108"] - doc["109"];
      doc["111"] = doc["109"] - doc["108"];
      
      // Repeats the 39a rule for 113 just before 151 reads it.
      fld = GetField("113");
      if (!ToBool("39a"))
      {
        fld.Attribute = Field.FieldAttribute.ReadOnly;
        fld.SetValue(0);
      }
      else
        fld.Attribute = Field.FieldAttribute.Normal;

      doc["116"] = doc["114"] - doc["115"];
      doc["117"] = doc["115"] - doc["114"];

      doc["121"] = doc["119"] - doc["120"];
      doc["122"] = doc["120"] - doc["119"];


      doc["126"] = doc["124"] - doc["125"];
      doc["127"] = doc["125"] - doc["124"];

      doc["131"] = doc["129"] + doc["134"] - (doc["130"] + doc["135"]);
      doc["132"] = doc["130"] + doc["135"] - (doc["129"] + doc["134"]);

      doc["138"] = doc["136"] - doc["137"];
      doc["139"] = doc["137"] - doc["136"];

      doc["142"] = doc["140"] - doc["141"];
      doc["143"] = doc["141"] - doc["140"];


      doc["146"] = doc["144"] - doc["145"];
      doc["147"] = doc["145"] - doc["144"];

      // 149–152 are the other side's column totals, matching 94–97; 151 is the divisor for the
      // share written into 205.
      doc["149"] = doc["98"] + doc["103"] + doc["105"] + doc["108"] + doc["114"] + doc["119"] + doc["124"] + doc["129"] + doc["134"] + doc["136"] + doc["140"] + doc["144"];
      doc["150"] = doc["99"] + doc["104"] + doc["109"] + doc["115"] + doc["120"] + doc["125"] + doc["130"] + doc["135"] + doc["137"] + doc["141"] + doc["145"];
      doc["151"] = doc["100"] + doc["106"] + doc["110"] + doc["113"] + doc["116"] + doc["121"] + doc["126"] + doc["131"] + doc["138"] + doc["142"] + doc["146"];
      doc["152"] = doc["102"] + doc["107"] + doc["112"] + doc["118"] + doc["123"] + doc["128"] + doc["133"] + doc["148"];
      #endregion

      #region Tax calculation

      // Caps 49, 80, 104 and 135 at 42764.00 with a warning. The totals above were already summed
      // in this pass, so a capped amount reaches 94/95 and 149/150 only on the next Validate.
      if (ToDecimal("49") > 42764)
      {
        UpdateErrorMessage(WarningType.Warning, "49", "Ograniczono kwotę.");
        doc["49"] = 42764.00M;
      }
      if (ToDecimal("80") > 42764)
      {
        UpdateErrorMessage(WarningType.Warning, "80", "Ograniczono kwotę.");
        doc["80"] = 42764.00M;
      }
      if (ToDecimal("104") > 42764)
      {
        UpdateErrorMessage(WarningType.Warning, "104", "Ograniczono kwotę.");
        doc["104"] = 42764.00M;
      }
      if (ToDecimal("135") > 42764)
      {
        UpdateErrorMessage(WarningType.Warning, "135", "Ograniczono kwotę.");
        doc["135"] = 42764.00M;
      }

      // 165 may not exceed 96 + 153 − 157 − 162. Example: 96 = 60000, 153 = 0, 157 = 2000 and 162
      // = 5000 give 55000, so an entered 60000 becomes 55000 with a warning. 166 is capped the
      // same way from 151, 154, 158 and 163.
      decimal sum = ToDecimal("96") + ToDecimal("153") - ToDecimal("157") - ToDecimal("162");
      if (ToDecimal("165") > sum)
      {
        UpdateErrorMessage(WarningType.Warning, "165", "Ograniczono kwotę.");
        GetField("165").SetValue(sum);
      }

      sum = doc["151"] + doc["154"] - doc["158"] - doc["163"];
      if (doc["166"] > sum)
      {
        UpdateErrorMessage(WarningType.Warning, "166", "Ograniczono kwotę.");
        doc["166"] = sum;
      }

      // 167 may not exceed 165, and 168 may not exceed 166. Both run after those limits were
      // themselves capped.
      if (doc["167"] > doc["165"])
      {
        UpdateErrorMessage(WarningType.Warning, "167", "Ograniczono kwotę.");
        doc["167"] = doc["165"];
      }
      if (doc["168"] > doc["166"])
      {
        UpdateErrorMessage(WarningType.Warning, "168", "Ograniczono kwotę.");
        doc["168"] = doc["166"];
      } 
      
      

      // 169 and 170 are the per-side bases after all deductions; only 169 subtracts 164, because
      // DocumentNew creates 164 in the first column only.
      doc["169"] = doc["96"] + doc["153"] - doc["157"] - doc["159"] - doc["162"] - doc["164"] - doc["165"];
      doc["170"] = doc["151"] + doc["154"] - doc["158"] - doc["160"] - doc["163"] - doc["166"];
      // 171 and 172 are capped at their base, and 175 and 176 at what remains after them. Example:
      // 169 = 40000 and 171 = 10000 allow at most 30000 in 175.
      if (doc["171"] > doc["169"])
      {
        UpdateErrorMessage(WarningType.Warning, "171", "Ograniczono kwotę.");
        doc["171"] = doc["169"] ;
      }
      if (doc["172"] > doc["170"])
      {
        UpdateErrorMessage(WarningType.Warning, "172", "Ograniczono kwotę.");
        doc["172"] = doc["170"] ;
      }
      if (doc["175"] > doc["169"] - doc["171"])
      {
        UpdateErrorMessage(WarningType.Warning, "175", "Ograniczono kwotę.");
        doc["175"] = doc["169"] - doc["171"];
      }
      if (doc["176"] > doc["170"] - doc["172"])
      {
        UpdateErrorMessage(WarningType.Warning, "176", "Ograniczono kwotę.");
        doc["176"] = doc["170"] - doc["172"] ;
      }
      // 177 and 178 subtract these amounts from the PIT_NP sums that UpdateFromChilds placed in
      // 173 and 174.
      doc["177"] = doc["173"] - doc["175"];
      doc["178"] = doc["174"] - doc["176"];
      // 182 merges both sides into one base, then subtracts 171, 172, 175, 176 and 179–181; 183 is
      // capped by it.
      doc["182"] = doc["169"] + doc["170"] - doc["171"] - doc["172"] - doc["175"] - doc["176"] - doc["179"] - doc["180"] - doc["181"];
      if (doc["183"] > doc["182"])
      {
        UpdateErrorMessage(WarningType.Warning, "183", "Ograniczono kwotę.");
        doc["183"] = doc["182"] ;
      }
      // 198 adds 188 and 189 back after subtracting 183–185, so it can exceed 182.
      doc["198"] = doc["182"] - doc["183"] - doc["184"] - doc["185"] + doc["188"] + doc["189"];
      // With 6.1 ticked, 201 is the whole of 198; otherwise it is half. Example: 198 = 100000
      // gives 201 = 50000 when 6.1 is off.
      if (ToBool("6.1"))
        doc["201"] = doc["198"];
      else
        doc["201"] = doc["198"] / 2.0M;

      // When PIT_ZG children supplied 199 or 200, an average rate over the enlarged base is
      // applied to 201 instead of taxing 201 directly. Example with 6.1 off: 198 = 80000, 199 =
      // 20000 and 200 = 0 give a base of 50000; the rate is CalcTax(50000)/50000 rounded to four
      // places, and 201 = 40000 times that rate is order_first.
      decimal order_first = 0;
      if (doc["199"] > 0 || doc["200"] > 0)
      {
        decimal avg_tax_percent = 0;
        if (ToBool("6.1"))
        {
          avg_tax_percent = CalcTax(doc["198"] + doc["199"]);
          avg_tax_percent = avg_tax_percent / (doc["198"] + doc["199"]);
          avg_tax_percent = Math.Round(avg_tax_percent, 4);
        }
        else
        {
          avg_tax_percent = CalcTax((doc["198"] + doc["199"] + doc["200"]) / 2.0M);
          avg_tax_percent = avg_tax_percent / ((doc["198"] + doc["199"] + doc["200"]) / 2.0M);
          avg_tax_percent = Math.Round(avg_tax_percent, 4);
        }
        order_first = doc["201"] * avg_tax_percent;
      }
      else
        order_first = CalcTax(doc["201"]);

      // The halved base taxed without 6.1 is doubled back, so 202 always covers the full 198.
      if (ToBool("6.1"))
        doc["202"] = order_first;
      else
        doc["202"] = order_first*2;
      // A negative tax from CalcTax is floored at zero, so the caps below never go negative.
      if (doc["202"] < 0)
        doc["202"] = 0;

      // 206 subtracts 204 and 205, which UpdateFromChilds computed from 202 of the previous pass.
      doc["206"] = doc["202"] + doc["203"] - doc["204"] - doc["205"];
      // 207 and 208 together may not exceed 206. If 207 alone is larger, 207 takes all of 206 and
      // 208 becomes 0; otherwise 208 takes the remainder. Example: 206 = 3000, 207 = 2000 and 208
      // = 1500 give 208 = 1000.
      if (doc["207"] + doc["208"] > doc["206"])
      {
        if (doc["207"] > doc["206"])
        {
          doc["208"] = 0.0M;
          doc["207"] = doc["206"];
          UpdateErrorMessage(WarningType.Warning, "207", "Ograniczono kwotę.");
          UpdateErrorMessage(WarningType.Warning, "208", "Ograniczono kwotę.");
        }
        else
        {
          doc["208"] = doc["206"] - doc["207"];
          UpdateErrorMessage(WarningType.Warning, "208", "Ograniczono kwotę.");
        }
      }

      // 209 and 210 are capped by 207 and 208 after those were adjusted above, so the order of
      // these blocks matters.
      if (doc["209"] > doc["207"])
      {
        UpdateErrorMessage(WarningType.Warning, "209", "Ograniczono kwotę.");
        doc["209"] = doc["207"] ;
      }

      if (doc["210"] > doc["208"])
      {
        UpdateErrorMessage(WarningType.Warning, "210", "Ograniczono kwotę.");
        doc["210"] = doc["208"];
      }
      // An excess of 211 + 212 over 206 − 207 − 208 only raises errors on both fields and changes
      // no value, so 213 below can come out negative.
      decimal sum_211_212 = doc["211"] + doc["212"];
      decimal tax_after_deduction = doc["206"] - doc["207"] - doc["208"];
      if (sum_211_212 > tax_after_deduction)
      {
        UpdateErrorMessage(WarningType.Error, "211", "Suma kwot 211 i 212 przekracza kwotę 206 - 207 - 208.");
        UpdateErrorMessage(WarningType.Error, "212", "Suma kwot 211 i 212 przekracza kwotę 206 - 207 - 208.");
      }

      doc["213"] = doc["206"] - doc["207"] - doc["208"] - doc["211"] - doc["212"];
      if (doc["214"] > doc["213"])
      {
        doc["214"] = doc["213"];
      }
      // 215 is what remains after 214; 216 collects 97, 152, 155 and 156; 217 and 218 are their
      // two-way difference, like the income pairs.
      doc["215"] = doc["213"] - doc["214"];
      doc["216"] = doc["97"] + doc["152"] + doc["155"] + doc["156"];
      doc["217"] = doc["215"] - doc["216"];
      doc["218"] = doc["216"] - doc["215"];

      #region PIT-37
      // Each total sums twelve fields from two related rows built by AddKSectionRow. Plain rows
      // give six fields (219–224), and rows with the seventh field give seven (243–249), so 249,
      // 256, 263, 270, 301, 308, 315 and 322 are the seventh fields that hold these sums.
      doc["249"] = SumFields(new int[] { 219, 220, 221, 222, 223, 224, 243, 244, 245, 246, 247, 248 });
      doc["256"] = SumFields(new int[] { 225, 226, 227, 228, 229, 230, 250, 251, 252, 253, 254, 255 });
      doc["263"] = SumFields(new int[] { 231, 232, 233, 234, 235, 236, 257, 258, 259, 260, 261, 262 });
      doc["270"] = SumFields(new int[] { 237, 238, 239, 240, 241, 242, 264, 265, 266, 267, 268, 269 });
      doc["301"] = SumFields(new int[] { 271, 272, 273, 274, 275, 276, 295, 296, 297, 298, 299, 300 });
      doc["308"] = SumFields(new int[] { 277, 278, 279, 280, 281, 282, 302, 303, 304, 305, 306, 307 });
      doc["315"] = SumFields(new int[] { 283, 284, 285, 286, 287, 288, 309, 310, 311, 312, 313, 314 });
      doc["322"] = SumFields(new int[] { 289, 290, 291, 292, 293, 294, 316, 317, 318, 319, 320, 321 });
      #endregion

      // N - oblicz ulgę na dzieci
      var children = m_documents.GetDocuments(DocType.PIT_O);
      // Per-side sums from the PIT_O documents and their first document's own entries; all stay
      // zero when no PIT_O exists.
      decimal tax_podatnik = 0, tax_malzonek = 0;
      decimal request_podatnik = 0, request_malzonek = 0;

      int dzieci_count = 0;

      // request_podatnik and request_malzonek are read once, from fields 39 and 40 of the first
      // PIT_O. With no PIT_O they stay zero.
      for (int i = 0; i < children.Count; i++)
      {
        // The cast needs every PIT_O entry to be a PIT_O_Document. dzieci_count adds field 38 of
        // each one and decides below whether anything is applied.
        var p_o = (PIT_O_Document)children[i];
        if (i == 0)
        {
          request_podatnik = p_o.ToDecimal("39");
          request_malzonek = p_o.ToDecimal("40");
        }
        tax_podatnik += p_o.SumOdliczenieDzieciPodatnik();
        tax_malzonek += p_o.SumOdliczenieDzieciMalzonek();
        dzieci_count += Convert.ToInt32(children[i].GetField("38").Value);
      }
      // Nothing is written unless a PIT_O exists and the field 38 total is positive. 325 and 326
      // are only set when 323 or 324 is positive, so an unset one keeps its old value. Example:
      // 323 = 1500, 324 = 0, tax_podatnik = 2000 and a request of 0 give 325 = 2000, and 327 is
      // capped to 1500 if 326 holds 0.
      if (children.Count > 0 && dzieci_count > 0)
      {
        if (doc["323"] > 0)
        {
          doc["325"] = tax_podatnik - request_podatnik;
        }
        if (doc["324"] > 0)
        {
          doc["326"] = tax_malzonek - request_malzonek;
        }
        doc["327"] = doc["325"] + doc["326"];
        if (doc["327"] > doc["323"] + doc["324"])
          doc["327"] = doc["323"] + doc["324"];
      }

      // podatek - posn.215 - obliczony
      doc["329"] = doc["256"] + doc["308"] - doc["215"];
      // 334 and 335 are capped at 332 and 333.
      if (doc["334"] > doc["332"])
      {
        UpdateErrorMessage(WarningType.Warning, "334", "Ograniczono kwotę.");
        doc["334"] = doc["332"] ;
      }
      if (doc["335"] > doc["333"])
      {
        UpdateErrorMessage(WarningType.Warning, "335", "Ograniczono kwotę.");
        doc["335"] = doc["333"] ;
      }
      // 338 and 340 are the two signs of one balance, and the 327 amount moves each one. Example:
      // 215 = 5000, 328 = 6000, the other terms 0 and 327 = 500 give 338 = -1000, 339 = -1500, 340
      // = 1000 and 341 = 1500.
      doc["338"] = doc["215"] + doc["329"] + doc["330"] + doc["331"] + doc["336"] + doc["337"] - doc["328"];
      doc["339"] = doc["338"] - doc["327"];
      doc["340"] = doc["328"] - (doc["215"] + doc["329"] + doc["330"] + doc["331"] + doc["336"] + doc["337"]);
      doc["341"] = doc["327"] + doc["340"];

      // PIT - OPP
      doc["416"] = SetOPPValue(doc["215"]);
      // 416 is written just above from 215, so ValidateOpp sees the current value.
      ValidateOpp();
      // Each attachment type's count goes into its own field, 420–429, refreshed on every
      // validation.
      SetFieldChildCount(DocType.PIT_Z, "420");
      SetFieldChildCount(DocType.PIT_NP, "421");
      SetFieldChildCount(DocType.PIT_NM, "422");
      SetFieldChildCount(DocType.PIT_D, "423");
      SetFieldChildCount(DocType.PIT_P, "424");
      SetFieldChildCount(DocType.PIT_K, "425");
      SetFieldChildCount(DocType.PIT_8AR, "426");
      SetFieldChildCount(DocType.PIT_8C, "427");
      SetFieldChildCount(DocType.PIT_O, "428");
      SetFieldChildCount(DocType.PIT_ZG, "429");

      // 433.1 and 433.2 allow at most one, as do 434.1–434.3. With no 433 box ticked, all 434
      // boxes are cleared; with 433.1 ticked, only 434.1 can stay.
      CheckBoxesOneOrNothing(pf, new string[] { "433.1", "433.2" });
      CheckBoxesOneOrNothing(pf, new string[] { "434.1", "434.2", "434.3" });
      
      if (!ToBool("433.2") && !ToBool("433.1"))
      {
        GetField("434.1").SetValue(false);
        GetField("434.2").SetValue(false);
        GetField("434.3").SetValue(false);
      }
      else 
      {
        if (ToBool("433.1"))
        {
          GetField("434.2").SetValue(false);
          GetField("434.3").SetValue(false);
        }
      }

      CheckBoxesOneOrNothing(pf, new string[] { "436.1", "436.2" });
      #endregion

      // The base class runs last so it sees every field this pass wrote; it always gets true,
      // whatever validate_main was.
      base.Validate(pf, true);
    }

    /// <summary>
    /// When IsRazem is false, EnableMalzonek receives true, which sets the listed fields ReadOnly;
    /// when IsRazem is true they become Normal.
    /// </summary>
    public override void SetEnableMalzonek()
    {
      base.SetEnableMalzonek();
      EnableMalzonek(!IsRazem);
    }

    /// <summary>
    /// Only sets attributes and leaves values as they are, so locking a field keeps any amount
    /// already in it.
    /// </summary>
    private void EnableMalzonek(bool enable)
    {
      Field.FieldAttribute attr;

      if (enable)
        attr = Field.FieldAttribute.ReadOnly;
      else
        attr = Field.FieldAttribute.Normal;

      // Fields 24–36 come from the second AddPodatnikDataNew call in DocumentNew, which starts
      // numbering at 24.
      SetFieldAttribute(24, 36, attr);
      string[] names = new string[] { "2",
                                      "37a", "38a", "39a", "40a", "41a",
                                      "98", "99", "102", "103", "104", "105", "107",
                                      "119", "120", "123", "124", "125", "128",
                                      "129", "130", "133", "134", "135",
                                      "136", "137", "140", "141", "144", "145", "148",
                                      "158", "160",
                                      "163",
                                      "166", "168",
                                      "176",
                                      "181",
                                      "185", "187", "189", "191", "193", "195", "197",
                                      "208", "210", "211",
                                      "326", "331", "333", "335", "337"};
      SetFieldAttribute(names, attr);

      // oplarta poochodowa na PPK
      SetFieldAttribute(271, 322, attr);

      // Sekcja K, L, M
      SetFieldAttribute(354, 365, attr);

      // sekcja N
      SetFieldAttribute(378, 389, attr);

      // sekcja O
      SetFieldAttribute(402, 413, attr);
    }

    // Nowy dokument: oddzielne funkcje dla podatnika i małżonka.
    public override void DocumentNew()
    {
      // field_name starts at 43 and is passed by ref into AddTable and the row helpers, so each
      // created field takes the next number. Adding or removing one field shifts every later name
      // and breaks the arithmetic in Validate.
      int page_count = 0;

      #region Page 1

      // Positions are pixels on the page image; pos_y is a cursor moved down row by row, and
      // field_y is the usual row step, changed per page.
      float field_y = 49, pos_y = 84;
      int name_w = 97;
      int field_name = 43;

      var doc = this;
      PageField fld;
      Page page1 = new Page(doc, page_count++);
      // The Tag strings on fields 1 and 2 are kept with the fields.
      page1.AddNipPeselField("1", new Rectangle(187, (int)pos_y, 323, 26)).Tag = "Podatnik.Nip";
      pos_y += field_y;

      fld = page1.AddNipPeselField("2", new Rectangle(187, (int)pos_y, 323, 26));
      fld.Tag = "Malzonek.Nip";

      page1.AddNrRefField("3", new Rectangle(630, (int)pos_y, 250, 26));

      // PrzedsiebiorstwoWSpadku chooses both the name and the position of this line field.
      if (PrzedsiebiorstwoWSpadku)
        page1.AddLineField("pit36s", new Rectangle(50, 180, 90, 26));
      else
        page1.AddLineField("pit36", new Rectangle(147, 180, 100, 26));

      // Field 5 carries the Tax.Year tag and is read-only, so the user cannot edit it here.
      fld = page1.AddYearField("5", new Rectangle(555, 376, 112, 26));
      fld.Tag = "Tax.Year";
      fld.Attribute = Field.FieldAttribute.ReadOnly;

      pos_y = 588;
      // pole 6.1, 6.2
      fld = page1.AddCheckedField("6.1", new RectangleF(114, pos_y, 15, 15));
      fld = page1.AddCheckedField("6.2", new RectangleF(268, pos_y, 15, 15));
      // pole 6.3
      fld = page1.AddCheckedField("6.3", new RectangleF(616, pos_y, 15, 15));
      // pole 6.4
      fld = page1.AddCheckedField("6.4", new RectangleF(860, pos_y, 15, 15));

      pos_y += 63;
      // pole 7
      fld = page1.AddCheckedField("7", new RectangleF(114, pos_y, 15, 15));
      // pole 8
      fld = page1.AddCheckedField("8", new RectangleF(616, pos_y, 15, 15));
      pos_y += 155;
      fld = page1.AddUSTextField("9", new RectangleF(105, pos_y, 990, 26));

      pos_y += 51;
      // pole 10
      fld = page1.AddCheckedField("10.1", new RectangleF(425, pos_y, 15, 15));
      // The Tag strings on 10.1 and 10.2 travel with the fields; Validate keeps only one of the
      // two ticked.
      fld.Tag = "pit.zlozenie";

      fld = page1.AddCheckedField("10.2", new RectangleF(612, pos_y, 15, 15));
      fld.Tag = "pit.korekta";

      pos_y += 194;
      // pole od 11...
      AddPodatnikDataNew(page1, "Podatnik", 11, name_w, (int)pos_y, field_y, 0);
      pos_y += 245;
      // pole od 24
      AddPodatnikDataNew(page1, "Malzonek", 24, name_w, (int)pos_y, field_y, 0);
      m_pages.Add(page1);

      #endregion

      #region Page 2
      Page page2 = new Page(doc, page_count++);

      // column_1 to column_4 hold the four amount columns and column_5 the narrow last column;
      // page 3 shifts them all to the right.
      float column_1, column_2, column_3, column_4, column_5, column_6, field_width;

      // column pozycja 
      column_1 = 352;
      // column podatnik
      column_2 = 499;
      // column razem
      column_3 = 645;
      // column oplata
      column_4 = 790;
      // only one
      column_5 = 950;
      field_width = 136;

      pos_y = 154;
      // Checkboxes 37–41b and the year fields 42_x are named explicitly, so the counter is still
      // at 43 when the numbered rows start.
      fld = page2.AddCheckedField("37", new RectangleF(127, pos_y, 15, 15));
      fld = page2.AddCheckedField("37a", new RectangleF(217, pos_y, 15, 15));

      pos_y += 30;
      fld = page2.AddCheckedField("38", new RectangleF(127, pos_y, 15, 15));
      fld = page2.AddCheckedField("38a", new RectangleF(217, pos_y, 15, 15));

      pos_y += 29;
      fld = page2.AddCheckedField("39", new RectangleF(127, pos_y, 15, 15));
      fld = page2.AddCheckedField("39a", new RectangleF(217, pos_y, 15, 15));

      pos_y += 30;
      fld = page2.AddCheckedField("40", new RectangleF(127, pos_y, 15, 15));
      fld = page2.AddCheckedField("40a", new RectangleF(217, pos_y, 15, 15));

      pos_y += 29;
      fld = page2.AddCheckedField("41", new RectangleF(127, pos_y, 15, 15));
      fld = page2.AddCheckedField("41a", new RectangleF(217, pos_y, 15, 15));
      pos_y += 29;
      fld = page2.AddCheckedField("41b", new RectangleF(181, pos_y, 15, 15));

      pos_y += 65;
      // All three year fields share one row, from left to right in the pairing that
      // DisplayWarningMessages checks.
      page2.AddYearField("42_1", new Rectangle(170, (int)pos_y, 120, 26));
      page2.AddYearField("42_2", new Rectangle(470, (int)pos_y, 120, 26));
      page2.AddYearField("42_3", new Rectangle(770, (int)pos_y, 120, 26));

      pos_y += 230;
      // field postn 43
      page2.AddCalcField((field_name++).ToString(), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26), "Wartość pola 43");
      // column 2
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // column 3
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      // column 4
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      // column 5
      page2.AddShortCurrencyField((field_name++).ToString(), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));
      // The first row produced 43–47: 43 is a calc field fed by PIT_ZG field 9, 45 and 46 are
      // read-only results, and 47 sits in the narrow column. The counter is now 48.
      pos_y += field_y + 7;
      // 48
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 5;
      // 50
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      // Row 50 has no cost column, so it makes only 50, the read-only 51 and the narrow 52.
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page2.AddShortCurrencyField((field_name++).ToString(), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));
      pos_y += field_y - 2;
      // 53
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y - 5;
      // 58
      page2.AddCurrencyField((field_name++).ToString(), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      // The row after the AddTable call holds only 58, in the third column; the counter now stands
      // at 59.
      pos_y += field_y - 4;
      // 59
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y - 3;
      // 64
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y - 3;
      // 69
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y - 2;
      // 74
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      // The row of 79–80 has only the first two columns, because Validate folds it into the row of
      // 74; 81–88 follow as two four-field rows.
      pos_y += field_y + 8;
      // 79
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 9;
      // 81
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      pos_y += field_y - 3;
      // 85
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      pos_y += field_y - 3;
      // 89
      AddTable(page2, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y - 3;
      // 94
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page2.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));
      // Starts the other side at 98 with a hand-built row of five, whose calc field matches 43's
      // row.
      pos_y += 100;
      // podatnik W / pln
      page2.AddCalcField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26), "Wartość pola 98");
      // podatnik %
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // razem W / pln
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      // razem %
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      // only one
      page2.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));

      pos_y += field_y + 5;
      // 103
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 5;
      // 105
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page2.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page2.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));

      m_pages.Add(page2);

      #endregion

      #region Page 3

      // Page 3 narrows the spacing to 44, shifts the four amount columns right by 35 and the
      // narrow one by 17, and trims the widths to 130.
      Page page3 = new Page(doc, page_count++);
      field_y = 44;
      pos_y = 87;
      column_1 += 35;
      column_2 += 35;
      column_3 += 35;
      column_4 += 35;
      column_5 += 17;
      field_width = 130;

      // 108
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      // After the table 108–112, 113 gets a row of its own in the third column, matching 58 on
      // page 2.
      pos_y += field_y - 1;
      // 113
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      pos_y += field_y + 3;
      // 114
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y + 2;
      // 119
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y + 3;
      // 124
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y + 2;
      // 129
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y + 11;
      // 134
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 6;
      // 136
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      pos_y += field_y + 5;
      // 140
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      pos_y += field_y + 2;
      // 144
      AddTable(page3, ref field_name, pos_y, column_1, column_2, column_3, column_4, column_5, field_width);
      pos_y += field_y;
      // 149
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)field_width, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      page3.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)field_width, 26));

      // From here on, column_1 holds the Podatnik amount and column_2 the other side's for each
      // numbered pair.
      pos_y += 121;
      field_width = 180;
      field_y = 47;
      // podatnik
      column_1 = 715;
      // malzonek
      column_2 = 910;
      // 153
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 155
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 110;
      // 157
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 159
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // 161 is a free-text field on the same row as 162 and 163; DisplayWarningMessages requires
      // it when either amount is positive.
      pos_y += field_y + 1;
      // 161
      page3.AddTextField(string.Format("{0}", (field_name++)), new Rectangle(103, (int)pos_y, 600, 26));
      // 162
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // 164 is a single field in column_1, the only side whose base subtracts it in Validate.
      pos_y += field_y;
      // 164
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 2;
      // 165
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 17;
      // 167
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 4;
      // 169
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 125;
      // 171
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 173
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 175
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 12;
      // 177
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 179
      float last_width = 380;
      page3.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));

      m_pages.Add(page3);

      #endregion

      #region Page 4
      // Page 4 keeps column_1, column_2 and field_width from page 3, so amounts stay aligned
      // across both pages.
      Page page4 = new Page(doc, page_count++);
      pos_y = 128;
      // 180
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 6;
      // 182
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 183
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 184
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 120;
      // 186
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 28;
      // 188
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // field_y is changed in place, so every later row step on this page uses 44 until it is
      // raised to 46 before 206.
      field_y -= 3;
      pos_y += field_y;
      // 190
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 192
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 194
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 196
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 93;
      // 198
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y + 1;
      // 199
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 3;
      // 201
      page4.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y + 18;
      // 202
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y + 22;
      // 203
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += 47;
      // 204
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      field_y += 2;
      pos_y += field_y;
      // 206
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += 100;
      // 207
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y - 1;
      // 209
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 211
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 1;
      // 213
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 214
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += 93;
      // 215
      page4.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 216
      page4.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));

      m_pages.Add(page4);

      #endregion

      #region Page 5

      // 217 and 218 open page 5 in two rows, as the two-way pair computed at the end of the tax
      // block.
      Page page5 = new Page(doc, page_count++);
      field_y = 60;
      pos_y = 90;
      // 217
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 218
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));

      pos_y += 185;
      field_y = 47;
      // 219
      AddKSectionRow(page5, ref field_name, pos_y);
      // Four six-field rows, 219–242, then four seven-field rows, 243–270. Validate sums each
      // seven-field row's seventh field from one row of each kind.
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);

      pos_y += 61;
      // 243
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y, true);

      // The second block repeats the pattern: 271–294 plain, then 295–322 with seventh fields.
      // EnableMalzonek locks or frees the whole range 271–322.
      pos_y += 111;
      // 271
      AddKSectionRow(page5, ref field_name, pos_y);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y);

      pos_y += 61;
      // 295
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y;
      AddKSectionRow(page5, ref field_name, pos_y, true);
      pos_y += field_y - 1;
      AddKSectionRow(page5, ref field_name, pos_y, true);

      // 323 and 324 are the pair that AddKalkulujUlgeNaDzieci attaches buttons to; 327 is capped
      // by their sum in Validate.
      pos_y += 114;
      // 323
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 60;
      // 325
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += 68;
      // 327
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += 92;
      // 328
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));
      pos_y += field_y;
      // 329
      page5.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)last_width, 26));

      m_pages.Add(page5);

      #endregion

      #region Page 6

      // Page 6 continues the counter at 330. The wide pair step set on page 5 still applies.
      Page page6 = new Page(doc, page_count++);
      pos_y = 90;
      // 330
      page6.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page6.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 2;
      // 332
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 334
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 15;
      // 336
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)field_width, 26));
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y + 10;
      // 338
      fld = page6.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      // The Tag strings mark 338 and 340, the two signs of the final balance.
      fld.Tag = "pit.tax";
      pos_y += field_y;
      // 339
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      pos_y += field_y;
      // 340
      fld = page6.AddShortCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));
      fld.Tag = "pit.nadplata";
      pos_y += field_y;
      // 341
      page6.AddCurrencyField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)field_width, 26));

      field_y += 15;
      pos_y += 158;

      // The row helpers add six fields each, so four N rows take 342–365, four O rows 366–389 and
      // four P rows 390–413. EnableMalzonek's ranges 354–365, 378–389 and 402–413 are the third
      // and fourth rows of each group.
      AddNSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddNSectionRow(page6, ref field_name, pos_y);

      pos_y += 95;
      AddNSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddNSectionRow(page6, ref field_name, pos_y);

      pos_y += 136;

      // The O rows follow the N rows with the same spacing; only the column origins in
      // AddOSectionRow differ.
      AddOSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddOSectionRow(page6, ref field_name, pos_y);
      pos_y += 95;
      AddOSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddOSectionRow(page6, ref field_name, pos_y);

      pos_y += 133;

      // The four P rows end at 413, and 402–413 are made read-only after all pages exist.
      AddPSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddPSectionRow(page6, ref field_name, pos_y);

      pos_y += 89;
      AddPSectionRow(page6, ref field_name, pos_y);
      pos_y += field_y;
      AddPSectionRow(page6, ref field_name, pos_y);
              
      m_pages.Add(page6);

      #endregion

      #region Page 7

      Page page7 = new Page(doc, page_count++);

      pos_y = 100;
      // 414
      fld = page7.AddCurrencyField(string.Format("{0}", field_name++), new Rectangle(850, (int)pos_y, 240, 26));

      // AddOppTable receives field 414 and advances field_name, pos_y and column_1 by ref, so the
      // ten number fields below take the numbers it leaves. Validate writes attachment counts into
      // 420–429.
      pos_y += 129;
      column_1 = 110;
      AddOppTable(page7, fld, ref field_name, ref pos_y, ref column_1, 132, 43, 5, 2, 844, 830, 980, 142);

      // The columns are reassigned for the two rows of five number fields, each 70 pixels wide.
      column_1 = 182;
      column_2 = 400;
      column_3 = 590;
      column_4 = 780;
      column_5 = 965;
      column_6 = 70;

      pos_y += 136;

      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)column_6, 26));

      pos_y += 80;

      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_1, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_2, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_3, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_4, (int)pos_y, (int)column_6, 26));
      page7.AddNumberField(string.Format("{0}", (field_name++)), new Rectangle((int)column_5, (int)pos_y, (int)column_6, 26));

      pos_y += 168;
      // The checkboxes and text field 433–436 have fixed names, so the counter ends here.
      page7.AddCheckedField("433.1", new RectangleF(228, pos_y, 15, 15));
      page7.AddCheckedField("433.2", new RectangleF(391, pos_y, 15, 15));

      pos_y -= 1;
      page7.AddCheckedField(string.Format("{0}", "434.1"), new RectangleF(691, pos_y, 15, 15));
      page7.AddCheckedField(string.Format("{0}", "434.2"), new RectangleF(825, pos_y, 15, 15));
      page7.AddCheckedField(string.Format("{0}", "434.3"), new RectangleF(949, pos_y, 15, 15));

      pos_y += 44;
      page7.AddTextField("435", new Rectangle(110, (int)pos_y, 970, 26));
      

      pos_y += 110;
      page7.AddCheckedField("436.1", new RectangleF(471, pos_y, 15, 15));
      page7.AddCheckedField("436.2", new RectangleF(634, pos_y, 15, 15));

      m_pages.Add(page7);

      #endregion

      // Attributes are set only after every page is built, because the names they refer to must
      // already exist.
      SetFieldAttribute(53, 56, Field.FieldAttribute.ReadOnly);
      SetFieldAttribute(108, 111, Field.FieldAttribute.ReadOnly);

      // These are mostly results that Validate or UpdateFromChilds compute, made read-only so user
      // entries are not overwritten on the next pass.
      var ro_names = new string[] { "58", "59", "60", "94", "95", "96", "97",
                                    "108", "110", "113", "114", "115", "149",
                                    "150", "151", "152", "153", "154", "155",
                                    "156", "169", "170", "171", "172", "173",
                                    "174", "179", "182", "183", "198", "199",
                                    "200", "201", "202", "204", "205", "206",
                                    "211", "212", "213", "214", "215", "216",
                                    "217", "218", "249", "256", "263", "270",
                                    "301", "308", "315", "322", 
                                      "336", "337", "338", "339", "340", "341" };
      SetReadOnlyFieldAttribute(ro_names);
      SetFieldAttribute(402, 413, Field.FieldAttribute.ReadOnly);

      PreventChangePodatnikOrder();

      // AddingSumator gets the Podatnik-side input fields in addSet and the other side's in
      // subSet. ButtonSumatorClick routes clicks on 44, from the first list, and on 99, from the
      // second, to a separate dialog.
      List<string> addSet = new List<string>();
      addSet.Add("43");
      addSet.Add("44");
      addSet.Add("47");
      addSet.Add("48");
      addSet.Add("49");
      addSet.Add("52");
      addSet.Add("57");
      addSet.Add("63");
      addSet.Add("64");
      addSet.Add("65");
      addSet.Add("68");
      addSet.Add("69");
      addSet.Add("70");
      addSet.Add("73");
      addSet.Add("74");
      addSet.Add("75");
      addSet.Add("78");
      addSet.Add("79");
      addSet.Add("80");
      addSet.Add("81");
      addSet.Add("82");
      addSet.Add("85");
      addSet.Add("86");
      addSet.Add("89");
      addSet.Add("90");
      addSet.Add("93");
      addSet.Add("162");
      addSet.Add("165");
      addSet.Add("167");
      addSet.Add("207");
      addSet.Add("209");
      addSet.Add("328");
      List<string> subSet = new List<string>();
      subSet.Add("98");
      subSet.Add("99");
      subSet.Add("102");
      subSet.Add("103");
      subSet.Add("104");
      subSet.Add("105");
      subSet.Add("107");
      subSet.Add("112");
      subSet.Add("118");
      subSet.Add("119");
      subSet.Add("120");
      subSet.Add("123");
      subSet.Add("124");
      subSet.Add("125");
      subSet.Add("128");
      subSet.Add("129");
      subSet.Add("130");
      subSet.Add("133");
      subSet.Add("134");
      subSet.Add("135");
      subSet.Add("136");
      subSet.Add("137");
      subSet.Add("140");
      subSet.Add("141");
      subSet.Add("144");
      subSet.Add("145");
      subSet.Add("148");
      subSet.Add("163");
      subSet.Add("166");
      subSet.Add("168");
      subSet.Add("208");
      subSet.Add("210");

      AddingSumator(addSet, subSet);

      // Field 9 is the text field created with AddUSTextField on page 1.
      AddUrzedySkarboweButton("9");
      // The total fields that Validate sums from their columns.
      var calc_posn = new string[] { "94", "95", "96", "97", "149", "150", "151", "152" };
      SetCalculateFields(calc_posn);
      // 323 always gets the recalculation button, and 324 gets one only when Podatnik is false.
      AddKalkulujUlgeNaDzieci("323");
      if (!Podatnik)
        AddKalkulujUlgeNaDzieci("324");

      // Dla przedsiębiorstwa w spadku niektóre pozycje są tylko do odczytu
      if (PrzedsiebiorstwoWSpadku)
      {
        // The chosen list replaces ro_names, which was already applied above, so only these fields
        // are added as read-only here. Without PrzedsiebiorstwoWSpadku, 41b and 42_3 are locked,
        // so the 41b check in DisplayWarningMessages rarely fires.
        ro_names = new string[] { "7","8","37", "37a", "38a", "39", "39a", "40", "40a", "41", "41a",
                                  "42_1", "42_2",
                                  "433.1", "433.2", "434.1", "434.2", "434.3", "435", "436.1", "436.2" };
      }
      else
      {
        ro_names = new string[] { "41b", "42_3" };
      }
      SetFieldAttribute(ro_names, Field.FieldAttribute.ReadOnly);
    }

    /// <summary>
    /// Adds one row of six fields, or seven when with_x7 is true, and advances kName by the same
    /// count. Example: kName = 243 with with_x7 gives 243–249, and the narrower 249 is the row
    /// total that Validate writes.
    /// </summary>
    private void AddKSectionRow(Page p, ref int kName, float y, bool with_x7 = false)
    {
      // ------- x1
      //         x2      x3      x4      x5      x6      x7??
      //       222     349     476     604     732     860    987
      // comm   120     120     120     120     120     120   (112)

      const int field_len = 120;
      // The offsets give x positions of 222, 349, 476, 604, 732 and 860, with the seventh field
      // fixed at 987 and 8 pixels narrower.
      const int col_2 = 222;
      const int col_3 = col_2 + field_len + 7;
      const int col_4 = col_3 + field_len + 7;
      const int col_5 = col_4 + field_len + 8;
      const int col_6 = col_5 + field_len + 8;
      const int col_7 = col_6 + field_len + 8;
      const int col_8 = 987;
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_2, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_3, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_4, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_5, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_6, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_7, (int)y, field_len, 26));
      if (with_x7)
        p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_8, (int)y, field_len - 8, 26));
    }

    /// <summary>
    /// Always adds exactly six fields, so four calls move kName by 24; the N, O and P helpers
    /// differ only in their x origins.
    /// </summary>
    private void AddNSectionRow(Page p, ref int kName, float y)
    {
      // ------- x1
      //         x2      x3      x4      x5      x6      
      //       334     461     589     716     844     973
      // comm   120     120     120     120     120      

      const int field_len = 120;
      const int col_1 = 334;
      const int col_2 = col_1 + field_len + 7;
      const int col_3 = col_2 + field_len + 8;
      const int col_4 = col_3 + field_len + 7;
      const int col_5 = col_4 + field_len + 8;
      const int col_6 = col_5 + field_len + 9;      

      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_1, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_2, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_3, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_4, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_5, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_6, (int)y, field_len, 26));
    }

    /// <summary>
    /// The offsets produce 339, 466, 594, 721, 847 and 978; every field is 120 wide.
    /// </summary>
    private void AddOSectionRow(Page p, ref int kName, float y)
    {
      // ------- x1
      //         x2      x3      x4      x5      x6      
      //       339     466     594     721     847     978
      // comm   120     120     120     120     120   (110)

      const int field_len = 120;
      const int col_1 = 339;
      const int col_2 = col_1 + field_len + 7;
      const int col_3 = col_2 + field_len + 8;
      const int col_4 = col_3 + field_len + 7;
      const int col_5 = col_4 + field_len + 6;
      const int col_6 = col_5 + field_len + 11;

      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_1, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_2, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_3, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_4, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_5, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_6, (int)y, field_len, 26));

    }

    /// <summary>
    /// The offsets produce 342, 469, 595, 721, 847 and 978, close to the O rows but not equal.
    /// </summary>
    private void AddPSectionRow(Page p, ref int kName, float y)
    {
      // ------- x1
      //         x2      x3      x4      x5      x6      
      //       342     469     595     721     847     978
      // comm   120     120     120     120     120   (110)

      const int field_len = 120;
      const int col_1 = 342;
      const int col_2 = col_1 + field_len + 7;
      const int col_3 = col_2 + field_len + 6;
      const int col_4 = col_3 + field_len + 6;
      const int col_5 = col_4 + field_len + 6;
      const int col_6 = col_5 + field_len + 11;

      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_1, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_2, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_3, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_4, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_5, (int)y, field_len, 26));
      p.AddCurrencyField(string.Format("{0}", (kName++)), new Rectangle((int)col_6, (int)y, field_len, 26));

    }

    /// <summary>
    /// Clicks on 44 and 99 open KosztyUzyskaniaDialog modally on this document, and the dialog is
    /// disposed after ShowDialog returns; every other field falls back to the base handler.
    /// </summary>
    public override void ButtonSumatorClick(string field_name)
    {
      if (field_name == "44" || field_name == "99")
      {
        KosztyUzyskaniaDialog dlg = new KosztyUzyskaniaDialog();
        dlg.FieldName = field_name;
        dlg.Document = this;
        dlg.ShowDialog();
        dlg.Dispose();
      }
      else
        base.ButtonSumatorClick(field_name);
    }

    /// <summary>
    /// Attaches a "Przelicz..." button to the named field, handled by
    /// AddKalkukujUlgeNaDzieci_Click.
    /// </summary>
    public void AddKalkulujUlgeNaDzieci(string field)
    {
      AddButton(field, "Przelicz...", AddKalkukujUlgeNaDzieci_Click, 100, null, false, "laczna_ulga_na_dzieci");
    }

    /// <summary>
    /// Fills the bounds that Validate uses to cap 327. With IsRazem, 324 becomes 166 + 208. 323
    /// always becomes 165 + 207. Example: 165 = 4000 and 207 = 500 commit 4500 into 323.
    /// </summary>
    private void AddKalkukujUlgeNaDzieci_Click(object sender, AddButtonEvent e)
    {
      var doc = this;
      if (IsRazem)
        doc["324"] = doc["166"] + doc["208"];
      // Taken as if typed, so that the relief in 325..327 is computed from it.
      GetField("323").Commit(doc["165"] + doc["207"]);

    }

    /// <summary>
    /// Adds one five-field row and advances kName by five: column 1 input, column 2 input, columns
    /// 3 and 4 read-only, and the narrow column 5.
    /// </summary>
    private static void AddTable(Page p, ref int kName, float y, 
                                 float x1, float x2, float x3, float x4, float x5, float wS)
    {
      string sTemp = "";

      sTemp = string.Format("{0}", (kName++));
      // Only the rows whose first field receives PIT_ZG values get a calc field. 43 and 98 are
      // built by hand in DocumentNew, so this list covers the other eight. Example: kName = 64
      // gives calc 64, then 65, read-only 66 and 67, narrow 68, leaving kName at 69.
      if (sTemp == "64" || sTemp == "69" || sTemp == "74" || sTemp == "89" ||
          sTemp == "119" || sTemp == "124" || sTemp == "129" || sTemp == "144")
      {
        p.AddCalcField(sTemp, new Rectangle((int)x1, (int)y, (int)wS, 26), "Wartość pola " + sTemp);
      }
      else
      {
        p.AddCurrencyField(sTemp, new Rectangle((int)x1, (int)y, (int)wS, 26));
      }

      sTemp = string.Format("{0}", (kName++));
      p.AddCurrencyField(sTemp, new Rectangle((int)x2, (int)y, (int)wS, 26));
      sTemp = string.Format("{0}", (kName++));
      p.AddCurrencyField(sTemp, new Rectangle((int)x3, (int)y, (int)wS, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      sTemp = string.Format("{0}", (kName++));
      p.AddCurrencyField(sTemp, new Rectangle((int)x4, (int)y, (int)wS, 26)).Attribute = Field.FieldAttribute.ReadOnly;
      sTemp = string.Format("{0}", (kName++));
      p.AddShortCurrencyField(sTemp, new Rectangle((int)x5, (int)y, (int)wS, 26));
    }

  }
}
