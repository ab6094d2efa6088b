using System;
using brimebex.Layers.BLL.OPM.Models;
namespace brimebex.Layers.BLL.OPM.Map
{
    /// <summary>
    /// 型のマップを表すインターフェースです。
    /// </summary>
    /// <typeparam name="TModel">型</typeparam>
    /// <typeparam name="TKey">キー</typeparam>
    public interface ISingleTypeMap<TModel, TKey> where TModel : class, IModel<TKey>
    {
        /// <summary>
        /// メモリー上に当型のモデルが読み込まれている場合、置換えます。
        /// </summary>
        /// <param name="models">モデルの配列</param>
        void ReplaceIfExists(TModel[] models);

        /// <summary>
        /// メモリー上に当型のモデルが読み込まれている場合、置換えます。
        /// </summary>
        /// <param name="model">モデル</param>
        void ReplaceIfExists(ref TModel model);

        /// <summary>
        /// メモリー上に、指定したキーのモデルを返します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>存在的ナラバ、モデル。存在しないナラバ、null</returns>
        TModel Find(TKey key);

        /// <summary>
        /// メモリー上に、指定したキーのモデルを返します。
        /// </summary>
        /// <param name="comparer">比較用のfunc</param>
        /// <returns>存在的ナラバ、モデル。存在しないナラバ、null</returns>
        TModel Find(Func<TModel, bool> comparer);

        /// <summary>
        /// ロード済みのモデルを登録します。
        /// </summary>
        void RegisterLoaded(TModel model);

        /// <summary>
        /// 削除済のモデルを登録します。
        /// </summary>
        /// <param name="model">対象モデル</param>
        void RegisterDeleted(TModel model);

        /// <summary>
        /// 削除したモデルを登録します。
        /// </summary>
        /// <param name="key">対象モデルのキー</param>
        void RegisterDeleted(TKey key);

        /// <summary>
        /// ロード済のモデルを返します。
        /// </summary>
        TModel[] GetAllModelsLoaded();
    }
}
