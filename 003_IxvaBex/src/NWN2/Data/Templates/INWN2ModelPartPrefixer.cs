/*
 * Maps a user-supplied string to a model part prefix string.
 */
#region Using Directives
#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
    public interface INWN2ModelPartPrefixer
    {
        string GetModelPartPrefix(string sUserString);
    }
}
