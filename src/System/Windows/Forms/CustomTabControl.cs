namespace System.Windows.Forms
{
    /// <summary>
    /// A tab control whose tabs close on a middle click on their header. TabClosing is raised
    /// first, and the page stays when a handler cancels.
    /// </summary>
    public class CustomTabControl : TabControl
    {
        public event EventHandler<TabControlCancelEventArgs> TabClosing;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Middle)
            {
                return;
            }

            for (var index = 0; index < TabCount; index++)
            {
                if (!GetTabRect(index).Contains(e.Location))
                {
                    continue;
                }

                var page = TabPages[index];
                var args = new TabControlCancelEventArgs(page, index, false, TabControlAction.Deselecting);
                TabClosing?.Invoke(this, args);
                if (!args.Cancel)
                {
                    TabPages.Remove(page);
                }

                return;
            }
        }
    }
}
