/*
 * Routes adds, removals and clears of an ObservableCollection onto the thread of the held
 * Dispatcher, so bound views see changes on their own thread. Each method calls CheckAccess: from
 * another thread it blocks on a synchronous Invoke at DataBind priority, and on the dispatcher
 * thread it edits the collection directly.
 */
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace SelvaRa.Library
{
    public class ObservableCollectionDispatcher {
        public Dispatcher Dispatcher { get; set; }
        public ObservableCollectionDispatcher(Dispatcher dispatcher) {
            this.Dispatcher = dispatcher;
        }
        public void AddItem<T>(ObservableCollection<T> oc, T item) {
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new System.Action<T>(t => oc.Add(t)), DispatcherPriority.DataBind, item);
            }
            else {
                oc.Add(item);
            }
        }
        public void RemoveItem<T>(ObservableCollection<T> oc, T item) {
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new System.Action<T>(t => oc.Remove(t)), DispatcherPriority.DataBind, item);
            }
            else {
                oc.Remove(item);
            }
        }
        public void RemoveAt<T>(ObservableCollection<T> oc, int index) {
            if (!Dispatcher.CheckAccess()) {
                // The index is captured by the closure and only checked when the dispatcher thread
                // runs RemoveAt, so an out-of-range index throws there and Invoke passes the
                // exception back to the caller.
                Dispatcher.Invoke(new System.Action(() => oc.RemoveAt(index)), DispatcherPriority.DataBind);
            } else {
                oc.RemoveAt(index);
            }
        }
        public void Clear<T>(ObservableCollection<T> oc) {
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(new System.Action(() => oc.Clear()), DispatcherPriority.DataBind);
            }
            else {
                oc.Clear();
            }
        }
    }
}
