/*
 * Carries a menu number as event data; handlers may also change it after construction.
 */
using System;

namespace SyneRix.Scenario.Controls {
    public class ClickMenuEventArgs : EventArgs {
        public ClickMenuEventArgs(int menuNumber) {
            MenuNumber = menuNumber;
        }

        public int MenuNumber { get; set; }
    }
}
