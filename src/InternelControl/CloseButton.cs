/*
 * Draws a close-button X that changes its background while hovered. On mouse enter it saves the
 * current BackColor and applies HoverBackgroundColor, and on leave it restores the saved color.
 * Painting centers the X in the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyneRix.InternelControl
{
    /// <summary>
    /// A flat button that draws an X of CloseIconSize in ForeColor and takes HoverBackgroundColor
    /// while the mouse is over it.
    /// </summary>
    public class CloseButton : Control
    {
        private Color normalBackColor;
        private bool hover;

        public CloseButton()
        {
            // ResizeRedraw repaints on every resize, so the X stays centered.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Size CloseIconSize { get; set; } = new Size(9, 9);

        public Color HoverBackgroundColor { get; set; } = Color.Gray;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hover = true;
            normalBackColor = BackColor;
            BackColor = HoverBackgroundColor;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Without this check, a leave with no earlier enter would set BackColor to the unset
            // default color.
            if (hover)
            {
                hover = false;
                BackColor = normalBackColor;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Integer division: with a width of 24 and an icon width of 7, left is (24 - 7) / 2 =
            // 8.
            var left = (Width - CloseIconSize.Width) / 2;
            var top = (Height - CloseIconSize.Height) / 2;
            using (var pen = new Pen(ForeColor, 2))
            {
                e.Graphics.DrawLine(pen, left, top, left + CloseIconSize.Width, top + CloseIconSize.Height);
                e.Graphics.DrawLine(pen, left, top + CloseIconSize.Height, left + CloseIconSize.Width, top);
            }
        }
    }
}
