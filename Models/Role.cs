/*
 * Completes the Role entity with its key and name columns, each written through setters that
 * report the change to the Entity Framework so the context sees every assignment. A role comes
 * either from the constructor, which leaves Name null, or from the factory, which sets both
 * columns.
 */
using ConceptualModels;
using System;
using Framework;
using System.Runtime.Serialization;


namespace Models
{
    [System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    [Serializable()]
    public partial class Role : IRole
    {
        /// <summary>
        /// Create a new Role object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        public static Role CreateRole(global::System.Int32 id, global::System.String name)
        {
            // Name goes through its setter, which refuses null, so passing a null name to the
            // factory throws here.
            Role role = new Role();
            role.Id = id;
            role.Name = name;
            return role;
        }



        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Id is the entity key, so the framework refuses a change to it once the role is
                // attached to a context.
                this.ReportPropertyChanging("Id");
                this._Id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Id");
            }
        }

        private global::System.Int32 _Id;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable = false)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // SetValidValue with false throws on null, so once assigned, Name can only ever
                // hold a string.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Unlike the other string columns, this field has no initializer, so a Role made by the
        /// constructor reports a null Name until one is assigned.
        /// </summary>
        private global::System.String _Name;
        #endregion
    }
}
