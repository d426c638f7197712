/*
 * Saves SEFGroup effects as XML with XmlSerialize and reads them back into a fresh group with
 * XmlUnserialize. It checks the group's name and duration, each event's type and order, and an
 * event's delay, position and definition file. The definition file is found through the toolset's
 * resource manager over a temporary folder, which is registered only for that test and removed
 * before it is disposed.
 */
using System.IO;
using System.Numerics;
using DaltaVex.IO;
using DaltaVex.Utils;
using DaltaVex.Effects;
using Xunit;

namespace DaltaVex.Tests
{
	public class EffectTests
	{
		[Fact]
		public void VisualEffectSavedAndLoaded()
		{
			// Only the call matters here; the manager it returns is not kept.
			ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				SEFGroup cGroup = new SEFGroup();
				cGroup.Name = "fx_test";
				cGroup.MaximumDuration = 4.0f;
				cGroup.Events.Add( new SEFParticleSystem() );
				cGroup.Events.Add( new SEFParticleMesh() );
				cGroup.Events.Add( new SEFModel() );
				cGroup.Events.Add( new SEFLight() );
				cGroup.Events[0].Name = "sparks";
				cGroup.XmlSerialize( cFolder.File( "fx_test.sef" ) );

				SEFGroup cRead = new SEFGroup();
				cRead.XmlUnserialize( cFolder.File( "fx_test.sef" ) );
				Assert.Equal( "fx_test", cRead.Name );
				Assert.Equal( 4.0f, cRead.MaximumDuration );
				Assert.Equal( 4, cRead.Events.Count );
				Assert.IsType<SEFParticleSystem>( cRead.Events[0] );
				Assert.IsType<SEFParticleMesh>( cRead.Events[1] );
				Assert.IsType<SEFModel>( cRead.Events[2] );
				Assert.IsType<SEFLight>( cRead.Events[3] );
				Assert.Equal( "sparks", cRead.Events[0].Name );
			}
		}

		[Fact]
		public void EventKeepsItsDefinitionFileAndPlacement()
		{
			ResourceManager cManager = ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				// One byte is enough, since only the file's name and extension are looked up.
				File.WriteAllBytes( cFolder.File( "sparks.pfx" ), new byte[] { 1 } );
				DirectoryResourceRepository cRepository = new DirectoryResourceRepository( cFolder.Path );
				cManager.AddRepository( cRepository );
				try
				{
					SEFParticleSystem cEvent = new SEFParticleSystem();
					cEvent.DefinitionFile = cManager.GetEntry( new OEIResRef( "sparks" ), ObleLorTypes.GetResourceType( "PFX" ) );
					cEvent.Delay = 1.5f;
					cEvent.Position = new Vector3( 1, 2, 3 );
					SEFGroup cGroup = new SEFGroup();
					cGroup.Events.Add( cEvent );
					cGroup.XmlSerialize( cFolder.File( "fx.sef" ) );

					SEFGroup cRead = new SEFGroup();
					cRead.XmlUnserialize( cFolder.File( "fx.sef" ) );
					// Same, not Equal: reading back resolves the name through the manager to the
					// very entry it gave out, which needs the repository still registered.
					Assert.Same( cEvent.DefinitionFile, cRead.Events[0].DefinitionFile );
					Assert.Equal( 1.5f, cRead.Events[0].Delay );
					Assert.Equal( new Vector3( 1, 2, 3 ), cRead.Events[0].Position );
				}
				finally
				{
					cManager.RemoveRepository( cRepository );
					cRepository.Dispose();
				}
			}
		}
	}
}
