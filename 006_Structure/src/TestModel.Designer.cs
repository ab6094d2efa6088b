using ConceptualModels;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using Framework;
using System.Xml.Serialization;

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
