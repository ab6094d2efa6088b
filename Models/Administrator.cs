/*
 * Adds to the Administrator entity an integer Type column whose writes are reported for change
 * tracking, and exposes that column through IAdministrator as an AdministratorType value, cast in
 * both directions. A new instance starts as normal through the constructor. The factory then
 * overwrites Type with its argument, so the factory's value always wins over that default.
 */
using ConceptualModels;
using System;
using Framework;
using System.Runtime.Serialization;


namespace Models
{
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [Serializable()]
    public partial class Administrator : User, IAdministrator
    {
        /// <summary>
        /// Create a new Administrator object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="roles">Initial value of the Roles property.</param>
        /// <param name="userName">Initial value of the UserName property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        public static Administrator CreateAdministrator(global::System.Int32 id, global::System.String roles, global::System.String userName, global::System.Int32 type)
        {
            // The constructor has already set Type to normal by this point, so the type argument
            // assigned below replaces that default.
            Administrator administrator = new Administrator();
            administrator.Id = id;
            administrator.Roles = roles;
            administrator.UserName = userName;
            administrator.Type = type;
            return administrator;
        }



        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Type
        {
            get
            {
                return _Type;
            }
            set
            {
                // The Changing and Changed calls around the write let the Entity Framework record
                // the old and new values, which is how the context learns that Type was modified.
                this.ReportPropertyChanging("Type");
                this._Type = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Type");
            }
        }
        private global::System.Int32 _Type;

        #endregion
        #region IAdministrator 成员

        AdministratorType IAdministrator.Type
        {
            get
            {
                // The cast does not check the number against the enum, so a stored value with no
                // matching member comes back as an unnamed AdministratorType value rather than
                // failing.
                return (AdministratorType)this.Type;
            }
            set
            {
                this.Type = (int)value;
            }
        }

        #endregion

        public Administrator()
        {
            this.Type = (int)AdministratorType.normal;
        }
    }
}
