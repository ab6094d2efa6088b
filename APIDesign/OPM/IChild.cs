/*
 * Child model contract: a parent reference plus integer parent and own keys.
 */
namespace APIDesign.OPM
{
    public interface IChild : IModel
    {
        IParent Parent { get; set; }


        int ParentKey { get; set; }


        int Key { get; set; }
    }
}
