/*
 * Decides whether to copy one new property value onto a target object according to a change type,
 * and copies it by reflection. Overwrite always sets the value, Merge sets it only while the
 * target's property still equals the old value, Pristine only while the whole target equals the
 * template, and None never sets it. ShouldApplyChange gives the same decision without setting
 * anything, except that it reports true for Overwrite even when no property of that name exists.
 */
using System;
using System.Collections;

namespace DaltaVex.Utils
{
	public class ChangeProcessor
	{
		#region Public Static Methods

		/// <summary>
		/// The template is used only by Pristine and the old value only by Merge. None has no case
		/// here, so it falls through and changes nothing.
		/// </summary>
		public static void ApplyChange( object oTarget, object oTemplate, string sPropertyName, ChangeProcessorChangeType eChangeType, Object oOldValue, Object oNewValue )
		{
			switch( eChangeType )
			{
				case ChangeProcessorChangeType.Overwrite:
				{
					ApplyChangeInternal( oTarget, sPropertyName, oNewValue );
					break;
				}

				case ChangeProcessorChangeType.Merge:
				{
					if( TestIfMergeChangeShouldBeMade( oTarget, sPropertyName, oOldValue ) )
					{
						ApplyChangeInternal( oTarget, sPropertyName, oNewValue );
					}

					break;
				}

				case ChangeProcessorChangeType.Pristine:
				{
					if( TestIfPristineChangeShouldBeMade( oTarget, oTemplate ) )
					{
						ApplyChangeInternal( oTarget, sPropertyName, oNewValue );
					}

					break;
				}
			}
		}

		public static bool ShouldApplyChange( object oTarget, object oTemplate, string sPropertyName, ChangeProcessorChangeType eChangeType, Object oOldValue, Object oNewValue )
		{
			switch( eChangeType )
			{
				case ChangeProcessorChangeType.None:
				{
					return false;
				}

				case ChangeProcessorChangeType.Overwrite:
				{
					return true;
				}

				case ChangeProcessorChangeType.Merge:
				{
					return TestIfMergeChangeShouldBeMade( oTarget, sPropertyName, oOldValue );	
				}

				case ChangeProcessorChangeType.Pristine:
				{
					return TestIfPristineChangeShouldBeMade( oTarget, oTemplate );
				}

				default:
				{
					return false;
				}
			}
		}

		#endregion

		#region Private Static Helper Methods

		/// <summary>
		/// The property is found by its own name, the name of the property grid's descriptor that
		/// changed (the grid shows the localized name). The first public property that matches
		/// wins, and null means none matched.
		/// </summary>
		static private System.Reflection.PropertyInfo GetPropertyByLocalizedName( Type cType, string sLocalizedName )
		{
			foreach( System.Reflection.PropertyInfo cPropertyInfo in cType.GetProperties() )
			{
				if( string.Compare( cPropertyInfo.Name, sLocalizedName ) == 0 )
				{
					return cPropertyInfo;
				}
			}

			return null;
		}

		#endregion

		#region Private Static Helper Methods

		static private void ApplyChangeInternal( object oTarget, string sPropertyName, Object oNewValue )
		{
			System.Reflection.PropertyInfo cPropertyInfo = GetPropertyByLocalizedName( oTarget.GetType(), sPropertyName );

			if( cPropertyInfo != null )
			{
				// PropertyInfo.SetValue throws if the property has no setter or the value does not
				// fit its type, while a name with no matching property is silently ignored.
				cPropertyInfo.SetValue( oTarget, oNewValue, null );
			}
		}

		static private bool TestIfMergeChangeShouldBeMade( object oTarget, string sPropertyName, Object oOldValue )
		{
			System.Reflection.PropertyInfo cPropertyInfo = GetPropertyByLocalizedName( oTarget.GetType(), sPropertyName );
			ArrayList cDifferences = null;

			// A missing property makes the test false, so Merge never writes to a property that
			// does not exist.
			if( cPropertyInfo != null && CommonUtils.ReflectionPropertyEquals( cPropertyInfo.GetValue( oTarget, null ), oOldValue, ref cDifferences ) )
			{
				return true;
			}

			return false;
		}

		static private bool TestIfPristineChangeShouldBeMade( object oTarget, object oTemplate )
		{
			ArrayList cDifferences = null;
			return CommonUtils.ReflectionPropertyEquals( oTarget, oTemplate, ref cDifferences );
		}

		#endregion
	}
}
