/*
 * Reads localized text through RMManager and through the descriptors and converters that the
 * toolset's types expose, checking the English strings they give.
 */
using System.ComponentModel;
using DaltaVex.UI;
using DaltaVex.Utils;
using OEILocalization;
using Xunit;

namespace DaltaVex.Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void StringsAreReadByTypeFromTheAssemblysResources()
		{
			Assert.Equal( "Yes to All", RMManager.GetString( typeof(TORMERENMessageBox), "ES_Generic_YesToAll" ) );
			// A key with no string comes back as the key itself.
			Assert.Equal( "ES_No_Such_Key", RMManager.GetString( typeof(TORMERENMessageBox), "ES_No_Such_Key" ) );

			PropertyDescriptor cColor = TypeDescriptor.GetProperties( typeof(FogPair) )["FogColor"];
			Assert.Equal( "Fog", cColor.Category );
			Assert.Equal( "The fog color.", cColor.Description );
			Assert.Equal( "Color 1", RMManager.GetLocalizedPropertyName( typeof(OEITintSet), "Color1" ) );

			TypeConverter cConverter = TypeDescriptor.GetConverter( typeof(BWLanguages.BWLanguage) );
			// The enum's converter maps a value to its display name and back.
			Assert.Equal( "Chinese (Simplified)", cConverter.ConvertToString( BWLanguages.BWLanguage.ChineseSimplified ) );
			Assert.Equal( BWLanguages.BWLanguage.ChineseSimplified, cConverter.ConvertFromString( "Chinese (Simplified)" ) );
		}
	}
}
