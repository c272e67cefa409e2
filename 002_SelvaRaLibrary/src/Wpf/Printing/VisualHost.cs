/*
 * Lets any Visual, not only UIElements, sit in the element tree so it can be laid out, scaled and
 * printed. Added visuals go into a VisualCollection owned by the host. The two visual-child
 * overrides expose that collection to WPF for rendering and hit testing. Measuring takes the
 * largest width and the largest height over the children, and arranging gives every UIElement
 * child the full final area.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using SelvaRa.Library.Wpf.Printing;
using System.Printing;
using System.Windows.Threading;

namespace SelvaRa.Library.Wpf.Printing
{
    /// <summary>
    /// Represents a custom visual host used to wrap collections of visuals.
    /// </summary>
    public class VisualHost : FrameworkElement
    {
        /// <summary>
        /// Constructed with this host as owner, so added visuals become its visual children.
        /// </summary>
        private VisualCollection _children;

        /// <summary>
        /// Initializes the <see cref="VisualHost"/> control.
        /// </summary>
        public VisualHost()
        {
            _children = new VisualCollection(this);
        }

        /// <summary>
        /// Adds the visual to the host.
        /// </summary>
        /// <param name="vis"></param>
        public void Add(Visual vis)
        {
            _children.Add(vis);
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return _children.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _children.Count)
                throw new ArgumentOutOfRangeException();

            return _children[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Width and height are maximised separately: children of 100x300 and 200x50 give
            // 200x300. Children that are neither a UIElement nor a ContainerVisual add nothing.
            Size width = new Size();
            foreach (Visual child in _children)
            {
                //we will assume that the object in our visual host is either a ui element
                //or a container visual
                var element = child as UIElement;
                if (element != null)
                {
                    element.Measure(availableSize);
                    width.Width = Math.Max(element.DesiredSize.Width, width.Width);
                    width.Height = Math.Max(element.DesiredSize.Height, width.Height);
                }
                else
                {
                    var container = child as ContainerVisual;
                    if (container != null)
                    {
                        // A ContainerVisual is not measured; the extent of its drawn content is
                        // used instead.
                        width.Width = Math.Max(container.ContentBounds.Width, width.Width);
                        width.Height = Math.Max(container.ContentBounds.Height, width.Height);
                    }
                }
            }
            return width;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (Visual child in _children)
            {
                var element = child as UIElement;
                if (element != null)
                    element.Arrange(new Rect(finalSize));
            }
            return base.ArrangeOverride(finalSize);
        }
    }
}
