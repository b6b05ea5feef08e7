using System.Windows.Forms;
using Pit.Types;
using Pity;
using Pity.Base;
using Pity.Base.Documents;

namespace Tests
{
    /// <summary>
    /// Fills forms the way the user does: the field's editor opens, the text is typed, the field
    /// is committed and the document recomputes.
    /// </summary>
    static class Forms
    {
        public static Documents NewSet(DocType type, bool wSpadku = false)
        {
            OppSettings.Load();
            return new Documents(type, new DocumentParameters() { PrzedsiebiorstwoWSpadku = wSpadku });
        }

        public static void Type(Document doc, string field, string text)
        {
            PageField f = doc.GetField(field);
            f.EditField(1f);
            f.EditControl.Text = text;
            f.UpdateField();
        }

        public static void Tick(Document doc, string field)
        {
            PageField f = doc.GetField(field);
            f.EditField(1f);
            ((CheckBox)f.EditControl).Checked = !(bool)f.Value;
            f.UpdateField();
        }
    }
}
