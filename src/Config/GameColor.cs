/*
 * Settable record of an index with integer red, green and blue values; no range is checked.
 */
namespace SyneRix.Config
{
    public class GameColor
    {
        public int Index { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
    }
}
