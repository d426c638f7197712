/*
 * Search flags; All = 15 covers Key, Erf, Directory and Zip, but neither RejectFilter nor
 * NoDuplicates.
 */
using System;

namespace DaltaVex.IO
{
    [Flags]
    public enum ResourceSearchRestriction
    {
        None = 0,

        Key = 1,
        Erf = 2,
        Directory = 4,
        Zip = 8,
        RejectFilter = 536870912,
        NoDuplicates = 1073741824,

        All = 15,
    }
}
