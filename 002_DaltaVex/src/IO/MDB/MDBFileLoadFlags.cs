/*
 * Bit flags for MDB loading, each a distinct power of two, so they combine: HookPoints | Meshes =
 * 16 + 128 = 144.
 */
using System;

namespace DaltaVex.IO.MDB
{
    [Flags]
    public enum MDBFileLoadFlags
    {
        None = 0,
        NeedToBeAbleToResave = 1,
        Minimal = 2,
        BoundsOnly = 4,
        ExternalReference = 8,
        HookPoints = 16,
        HookPointsOnly = 32,
        LoadModelNodes = 64,
        Meshes = 128
    }
}
