/*
 * Lazily resolves a referenced model for an owning model. The first read of Value asks the
 * IReferenceIndex for the current key. Unless that key is null on a nullable reference, it builds
 * a loader from the factory, loads by key and index name, and disposes the loader. The result is
 * cached and flagged as loaded until Reset clears it, and this holds even when the result is null.
 * Reset(index) clears the cache only when the cached model's key, read through the index
 * expression, differs from the given one. Assigning Value writes the model back through the
 * reference index and caches it, so later reads skip loading.
 */
using System;
using System.Linq.Expressions;
using brimebex.Layers.BLL.OPM.Models;
using brimebex.Layers.BLL.OPM.Models.Wrapper;

namespace brimebex.Layers.BLL.OPM.LazyLoad
{
    /// <summary>
    /// 实现IEntityRef接口，用于lazyloading
    /// </summary>
    /// <typeparam name="TModel">当前表示的Model类型，实体对象将包含于此类中</typeparam>
    /// <typeparam name="TRefModel">该表示的外表数据，实体关联的对象类型；
    /// 类型参数变化协变性如要兼容某些特性类的构造函数参数，则应设置为类型（<em>不能用Model的基类替代</em>）
    /// </typeparam>
    /// <typeparam name="TRefIndex">用于读取TRefModel的键的类型</typeparam>
    internal class EntityProxy<TModel, TRefModel, TRefIndex>
        : IEntityRef<TRefModel, TRefIndex>
        where TModel : ModelBase
        where TRefModel : ModelBase
    {
        //是否已经加载了或已经赋值
        private bool _hasLoaded;
        //内部TRefModel类型
        private TRefModel _innerModel;
        //对外部数据的操作类
        private IReferenceIndex<TRefModel, TRefIndex> _referenceIndex;
        //获取用于外部读取数据的类，使其可以销毁
        private Func<ILoader<TRefModel, TRefIndex>> _loaderFactory;
        //获取索引的表达式，直接使用能反射直接影响DBManager
        private Expression<Func<TRefModel, TRefIndex>> _indexExpression;


        /// <summary>
        /// 构造：传递额外参数
        /// </summary>
        public EntityProxy(TModel model, Expression<Func<TRefModel, TRefIndex>> indexExpression, IReferenceIndex<TRefModel, TRefIndex> referenceIndex, Func<ILoader<TRefModel, TRefIndex>> loaderFactory)
        {
            // A null among the checked arguments stops construction with an ArgumentNullException
            // that carries no parameter name.
            if (loaderFactory == null || indexExpression == null || model == null || indexExpression == null)
            {
                throw new ArgumentNullException();
            }

            this._referenceIndex = referenceIndex;
            this._loaderFactory = loaderFactory;
            this._indexExpression = indexExpression;

        }

        #region IEntityRef<TRefModel,TRefIndex,TRefModel,TRefIndex> 成员
        /// <summary>
        /// 用于对比index是否改变，如果改变将加载重置
        /// </summary>
        /// <param name="index">对比的值，如果新值与原来不同将重置</param>
        public void Reset(TRefIndex index)
        {
            if (_innerModel != null)
            {
                // The expression is compiled on every call and run on the cached model to read its
                // key; for example, a cached key of 3 against index 3 keeps the cache, while
                // against index 4 it resets it.
                TRefIndex new_index = _indexExpression.Compile().Invoke(this._innerModel);

                if (!object.Equals(new_index, index))
                {
                    this.Reset();
                }
            }
            else
            {
                //加载的值为null时无法对比index，重置以便按新的index加载
                this.Reset();
            }
        }

        /// <summary>
        /// 获取或设置其数据，如果在赋值后将在取值后将不再加载
        /// ps，null值被认为是一个数据赋值，以防止当数据为null时逻辑错误
        /// </summary>
        public TRefModel Value
        {
            get
            {
                // A load that returned null also sets the flag, so a missing row is not queried
                // again until Reset is called.
                if (_hasLoaded)
                {
                    return _innerModel;
                }

                TRefModel innerWithOutSet = null;
                TRefIndex index = _referenceIndex.IndexValue;
                // A non-nullable reference always loads, even for a default key. A nullable one
                // loads only when the key is non-null; otherwise the cached value becomes null and
                // no loader is created.
                if (!_referenceIndex.IsNullable)
                {
                    //如果索引不能为null
                    using (ILoader<TRefModel, TRefIndex> l = _loaderFactory())
                    {
                        //using避免异常
                        innerWithOutSet = l.Load(index, this._referenceIndex.IndexName);
                    }
                }
                else if(index != null)
                {
                    using (ILoader<TRefModel, TRefIndex> l = _loaderFactory())
                    {
                        //using避免异常
                        innerWithOutSet = l.Load(index, this._referenceIndex.IndexName);
                    }
                }

                this._innerModel = innerWithOutSet;
                this._hasLoaded = true;
                return this._innerModel;
            }
            set
            {
                // Null is accepted only for nullable references. The reference index is updated
                // before the cache, so if SetValue throws, the cache and the flag keep their old
                // state.
                if (value == null && !_referenceIndex.IsNullable)
                {
                    throw new ArgumentNullException("this value should not be null.");
                }

                _referenceIndex.SetValue(value);
                _innerModel = value;
                _hasLoaded = true;
            }
        }

        public bool HasLoadedOrAsigned
        {
            get
            {
                return this._hasLoaded;
            }
        }
        
        #endregion

        #region IEntityRef 成员

        public void Reset()
        {
            // Clearing the flag is what forces the next Value read to load again.
            this._hasLoaded = false;
            this._innerModel = default(TRefModel);
        }

        ModelBase IEntityRef.Value
        {
            get
            {
                return this.Value;
            }
            set
            {
                // A non-null value of another model type is refused with NotSupportedException;
                // null goes through the typed setter, which rejects it for non-nullable
                // references.
                if (value != null)
                {
                    TRefModel model = value as TRefModel;
                    if (model == null)
                    {
                        throw new NotSupportedException();
                    }

                    this.Value = model;
                }
                else
                {
                    this.Value = default(TRefModel);
                }
            }
        }
        #endregion
    }
}
