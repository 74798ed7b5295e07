/*
 * Activates another application's view by a fixed UID pair and reports OK straight away, without
 * waiting for or returning a chosen contact.
 */
using Symbian.Avkon;

namespace Microsoft.WindowsMobile.Forms
{
    public class ChooseContactDialog
    {
        const int contactsUid = 0x101F4CCE; // 270486734
        const int contactsViewUid = 0x00000001;

        public System.Windows.Forms.DialogResult ShowDialog()
        {
            TVwsViewId viewId = new TVwsViewId(contactsUid, contactsViewUid);
            CAknAppUi.Instance.ActivateView(viewId);
            return System.Windows.Forms.DialogResult.OK;
        }
        public ChooseContactDialog()
        {
        }
    }
}
