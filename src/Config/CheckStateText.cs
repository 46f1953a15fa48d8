/*
 * Pairs the display text for the true state with the text for the false state.
 */
namespace SyneRix.Config
{
    public class CheckStateText
    {
        public string True { get; set; }
        public string False { get; set; }
    }
}
