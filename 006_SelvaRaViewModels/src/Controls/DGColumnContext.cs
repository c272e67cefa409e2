/*
 * Describes one data grid column. Its index and header alignment are fixed when the column is
 * created. Its header and visibility raise change notifications through Notifier. It also carries
 * optional width limits.
 */
using SelvaRa.Library;
using System.Windows;

namespace SelvaRa.ViewModels.Controls
{
    public class DGColumnContext : Notifier
    {
        public DGColumnContext(int columnIndex, object header, HorizontalAlignment headerAlignment)
        {
            ColumnIndex = columnIndex;
            Header = header;
            HeaderAlignment = headerAlignment;

            // New columns start visible; hiding one later through IsVisible raises a Changed
            // notification.
            IsVisible = true;
        }

        public int ColumnIndex { get; }
        public object Header
        {
            get => this.GetNotifyProperty<object>(nameof(Header));
            set => this.SetNotifyProperty(value, Notifier.NotifyType.Changed, nameof(Header));
        }

        public HorizontalAlignment HeaderAlignment { get; }

        public bool IsVisible 
        {
            get => this.GetNotifyProperty<bool>(nameof(IsVisible));
            set => this.SetNotifyProperty(value, Notifier.NotifyType.Changed, nameof(IsVisible));
        }

        /// <summary>
        /// These are plain properties, so changing a width limit raises no notification, unlike
        /// Header and IsVisible.
        /// </summary>
        public double? MinWidth { get; set; }
        public double? MaxWidth { get; set; }
    }
}
