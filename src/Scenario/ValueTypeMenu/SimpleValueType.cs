/*
 * Pairs an integer type number with a read-only list of bytes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyneRix.Scenario.ValueTypeMenu
{
    class SimpleValueType
    {
        public int Type { get; set; }

        public IReadOnlyList<byte> Bytes { get; set; }
    }
}
