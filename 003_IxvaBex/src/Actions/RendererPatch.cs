
namespace IxvaBex.Actions
{
    /// <summary>
    /// What the toolset asks of the renderer it runs with: how many terrain states the renderer
    /// keeps for undo. Terrain actions beyond that many send it no undo.
    /// </summary>
    internal static class RendererPatch
    {
        public const int TerrainUndoStates = 16;
    }
}
