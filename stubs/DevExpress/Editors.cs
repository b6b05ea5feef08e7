// Stand-in for the DevExpress editors the program uses (DevExpress.XtraEditors): a SimpleButton
// is a plain WinForms button, and DXErrorProvider marks a control through the WinForms
// ErrorProvider.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class DXErrorProvider : ErrorProvider
    {
    }
}
