/*
 * Calls OnClick only when a left-button press and release both happen on the control and the
 * pointer moved less than 2 units, so dragging to select text does not fire the link. The
 * preview-down handler records the start state that the preview-up handler reads and then resets.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SelvaRa.Controls
{
    public partial class SelectableHyperlink
    {
        private bool _mouseClickStart;
        private Point _mouseStartPoint;

        #region Public Methods and Operators

        public SelectableHyperlink()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _mouseClickStart = true;
                _mouseStartPoint = e.GetPosition(this);
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.LeftButton == MouseButtonState.Released)
            {
                var endPosition = e.GetPosition(this);
                // Takes the larger axis distance: a press at (10,10) and release at (11,13) gives
                // max(1,3)=3, so there is no click.
                var position = Math.Max(Math.Abs(_mouseStartPoint.X - endPosition.X),
                    Math.Abs(_mouseStartPoint.Y - endPosition.Y));

                if (_mouseClickStart && IsMouseOver && position < 2)
                {
                    OnClick();
                }

                // Cleared on every left-button release, so a later release without a new press
                // cannot fire.
                _mouseClickStart = false;
            }
        }
        #endregion
    }
}
