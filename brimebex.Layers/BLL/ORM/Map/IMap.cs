/*
 * Declares identity maps that keep one shared instance per key so that related models use the same
 * object; IMap spans model types by taking a Type, and ISingleTypeMap serves one type.
 */
using System;
using System.Collections.Generic;

using brimebex.Layers.BLL.ORM.Models;

namespace brimebex.Layers.BLL.ORM.Map
{
	/// <summary>
	/// 用于表示数据对象的关系，以便在一个数据对象关联到几个数据对象时可以保证相关的
	/// 对象使用的是同一个实例，从而保证操作的统一性。
	/// </summary>
	public interface IMap<TKey>
	{
		IModel<TKey> Find(Type modelType, TKey key);

		void ReplaceIfExists(IModel<TKey>[] models);
		void RegisterLoaded(IModel<TKey> model);
		void RegisterLoaded(IEnumerable<IModel<TKey>> models);
		void RegisterDeleted(IModel<TKey> model);
	}

	public interface ISingleTypeMap<TModel, TKey>
		where TModel : class, IModel<TKey>
	{
		void ReplaceIfExists(TModel[] models);
		/// <summary>
		/// The ref parameter lets the call swap the caller's variable for another instance.
		/// </summary>
		void ReplaceIfExists(ref TModel model);
		TModel Find(TKey key);
		TModel Find(Func<TModel, bool> comparer);
	
		void RegisterLoaded(TModel model);
		void RegisterDeleted(TModel model);
		TModel[] GetAllModelsLoaded();
	}
}
