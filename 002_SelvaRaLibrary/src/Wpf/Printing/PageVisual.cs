using System.Windows;
using System.Windows.Media;

namespace SelvaRa.Library.Wpf.Printing
{
	/// <summary>
	/// One printed page: its content, with an optional footer laid over the same area.
	/// </summary>
	public class PageVisual : FrameworkElement
	{
		private readonly VisualCollection _children;
		private Visual _content;
		private UIElement _footer;

		public PageVisual()
		{
			_children = new VisualCollection(this);
		}

		public PageVisual(Visual content) : this()
		{
			PageContent = content;
		}

		public Visual PageContent
		{
			get => _content;
			set
			{
				if (_content != null)
					_children.Remove(_content);
				_content = value;
				if (value != null)
					_children.Insert(0, value);
				InvalidateMeasure();
			}
		}

		public UIElement PageFooter
		{
			get => _footer;
			set
			{
				if (_footer != null)
					_children.Remove(_footer);
				_footer = value;
				if (value != null)
					_children.Add(value);
				InvalidateMeasure();
			}
		}

		protected override int VisualChildrenCount => _children.Count;

		protected override Visual GetVisualChild(int index) => _children[index];

		protected override Size MeasureOverride(Size availableSize)
		{
			double width = 0, height = 0;
			foreach (var child in _children)
			{
				if (child is UIElement element)
				{
					element.Measure(availableSize);
					width = System.Math.Max(width, element.DesiredSize.Width);
					height = System.Math.Max(height, element.DesiredSize.Height);
				}
			}
			return new Size(width, height);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (var child in _children)
				(child as UIElement)?.Arrange(new Rect(finalSize));
			return finalSize;
		}
	}
}
