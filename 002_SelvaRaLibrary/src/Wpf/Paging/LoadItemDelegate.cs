namespace SelvaRa.Library.Wpf.Paging
{
    /// <summary>
    /// Function to get active item for Page
    /// </summary>
    /// <param name="item"></param>
    /// <typeparam name="T"></typeparam>
    public delegate T LoadItemDelegate<T>(T item);
}
