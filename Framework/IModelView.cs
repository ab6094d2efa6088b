/*
 * Contracts for change-notifying models and views with a settable TKey key.
 */
using System.ComponentModel;

namespace Framework
{
    public interface IModelView<TKey> : INotifyPropertyChanged
    {
        TKey Id { get; set; }
    }

    public interface IModel<TKey>:INotifyPropertyChanged
    {
        TKey Id { get; set; }
    }
}
