/*
 * Lists kinds of appearance change, and the callback that reports a template together with which
 * kind changed.
 */
namespace IxvaBex.NWN2.Data.Templates
{
    public enum AppearanceChangeType
    {
        Appearance,
        ChunkMask,
        Items,
        Tint,
        AffectsWalkmesh,
        UVScroll,
        All
    }

    public delegate void AppearanceChangedHandler(INWN2Template cTemplate, AppearanceChangeType eType);
}
