using System;
using System.IO;
using System.Threading;
using IxvaBex.NWN2.IO;

namespace IxvaBex.EditableArea.Terrain
{
	// Fixes the terrain files of an area on disk after a save or a bake and
	// before a load: standard headers for the trn and trx, and the red-blue
	// order of a trx that is swapped against its trn. Another program may hold
	// a file for a moment, so each step is retried a few times.
	internal static class TerrainFiles
	{
		// 20 x 50 ms, about 1 s
		private const int Tries = 20;
		private const int WaitMs = 50;

		public static void AfterSave(string sTrn)
		{
			Quietly(() => FixHeaders(sTrn));
		}

		public static void AfterBake(string sTrx)
		{
			// trx beside its trn
			Quietly(() => FixBake(sTrx, Path.ChangeExtension(sTrx, ".trn")));
		}

		public static void BeforeLoad(string sTrn)
		{
			Quietly(() => FixHeaders(sTrn));
			// The trn headers are fixed first, so the trx is compared against the fixed trn.
			Quietly(() => FixBake(Path.ChangeExtension(sTrn, ".trx"), sTrn));
		}

		// the file as it stands before the bake, to put back later
		public static byte[] Before(string sTrx)
		{
			byte[] cBacking = null;
			// Null when no trx exists yet, and PutBack then leaves the file alone.
			Retry(() => cBacking = File.Exists(sTrx) ? File.ReadAllBytes(sTrx) : null);
			return cBacking;
		}

		// the problem with the baked trx, checked on disk against its trn
		public static string BakeProblem(string sTrx, bool bHasTerrain)
		{
			string sTrn = Path.ChangeExtension(sTrx, ".trn");
			// Stays the answer when the trx never appears within the retries.
			string sProblem = "it was not written";
			Retry(() =>
			{
				if (File.Exists(sTrx))
				{
					sProblem = BakedTerrain.Problem(
						File.ReadAllBytes(sTrx),
						File.Exists(sTrn) ? File.ReadAllBytes(sTrn) : null,
						bHasTerrain);
				}
			});
			return sProblem;
		}

		// writes the saved content back over the file; nothing to put back does nothing
		public static void PutBack(string sTrx, byte[] cBefore)
		{
			if (cBefore != null)
			{
				// Unlike Quietly, an error on the last try reaches the caller.
				Retry(() => Replace(sTrx, cBefore));
			}
		}

		private static void FixHeaders(string sTrn)
		{
			if (!File.Exists(sTrn))
			{
				return;
			}

			byte[] cBytes = File.ReadAllBytes(sTrn);
			// Written back only when StandardHeaders reports a change, so an unchanged file is not
			// touched.
			if (TerrainPaint.StandardHeaders(cBytes) > 0)
			{
				Replace(sTrn, cBytes);
			}
		}

		private static void FixBake(string sTrx, string sTrn)
		{
			if (!File.Exists(sTrx) || !File.Exists(sTrn))
			{
				return;
			}

			byte[] cBytes = File.ReadAllBytes(sTrx);
			// A swapped pair gets the swap. Headers are rewritten only when the pair is not
			// swapped.
			if (TerrainPaint.SwappedAgainst(cBytes, File.ReadAllBytes(sTrn)))
			{
				TerrainPaint.SwapRedBlue(cBytes);
				Replace(sTrx, cBytes);
			}
			else if (TerrainPaint.StandardHeaders(cBytes) > 0)
			{
				Replace(sTrx, cBytes);
			}
		}

		private static void Quietly(Action cFix)
		{
			try
			{
				Retry(cFix);
			}
			catch (IOException)
			{
				// the trx or trn is open in another program
			}
			catch (UnauthorizedAccessException)
			{
				// read-only, or a folder locked against this user
			}
		}

		/// <summary>
		/// Only IOException and UnauthorizedAccessException are retried, and on the last of the 20
		/// tries they reach the caller. Other exceptions end it at once. The sleeps fall only
		/// between tries: 19 x 50 ms = 950 ms.
		/// </summary>
		private static void Retry(Action cAction)
		{
			for (int i = 1; i <= Tries; i++)
			{
				try
				{
					cAction();
					return;
				}
				catch (FormatException)
				{
					// a later pass gets no different answer
					return;
				}
				catch (Exception cError) when ((cError is IOException || cError is UnauthorizedAccessException) && i < Tries)
				{
					Thread.Sleep(WaitMs);
				}
			}
		}

		// Open, write, SetLength - the file keeps its own name, folder and age.
		private static void Replace(string sPath, byte[] cBytes)
		{
			// FileMode.Open needs the file to exist. With FileShare.None, a reader elsewhere
			// causes an IOException, which Retry waits out.
			using (FileStream cStream = new FileStream(sPath, FileMode.Open, FileAccess.Write, FileShare.None))
			{
				cStream.Write(cBytes, 0, cBytes.Length);
				// Cuts off what longer old content left: 1000 bytes overwritten with 900 end at
				// 900.
				cStream.SetLength(cBytes.Length);
			}
		}
	}
}
