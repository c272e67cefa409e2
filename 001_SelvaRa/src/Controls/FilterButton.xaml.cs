/*
 * Shows a set of filter options as a context menu that opens to the right of the button, and
 * passes the chosen option to a bindable command. Setting FilterOptions rebuilds the whole menu.
 * When the collection raises change notifications, the subscription also moves from the old
 * collection to the new one. Later Add, Remove and Reset notifications then patch the top-level
 * menu items in place, on the UI thread. Menu items are built recursively from each option and its
 * sub-options, and only leaf items get the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SelvaRa.ViewModels.Data.Filters;
using BooleanToVisibilityConverter = SelvaRa.Library.Wpf.Converters.BooleanToVisibilityConverter;

namespace SelvaRa.Controls
{
    public partial class FilterButton
    {
        /// <summary>
        /// One converter instance is shared by every FilterButton and by every menu item's
        /// visibility binding.
        /// </summary>
        private static BooleanToVisibilityConverter VisibilityConverter { get; } =
            new BooleanToVisibilityConverter();

        /// <summary>
        /// Set when a click opens the menu and cleared by the menu's Closed event, so a click while
        /// the menu is already open does not reopen or reposition it.
        /// </summary>
        private bool _isContextMenuOpen;

        public static readonly DependencyProperty FilterOptionsProperty = DependencyProperty.Register(
            nameof(FilterOptions), typeof(IEnumerable<FilterOption>), typeof(FilterButton),
            new PropertyMetadata(default, ( d, e ) =>
                {
                    FilterButton p = d as FilterButton;
                    // The menu is rebuilt from the new value before the subscriptions change; a
                    // null value leaves the menu empty.
                    p.BuildMenus();

                    INotifyCollectionChanged oldChanged = e.OldValue as INotifyCollectionChanged;

                    // Unsubscribing from the old collection stops a replaced collection from still
                    // editing this menu.
                    if (oldChanged != null)
                    {
                        oldChanged.CollectionChanged -= p.HandleFilterOptionsChanged;
                    }

                    INotifyCollectionChanged newChanged = e.NewValue as INotifyCollectionChanged;

                    // A plain enumerable that raises no change notifications is read only once,
                    // here; later changes to it show only after FilterOptions is set again.
                    if (newChanged != null)
                    {
                        newChanged.CollectionChanged += p.HandleFilterOptionsChanged;
                    }
                }));

        public static readonly DependencyProperty FilterSelectedCommandProperty = DependencyProperty.Register(
            nameof(FilterSelectedCommand), typeof(System.Windows.Input.ICommand), typeof(FilterButton),
            new PropertyMetadata());

        public IEnumerable<FilterOption> FilterOptions
        {
            get => (IEnumerable<FilterOption>)GetValue(FilterOptionsProperty);
            set => SetValue(FilterOptionsProperty, value);
        }

        public System.Windows.Input.ICommand FilterSelectedCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(FilterSelectedCommandProperty);
            set => SetValue(FilterSelectedCommandProperty, value);
        }

        public FilterButton()
        {
            this.InitializeComponent();

            // Passing true for handledEventsToo makes both handlers run even when another handler
            // has already marked the event handled.
            _filterButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(HandleButtonClick), true);
            _menuOptions.AddHandler(ContextMenu.ClosedEvent, new RoutedEventHandler(HandleContextMenuClosed), true);
        }

        private void BuildMenus()
        {
            // Clearing first keeps repeated builds from appending duplicate items.
            _menuOptions.Items.Clear();

            IEnumerable<FilterOption> options = FilterOptions;

            if (options != null)
            {
                foreach (FilterOption option in options)
                {
                    _menuOptions.Items.Add(CreateItem(option));
                }
            }
        }

        private MenuItem CreateItem(FilterOption option)
        {
            MenuItem item = new MenuItem() { Header = option.OptionName };

            // Visibility follows the option's IsVisible through the shared converter, so hiding an
            // option hides its item without a rebuild.
            item.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding("IsVisible")
            {
                Converter = VisibilityConverter,
                Source = option
            });

            // An option with no sub-options is a leaf, and its item invokes FilterSelectedCommand
            // with the option as the parameter. The binding's source is this control, so replacing
            // the command later updates every leaf.
            if (option.SubOptions == null || option.SubOptions?.Count == 0)
            {
                item.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding(nameof(FilterSelectedCommand)) { Source = this });
                item.CommandParameter = option;
            }
            else
            {
                // Parent items get no command, but they still carry the option as CommandParameter
                // so that a Remove notification can find them.
                item.CommandParameter = option;
                // Sub-items are built through CreateItem, so nesting recurses to any depth.
                AddSubItems(item, option);
            }

            return item;
        }

        private void AddSubItems(MenuItem parent, FilterOption option)
        {
            if (option.SubOptions == null || option.SubOptions.Count == 0)
            {
                return;
            }

            foreach (FilterOption subOption in option.SubOptions)
            {
                MenuItem subItem = CreateItem(subOption);

                parent.Items.Add(subItem);
            }
        }

        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is FilterButton filterButton && _menuOptions != null)
            {
                if (!_isContextMenuOpen)
                {
                    // The menu is shown next to the button, on its right side.
                    _menuOptions.IsOpen = true;
                    _menuOptions.PlacementTarget = filterButton;
                    _menuOptions.Placement = PlacementMode.Right;

                    _isContextMenuOpen = true;
                }
            }
        }

        private void HandleContextMenuClosed(object sender, RoutedEventArgs e)
        {
            _isContextMenuOpen = false;
        }

        private void HandleFilterOptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // CollectionChanged can be raised from any thread. Off the UI thread, the same call is
            // re-run synchronously through Dispatcher.Invoke, because menu items may only be
            // touched on the thread that owns them.
            if (Dispatcher.CheckAccess())
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:

                        // The insert position is clamped to the current item count. For example,
                        // with 3 items and NewStartingIndex 5, insertion starts at 3, and each
                        // further new item goes right after the previous one.
                        int index = Math.Min(_menuOptions.Items.Count, e.NewStartingIndex);

                        foreach (FilterOption option in e.NewItems.Cast<FilterOption>())
                        {
                            _menuOptions.Items.Insert(index++, CreateItem(option));
                        }

                        break;

                    case NotifyCollectionChangedAction.Reset:

                        // Reset only empties the menu; no items are rebuilt from the collection
                        // here.
                        _menuOptions.Items.Clear();

                        break;

                    case NotifyCollectionChangedAction.Move:
                    // Move and Replace leave the menu unchanged.
                    case NotifyCollectionChangedAction.Replace:

                        break;

                    case NotifyCollectionChangedAction.Remove:

                        // The items are copied into a list first. Each item is matched by
                        // CommandParameter, which every item carries.
                        IList<MenuItem> allItems = _menuOptions.Items.Cast<MenuItem>().ToList();

                        foreach (FilterOption option in e.OldItems.Cast<FilterOption>())
                        {
                            // The == on object compares references, so only the exact option
                            // object that was removed matches. Only top-level items are searched.
                            MenuItem item = allItems.FirstOrDefault(p => p.CommandParameter == option);
                            _menuOptions.Items.Remove(item);
                        }

                        break;
                }
            }
            else
            {
                Dispatcher.Invoke(new Action(() => HandleFilterOptionsChanged(sender, e)));
            }
        }
    }
}
