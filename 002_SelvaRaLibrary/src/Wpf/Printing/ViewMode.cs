using System.Printing;

namespace SelvaRa.Library.Wpf.Printing
{
    /// <summary>
    /// <see cref="ViewMode"/> is used by any class that exposes <see cref="IPrintScalable"/> and dictates how the document scales and shrinks within the printable
    /// area constraints of the <see cref="PrintQueue"/> population the function was called on.
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Will not adjust document size at all, will paginate the document based on its actual size.
        /// </summary>
        Actual,

        /// <summary>
        /// Will scale the document (enlarge or shrink) to fit entirely within the bounds of the printable area of the underlying <see cref="PrintQueue"/>.
        /// </summary>
        Full,

        /// <summary>
        /// Will scale the document (enlarge or shrink) to fit within the bounds of the printable width of the underlying <see cref="PrintQueue"/>.
        /// </summary>
        Width,

        /// <summary>
        /// Will scale the document to fit the width across sheet simulating two sheets view from an open document.  
        /// </summary>
        TwoPage
    }
}
