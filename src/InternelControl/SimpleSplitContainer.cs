using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyneRix.InternelControl
{
    /// <summary>
    /// A split container whose second panel gets a thin title bar with a button that moves the
    /// panel to the other side and a button that closes it.
    /// </summary>
    public class SimpleSplitContainer : SplitContainer
    {
        public event EventHandler CloseButtonClick;

        public event EventHandler MoveArrowButtonClick;

        public void InitTitleBar()
        {
            var titleBar = new Panel
            {
                Dock = DockStyle.Top,
                Height = 18,
                BackColor = Color.FromArgb(64, 64, 64)
            };

            var closeButton = new CloseButton
            {
                Dock = DockStyle.Right,
                Width = 24,
                BackColor = titleBar.BackColor,
                ForeColor = Color.White,
                HoverBackgroundColor = Color.Gray,
                CloseIconSize = new Size(7, 7)
            };
            closeButton.Click += (sender, e) => CloseButtonClick?.Invoke(this, e);

            var arrowButton = new Label
            {
                Dock = DockStyle.Right,
                Width = 24,
                Text = "⇄",
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Cursor = Cursors.Hand
            };
            arrowButton.Click += (sender, e) => MoveArrowButtonClick?.Invoke(this, e);

            titleBar.Controls.Add(arrowButton);
            titleBar.Controls.Add(closeButton);
            Panel2.Controls.Add(titleBar);
        }
    }
}
