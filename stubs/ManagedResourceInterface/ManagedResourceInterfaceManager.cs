// Stand-in for the game's ManagedResourceInterface assembly: keeps the allocator settings the toolset gives the engine's resource system.
namespace ManagedResourceInterface
{
	/// <summary>
	/// The engine's resource memory settings. The stand-in allocates nothing; it only keeps what
	/// it is told.
	/// </summary>
	public static class ManagedResourceInterfaceManager
	{
		private static bool ms_bUseMegaBlockAllocator;
		private static long ms_lMegaBlockAllocatorSize;

		public static void SetUseMegaBlockAllocator()
		{
			ms_bUseMegaBlockAllocator = true;
		}

		public static void SetMegaBlockAllocatorSize(long lSize)
		{
			ms_lMegaBlockAllocatorSize = lSize;
		}
	}
}
