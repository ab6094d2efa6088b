using System;
namespace brimebex.Layers.DAL
{
    /// <summary>
    /// 更新処理を対象とするエンティテイの永続的ストアへのアクセスを表すインターフェース
    /// </summary>
    public interface IModifier : IDisposable
    {
        /// <summary>
        /// 指定するエンティテイをストアに登録する
        /// </summary>
        /// <param name="row">エンティテイ</param>
        /// <returns>成功的ナラバ、true。失敗的ナラバ、false。</returns>
        /// <exception cref="ArgumentNullException">row引数がnullナラバ、本例外が在り得る</exception>
        bool Insert(object row);

        /// <summary>
        /// 指定するエンティテイをストアに更新する
        /// </summary>
        /// <param name="row">エンティテイ</param>
        /// <returns>成功的ナラバ、true。失敗的ナラバ、false。</returns>
        /// <exception cref="ArgumentNullException">row引数がnullナラバ、本例外が在り得る</exception>
        bool Update(object row);

        /// <summary>
        /// 指定する主キーにより,当該行を削除する 
        /// </summary>
        /// <param name="key">主キー</param>
        /// <returns>正確な削除ナラバ、true。例外が生じるナラバ、false。</returns>
        /// <exception cref="ArgumentException">keyがnullであるもしくは、型が必須のものと異なるナラバ、本例外が得る</exception>
        bool Delete(object key);

        /// <summary>
        /// 指定する主キーにより,当該行及び、外部キー制約に依って当該行を参照する他の行を削除する 
        /// </summary>
        /// <param name="key">主キー</param>
        /// <returns>正確な削除ナラバ、true。例外が生じるナラバ、false。</returns>
        /// <exception cref="ArgumentException">keyがnullであるもしくは、型が必須のものと異なるナラバ、本例外が得る</exception>
        bool DeleteCascade(object key);

        /// <summary>
        /// 最後の例外
        /// </summary>
        Exception LastException { get; }

        /// <summary>
        /// データエンティテイの型
        /// </summary>
        Type TableType { get; }
    }

    /// <summary>
    /// 更新処理を対象とするエンティテイの永続的ストアへのアクセスを表すジェネリックインターフェース
    /// </summary>
    /// <typeparam name="Tkey">関係するeach行（サルモジュールの場合は、親行、その他）の主キーの型</typeparam>
    public interface IModifier<Tkey> : IModifier
    {
        /// <summary>
        /// 指定する主キーにより,当該行を削除する 
        /// </summary>
        /// <param name="key">主キー</param>
        /// <returns>正確な削除ナラバ、true。例外が生じるナラバ、false。</returns>
        bool Delete(Tkey key);

        /// <summary>
        /// 指定する主キーにより,当該行及び、外部キー制約に依って当該行を参照する他の行を削除する 
        /// </summary>
        /// <param name="key">主キー</param>
        /// <returns>正確な削除ナラバ、true。例外が生じるナラバ、false。</returns>
        bool DeleteCascade(Tkey key);
    }

    /// <summary>
    /// 更新処理を対象とするエンティテイ(行)の永続的ストアへのアクセスを表すジェネリックインターフェース
    /// </summary>
    /// <typeparam name="TTableRow">キーを有する行の型</typeparam>
    /// <typeparam name="TKey">TTableRowの行のキーの型</typeparam>
    public interface IModifier<TTableRow, TKey> : IModifier<TKey>
        where TTableRow : class, System.ComponentModel.INotifyPropertyChanged, new()
    {
        /// <summary>
        /// 指定の行を挿入する  
        /// </summary>
        /// <param name="row">挿入する行</param>
        /// <returns>正確な挿入ナラバ、true。例外が生じるナラバ、false。</returns>
        bool Insert(TTableRow row);

        /// <summary>
        /// 指定の行に対して更新する  
        /// </summary>
        /// <param name="row">更新する行</param>
        /// <returns>正確な更新ナラバ、true。例外が生じるナラバ、false。</returns>
        bool Update(TTableRow row);
    }
}
