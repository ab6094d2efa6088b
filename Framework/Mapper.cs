/*
 * Keeps one process-wide registry that ties a model interface to its manager interface, manager
 * implementation and Entity Framework entity set name. Registrations go in through AddInfo.
 * Lookups work by model interface through FindEntitySetName, which ManagerBase uses to build its
 * queries, or by manager interface through FindManagerType. Both lookups return null for types
 * that were never registered. The private constructor makes Instance the only Mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework
{
    public class Mapper
    {
        public static readonly  Mapper Instance = new Mapper();

        private List<MappingInfo> _informations = new List<MappingInfo>();

        private Mapper()
        {

        }

        public void AddInfo<TIModel, TIManager, TManager>(string entitySetName)
        {
             AddInfo(typeof(TIModel), typeof(TIManager), typeof(TManager), entitySetName);
        }

        public void AddInfo(Type iModelType, Type iManagerType, Type managerType, string entitySetName)
        {
            MappingInfo info;
            if (iModelType == null)
                throw new ArgumentNullException("modelType");

            if (iManagerType == null)
                throw new ArgumentNullException("iManagerType");

            if (managerType == null)
                throw new ArgumentNullException("managerType");

            // An empty name is also rejected, with the same ArgumentNullException.
            if (string.IsNullOrEmpty(entitySetName))
                throw new ArgumentNullException("entitySetName");

            // Only the first registration for a model interface is kept. A later call with the
            // same iModelType is silently ignored, even if its set name or manager types differ.
            // The lock covers only the Add.
            if (this._informations.All(i => i.IModelType != iModelType))
            {
                info = new MappingInfo(iModelType, iManagerType, managerType, entitySetName);
                lock (this)
                {
                    _informations.Add(info);
                }
            }
        }

        public Type FindManagerType(Type iManagerType)
        {
            if (iManagerType == null)
                throw new ArgumentNullException("iManagerType");
            
            // The first entry whose manager interface matches is used.
            MappingInfo info = _informations.FirstOrDefault(i => i.IManagerType == iManagerType);
            if (info != null)
            {
                return info.ManagerType;
            }

            return null;
        }

        public string FindEntitySetName(Type iModelType)
        {
            if (iModelType == null)
                throw new ArgumentNullException("modelType");
       

            // Because of the duplicate check in AddInfo, at most one entry can match a given model
            // interface.
            MappingInfo info = _informations.FirstOrDefault(i => i.IModelType == iModelType);
            if (info != null)
            {
                return info.EntitySetName;
            }

            return null;
        }

        /// <summary>
        /// Holds one registration whose values are fixed by the constructor. The constructor
        /// repeats the argument checks, so no entry can hold a null type or an empty name.
        /// </summary>
        private class MappingInfo
        {
            public MappingInfo(Type iModelType, Type iManagerType, Type managerType, string entitySetName)
            {
                if (iModelType == null)
                    throw new ArgumentNullException("iModelType");

                if (iManagerType == null)
                    throw new ArgumentNullException("iManagerType");

                if (managerType == null)
                    throw new ArgumentNullException("managerType");

                if (string.IsNullOrEmpty(entitySetName))
                    throw new ArgumentNullException("entitySetName");
                
                IModelType = iModelType;
                IManagerType = iManagerType;
                ManagerType = managerType;
                EntitySetName = entitySetName;
            }
            public Type IModelType { get; private set; }

            public Type IManagerType { get; private set; }

            public Type ManagerType { get; private set; }

            public string EntitySetName { get; private set; }
        }
    }
   
   
}
