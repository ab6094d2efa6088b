using System.ComponentModel;
using brimebex.Common;
namespace brimebex.Layers.BLL.OPM.Models
{
    /// <summary>
    /// モデルを表すインターフェースです。
    /// </summary>
    public interface IModel : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// キーの型に拘わらず、ボックス化したキー
        /// </summary>
        object KeyBoxed { get; }

        /// <summary>
        /// データを検証します。
        /// </summary>
        Result OnValidate(bool isNew);
    }

    /// <summary>
    /// モデルを表すインターフェースです。
    /// </summary>
    /// <typeparam name="TKey">キー</typeparam>
    public interface IModel<TKey> : IModel
    {
        /// <summary>
        /// キー
        /// </summary>
        TKey Key { get; }
    }
}
