/*
 * Base model contract: an untyped settable key, comparable with other models.
 */
using System;

namespace APIDesign.OPM
{
    public interface IModel : IComparable<IModel>
    {
        object Key { get; set; }
    }
}
