/*
 * Helpers that reach into the main window's edit panel and inspect raw results. Find walks the
 * whole control tree under the flpMenus panel, and ApplyButton takes the one button in the lower
 * pane of scControls. IndexOf and Contains search saved file bytes, and HasColor scans a region of
 * a preview bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Tests
{
    /// <summary> Finds what the edit panel shows, and looks into bytes and bitmaps. </summary>
    internal static class EditPanel
    {
        /// <summary>
        /// Searches every nested level under flpMenus, not only its direct children, so editor
        /// controls inside inner panels are found too.
        /// </summary>
        public static IEnumerable<T> Find<T>(Editor editor) where T : Control
        {
            return All(editor.Control<FlowLayoutPanel>("flpMenus")).OfType<T>();
        }

        public static Button ApplyButton(Editor editor)
        {
            // Single throws unless Panel2 holds exactly one Button, so a leftover button would
            // fail the test here.
            return editor.Control<SplitContainer>("scControls").Panel2.Controls.OfType<Button>().Single();
        }

        /// <summary>
        /// Yields each control before its children, depth first, so results follow the panel's
        /// layout order.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (var child in All(control))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Tries each start offset in turn. An empty part matches at 0, and a part longer than
        /// bytes gives -1 without any comparison.
        /// </summary>
        public static int IndexOf(byte[] bytes, byte[] part)
        {
            for (var i = 0; i + part.Length <= bytes.Length; i++)
            {
                if (bytes.Skip(i).Take(part.Length).SequenceEqual(part))
                {
                    return i;
                }
            }

            return -1;
        }

        public static bool Contains(byte[] bytes, byte[] part) => IndexOf(bytes, part) != -1;

        public static bool HasColor(Bitmap bitmap, int left, int top, int width, int height, Color color)
        {
            for (var y = top; y < top + height; y++)
            {
                for (var x = left; x < left + width; x++)
                {
                    // Compares ARGB integers, not Color values, because Color equality also
                    // compares names and Color.Black would never equal a pixel read back. The
                    // region must lie inside the bitmap, or GetPixel throws.
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
