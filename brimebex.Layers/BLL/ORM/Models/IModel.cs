using System.ComponentModel;
using brimebex.Common;

namespace brimebex.Layers.BLL.ORM.Models
{
	public interface IModel : IORMComponent, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// 一个boxed的主键的值。
		/// </summary>
		object KeyBoxed { get;}

		/// <summary>
		/// 进行验证。
		/// </summary>
		Result OnValidate(bool isNew);
	}

	/// <summary>
	/// Generic counterpart of KeyBoxed for callers that know TKey.
	/// </summary>
	public interface IModel<TKey> : IModel
	{
		/// <summary>
		/// 数据的主键。
		/// </summary>
		TKey Key { get;}
	}

}
