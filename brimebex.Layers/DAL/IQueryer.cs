using System;
using brimebex.Common;
namespace brimebex.Layers.DAL
{
    /// <summary>
    /// 検索処理を対象とするエンティテイ(行)の永続的ストアへのアクセスを表すインターフェース
    /// </summary>
    /// <typeparam name="TTableRow">キーを有する行の型</typeparam>
    /// <typeparam name="TKey">TTableRowの行のキーの型</typeparam>
    public interface IQueryer<TTableRow, TKey> : IDisposable
        where TTableRow : class, System.ComponentModel.INotifyPropertyChanged, new()
    {
        /// <summary>
        /// 指定の主キーを介して、要求した行を返す
        /// </summary>
        /// <param name="key">主キー</param>
        /// <returns>要求した行</returns>
        TTableRow GetById(TKey key);

        /// <summary>
        /// 永続的ストアの不可決な全ての行を返す
        /// </summary>
        /// <returns>行の配列</returns>
        TTableRow[] GetAll();

        /// <summary>
        /// 要求通りの範囲の、永続的ストアの行を返す
        /// </summary>
        /// <param name="pi">ページ情報</param>
        /// <returns>行の配列</returns>
        TTableRow[] GetAll(PagerInfo pi);
    }

    /// <summary>
    /// 読み込み専用の行を表すインターフェース
    /// </summary>
    public interface IReadableRow
    {
        /// <summary>
        /// 列数
        /// </summary>
        int FieldCount { get; }

        /// <summary>
        /// 指定のカ―ラム値（序数で文字列を求める)
        /// </summary>
        object this[int i] { get; }

        /// <summary>
        /// 指定のカ―ラム値（列名から文字列を求める)
        /// </summary>
        object this[string name] { get; }

        /// <summary>
        /// 指定のカ―ラム値（序数から文字列を求める)
        /// </summary>
        /// <typeparam name="T">戻り値の型</typeparam>
        /// <param name="i">序数</param>
        /// <returns>指定のカ―ラム値</returns>
        T GetValue<T>(int i);

        /// <summary>
        /// 指定のカ―ラム値（カラム名から文字列を求める)
        /// </summary>
        /// <typeparam name="T">戻り値の型</typeparam>
        /// <param name="name">列名</param>
        /// <returns>指定のカ―ラム値</returns>
        T GetValue<T>(string name);

        /// <summary>
        /// 指定のカ―ラム値（序数から文字列を求める)
        /// </summary>
        /// <typeparam name="T">戻り値の型</typeparam>
        /// <param name="i">序数</param>
        /// <param name="defaultValue">デファルト値</param>
        /// <returns>指定のカ―ラム値もしくは、データベースのNULL値のとき、デファルト値</returns>
        T GetValue<T>(int i, T defaultValue);

        /// <summary>
        /// 指定のカ―ラム値（カラム名から文字列を求める)
        /// </summary>
        /// <typeparam name="T">戻り値の型</typeparam>
        /// <param name="name">列名</param>
        /// <param name="defaultValue">デファルト値</param>
        /// <returns>指定のカ―ラム値もしくは、データベースのNULL値のとき、デファルト値</returns>
        T GetValue<T>(string name, T defaultValue);

        /// <summary>
        /// 全てのフアイルを配列値に記載する
        /// </summary>
        /// <param name="values">object型の配列値</param>
        void GetValues(object[] values);

        /// <summary>
        /// 指定の位置のフアイル値はDBNullナるか判定する
        /// </summary>
        /// <param name="i">序数</param>
        /// <returns>DBNullナラバ、true</returns>
        bool IsDBNull(int i);
    }

    /// <summary>
    /// 書き込み式の行を表すインターフェース
    /// </summary>
    public interface ISetableRow
    {
        /// <summary>
        /// 指定の位置にフアイル値を記載する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="index">序数</param>
        /// <param name="value">値</param>
        void SetValue<T>(int index, T value);

        /// <summary>
        /// 指定の列名にフアイル値を記載する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="name">列名</param>
        /// <param name="value">値</param>
        void SetValue<T>(string name, T value);
    }
}
