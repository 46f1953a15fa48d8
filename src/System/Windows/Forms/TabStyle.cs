namespace System.Windows.Forms
{
    /// <summary>
    /// Tab style choices; None, listed first, has the default value zero.
    /// </summary>
    public enum TabStyle
    {
        None,
        Default,
        VisualStudio,
        Rounded,
        Angled,
        Chrome,
        IE8,
        VS2010
    }
}
