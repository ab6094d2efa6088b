/*
 * List of models that reports its sort state and compares membership with another collection.
 */
using System.Collections.Generic;

namespace APIDesign.OPM
{
    public interface IModelCollection<TModel> : IList<TModel> where TModel : IModel
    {
        bool Sorted { get; }

        void Sort( bool keepSorting );


        bool MembersEqual( IModelCollection<TModel> target );
    }
}
