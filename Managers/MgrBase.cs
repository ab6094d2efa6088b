/*
 * Shared base for the managers: binds the generic manager to int keys and exposes the context as
 * the TestEntities model.
 */
using ConceptualModels;
using ConceptualManagers;
using Framework;
using Models;
using System.Data.Objects;

namespace Managers
{
    public abstract class MgrBase<TModel, TIModel> : ManagerBase<TModel, TIModel, int>
        where TModel: class, TIModel, new()
        where TIModel: class, IModel<int>
    {
        public MgrBase(ObjectContext context)
            : base(context)
        {
        }

        public new Models.TestEntities Context
        {
            get
            {
                // The as cast yields null when the context passed to the constructor is not
                // TestEntities.
                return base.Context as Models.TestEntities;
            }
        }
    }
}
