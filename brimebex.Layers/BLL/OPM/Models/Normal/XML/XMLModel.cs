/*
 * Abstract base for XML-backed models; it adds nothing to AbstractModelBase beyond a protected
 * constructor.
 */
#region

using brimebex.Layers.BLL.OPM.Managers;
using brimebex.Layers.BLL.OPM.Models;
using brimebex.Layers.BLL.OPM.Validator;

#endregion

namespace brimebex.Layers.BLL.OPM.Models.Normal.XML
{
	/// <summary>
	/// Description of XMLModel.
	/// </summary>
	public abstract class XMLModel<TKey> : AbstractModelBase<TKey>
		
	{
		protected XMLModel()
		{
			
		}
	}
}
