/*
 * Numbers four helm hiding levels, from 0 none hidden to 3 head hidden.
 */
namespace DaltaVex.IO.MDB
{
    public enum MDBHelmHairHidingBehavior
    {
        HHHB_NONE_HIDDEN = 0,
        HHHB_HAIR_HIDDEN = 1,
        HHHB_PARTIAL_HAIR = 2,
        HHHB_HEAD_HIDDEN = 3
    }
}
