using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

using brimebex.Layers.BLL.OPM.Models.Normal;
using brimebex.Layers.DAL;

namespace brimebex.Layers.BLL.OPM.Managers.Normal
{
	/// <summary>
	/// XML管理器
	/// </summary>
	public abstract class XMLManagerBase< TModel, TKey > : ManagerBase< TModel, TKey >
		where TModel : AbstractModelBase< TKey >, new()
	{
		#region Holder
		/// <summary>
		/// 存储、取得存储数据的XML的根节点.
		/// </summary>
		public abstract XElement RootElement { get; }

		/// <summary>
		/// Creates the element by model that it can be saved in XML.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns>The X element representing the model.</returns>
		public abstract XElement CreateElementByModel( TModel model );
		#endregion

		#region Investor
		public TModel ReadXML( XElement element )
		{
			// A null element yields null rather than a model, since TModel is always a class.
			if( element == null )
			{
				return default( TModel );
			}
			TModel model = new TModel();
			model.ReadData( new XElementAccessor( element ) );
			// Passed by ref so the freshly read model can be swapped for an instance already held;
			// use the returned value.
			this.ReplaceIfExistsInMap( ref model );
			return model;
		}

		/// <summary>
		/// Reads the XML.
		/// </summary>
		/// <param name="elements">The elements.</param>
		/// <returns>The Models created by elements.</returns>
		public TModel[] ReadXML( IEnumerable< XElement > elements )
		{
			if( elements == null )
			{
				return new TModel[ 0 ];
			}

			// The sequence is enumerated twice, here and in the loop, so it must give the same
			// elements both times.
			TModel[] models = new TModel[ elements.Count() ];
			int idx = 0;
			foreach( XElement element in elements )
			{
				TModel model = new TModel();
				model.ReadData( new XElementAccessor( element ) );
				models[ idx++ ] = model;
			}
			// Replacement runs once over the whole array, after every element has been read.
			this.ReplaceIfExistsInMap( models );
			return models;
		}
		#endregion
	}
}
