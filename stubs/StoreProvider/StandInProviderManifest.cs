// Stand-in store provider: the manifest of PostgreSQL store types (ProviderManifest.xml),
// each matched to the EDM primitive type of the same kind.
using System;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Xml;

namespace StoreProvider
{
    internal sealed class StandInProviderManifest : DbXmlEnabledProviderManifest
    {
        public StandInProviderManifest(XmlReader reader)
            : base(reader)
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            PrimitiveType edmType = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(edmType, true, false)
                : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            PrimitiveType storeType = GetStoreTypes().FirstOrDefault(t => t.PrimitiveTypeKind == kind);
            if (storeType == null)
                throw new NotSupportedException("No store type for " + kind);
            return TypeUsage.CreateDefaultTypeUsage(storeType);
        }

        /// <summary>
        /// Every information type throws, so the store schema definition and mapping that a full
        /// provider returns here are not available from this stub.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }
}
