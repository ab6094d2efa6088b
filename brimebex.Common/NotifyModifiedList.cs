/*
 * A Collection<T> that raises Modified after every insert, replace, remove and clear. The base
 * list has already changed when handlers run, so they see the new contents. Add and Insert both go
 * through InsertItem, so they count as changes too.
 */
using System;
using System.Collections.ObjectModel;

namespace brimebex.Common
{
    /// <summary>
    /// 内容变化时引发 <see cref="Modified"/> 事件的列表。
    /// </summary>
    public class NotifyModifiedList<T> : Collection<T>
    {
        public event EventHandler<ListModifiedEventArgs> Modified;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnModified();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            OnModified();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnModified();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnModified();
        }

        /// <summary>
        /// Copies the delegate first, so a handler removed between the check and the call cannot
        /// cause a null call; the event arguments carry no details.
        /// </summary>
        private void OnModified()
        {
            var handler = Modified;
            if (handler != null)
                handler(this, new ListModifiedEventArgs());
        }
    }

    public class ListModifiedEventArgs : EventArgs
    {
    }
}
