/*
 * Completes the User entity with its user-name column and its collection of articles, which sit on
 * the many side of the same author relationship that Article uses, and exposes both through IUser.
 * The interface view normalizes the name: reading replaces a null with an empty string, and
 * writing refuses null or empty names. Articles reach IUser as a copied list, so changes to that
 * list do not alter the relationship.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConceptualModels;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace Models
{
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Administrator))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [Serializable]
    public partial class User : IUser
    {
        #region implement IUser
        string IUser.UserName
        {
            get
            {
                // The replacement goes through the public setter, so it raises the same change
                // notifications as any other assignment.
                if (this.UserName == null)
                {
                    this.UserName = string.Empty;
                }

                return this.UserName;
            }
            set
            {
                // Null and empty are both refused with ArgumentNullException, so this path cannot
                // store an empty name even though the column starts out empty.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                else
                {
                    this.UserName = value;
                }
            }
        }

        IList<IArticle> IUser.Articles
        {
            // ToList copies the items the collection holds at this moment into a new list; adding
            // to or removing from the result leaves Articles unchanged.
            get { return this.Articles.ToList<IArticle>(); }
        }

        #endregion


        #region Factory Method

        /// <summary>
        /// Create a new User object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="roles">Initial value of the Roles property.</param>
        /// <param name="userName">Initial value of the UserName property.</param>
        public static User CreateUser(global::System.Int32 id, global::System.String roles, global::System.String userName)
        {
            // UserName is assigned through the class setter, which refuses null but, unlike the
            // IUser setter, accepts an empty string.
            User user = new User();
            user.Id = id;
            user.Roles = roles;
            user.UserName = userName;
            return user;
        }

        #endregion


        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                this.ReportPropertyChanging("UserName");
                // SetValidValue with false throws on null, keeping the column non-null; a new user
                // starts with an empty name.
                this._UserName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("UserName");
            }
        }
        private global::System.String _UserName = string.Empty;

        #endregion


        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("TestModel", "FK__Articles__UserId__1332DBDC", "Articles")]
        [XmlIgnore()]
        [SoapIgnore()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Article> Articles
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Article>("TestModel.FK__Articles__UserId__1332DBDC", "Articles");
            }
            set
            {
                // A null assignment is ignored and the current collection stays in place; a
                // non-null collection is attached under the same relationship name as
                // Article.User.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Article>("TestModel.FK__Articles__UserId__1332DBDC", "Articles", value);
                }
            }
        }

        #endregion
    }
}
