/*
 * Empty static class in the one-to-many relation namespace; declares no members.
 */
namespace APIDesign.Relation.OneMany
{
    public static class Extensions
    {
    }
}
