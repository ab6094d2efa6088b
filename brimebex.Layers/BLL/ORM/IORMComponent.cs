using brimebex.Common;

namespace brimebex.Layers.BLL.ORM
{
	/// <summary>
	/// ORM组件能力接口。
	/// </summary>
	public interface IORMComponent
	{
		/// <summary>
		/// 实体中是否包含一对多和多对多的引用和关联。
		/// </summary>
		bool IsMappingMultiTables { get; }
	}

}
