using ConceptualModels;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using Framework;
using System.Xml.Serialization;

[assembly: EdmSchemaAttribute()]
#region EDM 关系源元数据

[assembly: EdmRelationshipAttribute("TestModel", "FK__Articles__UserId__1332DBDC", "Users", System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(Models.User), "Articles", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(Models.Article))]

#endregion

namespace Models
{
    #region User
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TestModel", Name="Identity")]
    public partial class Identity : EntityObject
    {
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TestModel", Name="User")]
    public partial class User : Identity
    {
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TestModel", Name="Administrator")]
    public partial class Administrator : User
    {
    }
    #endregion

    #region Article
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TestModel", Name="Article")]
    public partial class Article : IArticle
    {
    }
    #endregion

    #region Role
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="TestModel", Name="Role")]
    public partial class Role : EntityObject
    {
    }
    #endregion
}
