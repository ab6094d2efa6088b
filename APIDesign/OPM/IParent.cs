/*
 * Parent model contract: exposes a children collection and an integer key.
 */
namespace APIDesign.OPM
{
    public interface IParent : IModel
    {
        IChildren Children { get; }


        int Key { get; set; }
    }
}
