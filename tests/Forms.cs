using System;
using System.Linq;
using System.Windows.Forms;
using Pity.Base.Events;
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

        /// <summary>
        /// Clicks the button laid beside the field; when the click opens a dialog of type T,
        /// answer fills it in and closes it.
        /// </summary>
        public static void Click<T>(Document doc, string field, string key, Action<T> answer) where T : Form
        {
            Timer timer = WhenShown(answer);
            doc.Buttons.Single(b => b.FieldName == field && b.Key == key).Click(null, new AddButtonEvent(field));
            timer.Stop();
        }

        /// <summary>
        /// Once a dialog of type T shows, answer fills it in and closes it.
        /// </summary>
        public static Timer WhenShown<T>(Action<T> answer) where T : Form
        {
            var timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            return timer;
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
