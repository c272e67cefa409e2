/*
 * Defines a tree of filter choices: a leaf carries a filter item template, and a group carries
 * sub-options. Visibility flows upward, so a group shows when any of its children is visible. A
 * display leaf takes its visibility either from a supplied function or from the app display
 * settings for its data type.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Search;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterOption
    {
        public FilterOption(string optionName, IFilterItem filterTemplate)
        {
            OptionName = optionName;
            FilterTemplate = filterTemplate;
            SubOptions = new List<FilterOption>();
        }

        public FilterOption(string optionName, List<FilterOption> subOptions = null)
        {
            OptionName = optionName;
            SubOptions = subOptions ?? new List<FilterOption>();
        }

        public string OptionName { get; }
        public List<FilterOption> SubOptions { get; }
        public IFilterItem FilterTemplate { get; }

        /// <summary>
        /// A node with no sub-options counts as visible, and a group with children is hidden only
        /// when every child is hidden.
        /// </summary>
        public virtual bool IsVisible => (SubOptions.Count == 0 || SubOptions.Any(p => p.IsVisible));

        public void Add(FilterOption option)
        {
            SubOptions.Add(option);
        }
    }

    public class DisplayFilterOption : FilterOption
    {
        private DisplayDataType _dataType;
        private Func<bool> _displayFunc;
        public DisplayFilterOption(string optionName, IFilterItem filterTemplate, DisplayDataType dataType) : base(optionName, filterTemplate)
        {
            _dataType = dataType;
            _displayFunc = null;
        }

        /// <summary>
        /// With this constructor, IsVisible calls displayFunc instead of consulting the display
        /// settings.
        /// </summary>
        public DisplayFilterOption(string optionName, IFilterItem filterTemplate, Func<bool> displayFunc) : base(optionName, filterTemplate)
        {
            _displayFunc = displayFunc;
        }

        public override bool IsVisible
        {
            get
            {
                // Without a function, visibility is read from the current settings on each access,
                // so it follows changes to those settings.
                if (_displayFunc == null)
                {
                    return Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.IsDataTypeVisible(_dataType);
                }

                return _displayFunc();
            }
        }
    }
}
