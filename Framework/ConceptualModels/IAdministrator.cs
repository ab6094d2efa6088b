/*
 * An administrator is a user with an added Type taken from AdministratorType.
 */
namespace ConceptualModels
{
    /// <summary>
    /// 管理员。
    /// </summary>
    public interface IAdministrator : IUser
    {
        AdministratorType Type { get; set; }
    }

    public enum AdministratorType
    {
        Common,
        normal
    }
}
