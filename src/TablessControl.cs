/*
 * Tab control that, outside the designer, answers one window message with 1 instead of default
 * processing.
 */
using System.Windows.Forms;

namespace GalneTor {
    class TablessControl : TabControl {
        protected override void WndProc(ref Message m) {
            if (m.Msg == 0x1300 + 40 && !this.DesignMode) m.Result = (System.IntPtr)1;
            else base.WndProc(ref m);
        }
    }
}
