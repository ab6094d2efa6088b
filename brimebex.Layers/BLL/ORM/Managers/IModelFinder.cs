using System;

using brimebex.Common;
using brimebex.Layers.BLL.ORM.Models;

namespace brimebex.Layers.BLL.ORM.Managers
{
	/// <summary>
	/// TModel only has to implement IModel&lt;TKey&gt;, so lookups use that model's key type.
	/// </summary>
	public interface IModelFinder<TModel, TKey> : IDisposable
		where TModel : IModel<TKey>
	{
		/// <summary>
		/// 按键查找。
		/// </summary>
		TModel GetById(TKey key);

		/// <summary>
		/// 查询所有的。
		/// </summary>
		TModel[] GetAll();

		/// <summary>
		/// 分页接口。
		/// </summary>
		TModel[] GetAll(PagerInfo pi);

	}
}
