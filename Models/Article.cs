/*
 * Maps the Article entity onto the Entity Framework object model and exposes it through IArticle:
 * its key, title and content columns, and its link to a single author. The author lives in the
 * relationship manager under one relationship name that both User and UserReference use, so the
 * two always see the same link. IArticle.UserId reads the author's id from the loaded User or,
 * when none is loaded, from the reference's entity key. Writing IArticle.UserId fetches a user
 * through the IMgrOfIUser manager only when the id differs from the loaded author's.
 */
using System;
using ConceptualModels;
using ConceptualManagers;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Common;

namespace Models
{
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [Serializable()]
    public partial class Article : global::System.Data.Objects.DataClasses.EntityObject, IArticle
    {
        #region implement IArticle

        IUser IArticle.User
        {
            get
            {
                return this.User;
            }
            set
            {
                // The as cast turns any IUser that is not a Models.User into null, so such a value
                // clears the author instead of throwing.
                this.User = value as User;
            }
        }

        int IArticle.UserId
        {
            get
            {
                // With no author loaded, the id comes from the first value of the reference's
                // entity key, which holds the key without loading the user. For example, a key of
                // 5 with no loaded User returns 5, and no key at all returns 0.
                if (this.User == null)
                {
                    return this.UserReference.EntityKey == null ? 0 : (int)this.UserReference.EntityKey.EntityKeyValues[0].Value;
                }
                return this.User.Id;
            }
            set
            {
                // Setting the same id as the loaded User does nothing. When User is null, the
                // manager is called even if the entity key already holds that id.
                if (this.User == null || value != this.User.Id)
                {
                    IMgrOfIUser master = Application.Instance.CreateManager< IMgrOfIUser>();
                    IUser user = master.GetByKey(value);
                    // If the manager returns null or an object that is not a Models.User, the
                    // author ends up cleared.
                    this.User = user as User;
                }
            }
        }

        #endregion


        #region Factory Method
        
        /// <summary>
        /// Create a new Article object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="title">Initial value of the Title property.</param>
        /// <param name="content">Initial value of the Content property.</param>
        public static Article CreateArticle(global::System.Int32 id, global::System.String title, global::System.String content)
        {
            // Title and Content go through their setters, which refuse null, so a null title or
            // content throws here rather than at save time.
            Article article = new Article();
            article.Id = id;
            article.Title = title;
            article.Content = content;
            return article;
        }

        #endregion


        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Id is the entity key, so the framework refuses a change to it once the article
                // is attached to a context.
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }
        private global::System.Int32 _Id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                this.ReportPropertyChanging("Title");
                // SetValidValue with false throws a constraint error on null, so Title is never
                // null; for a new object the field starts out empty.
                this._Title = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Title");
            }
        }
        private global::System.String _Title = string.Empty;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Content
        {
            get
            {
                return _Content;
            }
            set
            {
                this.ReportPropertyChanging("Content");
                this._Content = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Content");
            }
        }
        private global::System.String _Content = string.Empty;

        #endregion


        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("TestModel", "FK__Articles__UserId__1332DBDC", "Users")]
        [XmlIgnore()]
        [SoapIgnore()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        
        public Models.User User
        {
            get
            {
                // Value is null when no author is linked or the author has not been loaded; the
                // relationship allows zero or one user per article and many articles per user.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Models.User>("TestModel.FK__Articles__UserId__1332DBDC", "Users").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Models.User>("TestModel.FK__Articles__UserId__1332DBDC", "Users").Value = value;
            }
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntityReference. Use the Users property instead.
        /// </summary>
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<Models.User> UserReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Models.User>("TestModel.FK__Articles__UserId__1332DBDC", "Users");
            }
            set
            {
                // A null assignment is ignored; a non-null reference is attached to this entity
                // under the same relationship name that User uses.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Models.User>("TestModel.FK__Articles__UserId__1332DBDC", "Users", value);
                }
            }
        }

        #endregion

    }
}
