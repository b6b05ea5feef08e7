using System.Windows.Forms;

namespace Pity.Base.Controls
{
   /// <summary>
   /// The drop-down list that edits the OPP fields.
   /// </summary>
   public class ComboBoxEx : ComboBox
   {
   }
}
