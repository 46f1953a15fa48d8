using System.Collections.Generic;
using System.Linq;

namespace SyneRix.CompressionAlgorithms {
    public class Ls11IndexInfo {
        public int Length1 { get; set; }
        public int Length2 { get; set; }
        public int Offset { get; set; }
        /// <summary>
        /// An entry counts as compressed only when both lengths are nonzero and differ.
        /// </summary>
        public bool IsCompression { get { return Length1 != 0 && Length2 != 0 && Length1 != Length2; } }

        public Ls11IndexInfo() { }
    }

    public class Ls11IndexInfoCollection : List<Ls11IndexInfo> {

        public bool IsCompression {
            get {
                bool isCompression = false;
                // Stops at the first compressed entry; an empty collection is not compressed.
                foreach (var index in this.TakeWhile((index) => !isCompression)) {
                    isCompression = index.IsCompression;
                }
                return isCompression;
            }
        }
    }
}
