/*
 * Base for database-backed models; by default a model reports that it maps to a single table, and
 * subclasses may override this.
 */
using brimebex.Common.Validation;
using brimebex.Layers.BLL.OPM.Managers;
using brimebex.Layers.BLL.OPM.Models;
using brimebex.Layers.BLL.OPM.Validator;

namespace brimebex.Layers.BLL.OPM.Models.Normal.DB
{
	/// <summary>
	/// Description of DBModel.
	/// </summary>
	public abstract class DBModel<Tkey> : AbstractModelBase<Tkey>, IORMComponent
		
	{
		#region IORMComponent
		public virtual bool IsMappingMultiTables {
			get {
				return false;
			}
		}
		#endregion

		protected DBModel()
		{
		
		}
		
	}
}
