/*
 * Describes one sort key as an enum property and a direction, with an optional expression held in
 * CustomEnumOrder.
 */
using System;
using System.Linq.Expressions;
using SelvaRa.Objects.Data.Search.Constants;

namespace SelvaRa.Objects.Search
{
    public class SortItem
    {

        public Enum PropertyType { get; }

        public OrderByType OrderBy { get; }

        public Expression CustomEnumOrder { get; }

        /// <summary>
        /// CustomEnumOrder stays null in this form.
        /// </summary>
        public SortItem(Enum propertyType, OrderByType orderBy = OrderByType.Ascending)
        {
            PropertyType = propertyType;
            OrderBy = orderBy;
        }

        public SortItem(Enum propertyType, Expression customEnumOrder, OrderByType orderBy = OrderByType.Ascending)
        {
            PropertyType = propertyType;
            CustomEnumOrder = customEnumOrder;
            OrderBy = orderBy;
        }

        /// <summary>
        /// Copies the template's property and custom order. A null orderBy keeps the template's
        /// direction, so passing only another direction changes just that.
        /// </summary>
        public SortItem(SortItem template, OrderByType? orderBy = null)
        {
            PropertyType = template.PropertyType;
            CustomEnumOrder = template.CustomEnumOrder;
            OrderBy = orderBy ?? template.OrderBy;
        }
    }
}
