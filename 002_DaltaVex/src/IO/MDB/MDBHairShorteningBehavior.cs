/*
 * Numbers three hair shortening choices, low, short and ponytail, as 0 to 2.
 */
namespace DaltaVex.IO.MDB
{
    public enum MDBHairShorteningBehavior
    {
        HSB_LOW = 0,
        HSB_SHORT = 1,
        HSB_PONYTAIL = 2
    }
}
