
/*
 * Renderer build choices, Final = 0 through Debug = 3.
 */
namespace IxvaBex
{
    public enum RendererPreference
    {
        Final,
        Release,
        ReleaseSymbols,
        Debug
    }
}
