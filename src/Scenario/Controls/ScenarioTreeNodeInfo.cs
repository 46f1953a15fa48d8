/*
 * Describes one scenario tree node: its type, a Guid-string Uid, a Rectangle bounds, and an
 * optional menu item.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SyneRix.Scenario.Controls {
    public class ScenarioTreeNodeInfo {
        public string Uid {
            get; set;
        }
        public ScenarioTreeNodeInfo(ScenarioTreeNodeType type) {
            Type = type;
            // Every constructor chains to this one, so each new info gets a fresh Uid;
            // ScenarioTreeNode.Clone keeps a Uid only by sharing the object.
            Uid = System.Guid.NewGuid().ToString();
            ItemInfo = null;
        }

        public ScenarioTreeNodeInfo(ScenarioTreeNodeType type, int menuNumber, List<IReadOnlyList<byte>> values) : this(type) {
            ItemInfo = new ScenarioMenuItem(menuNumber, values);
        }

        public ScenarioTreeNodeInfo(ScenarioTreeNodeType type, ScenarioMenuItem item) : this(type) {
            if (item != null) {
                // Copies number and outer Values list, so replacing entries in the copy leaves the
                // source unchanged; Index isn't carried over, and a null item leaves ItemInfo
                // null.
                ItemInfo = new ScenarioMenuItem(item.MenuNumber, item.Values.ToList());
            }
        }

        public Rectangle Bounds { get; set; }

        public ScenarioTreeNodeType Type {
            get; set;
        }

        public ScenarioMenuItem ItemInfo {
            get; set;
        }
    }
}
