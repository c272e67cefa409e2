using System;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Tells subscribers which stored record changed and how.
    /// </summary>
    public class DbEventArgs<T> : EventArgs
    {
        public DbEventArgs(T value, DbAction action)
        {
            Value = value;
            Action = action;
        }

        public T Value { get; }

        public DbAction Action { get; }
    }
}
