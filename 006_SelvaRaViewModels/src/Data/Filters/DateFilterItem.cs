/*
 * Date filter whose setters keep the first date no later than the second, so a range never
 * inverts. Both dates start at today, and they are displayed through DateFormatter.
 */
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using System;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class DateFilterItem : FilterItem<DateTime>
    {
        public DateFilterItem(string title, SearchFilterProperties filterProperties) : base(title,
            FilterValueType.Date, filterProperties)
        {
            Value1 = DateTime.Today;
            Value2 = DateTime.Today;
        }


        public override DateTime Value1
        {
            get => base.Value1;
            set
            {
                base.Value1 = value;

                // Moving the start past the end drags the end along. For example, with Value2 on
                // day 5, setting Value1 to day 9 leaves both on day 9.
                base.Value2 = Value1 > Value2 ? Value1 : Value2;
            }
        }

        public override DateTime Value2
        {
            get => base.Value2;
            set
            {
                base.Value2 = value;

                // Moving the end below the start pulls the start down to match. Both writes go
                // through the base setters, so each value is revalidated.
                base.Value1 = Value1 > Value2 ? Value2 : Value1;
            }
        }

        protected override string GetValueString(DateTime value)
        {
            return DateFormatter.ToDate(Convert.ToDateTime(value), "---");
        }


        protected override FilterItem<DateTime> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new DateFilterItem(title, filterProperties);
        }
    }
}
