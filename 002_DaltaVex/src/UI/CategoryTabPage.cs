using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using OEILocalization;

namespace DaltaVex.UI
{
	/// <summary>
	/// A property grid tab that shows only the properties of one category, named by its
	/// resource key (as in [OEICategory(typeof(X), "Appearance")]) so it is the same in every
	/// language.
	/// </summary>
	public abstract class CategoryTabPage : PropertyTab
	{
		private Bitmap m_cBitmap;

		public abstract string CategoryName { get; }

		/// <summary>
		/// A blank image: the grid asks every tab for one.
		/// </summary>
		public override Bitmap Bitmap
		{
			get { return m_cBitmap ?? ( m_cBitmap = new Bitmap( 16, 16 ) ); }
		}

		public override PropertyDescriptorCollection GetProperties( object component, Attribute[] attributes )
		{
			return GetProperties( null, component, attributes );
		}

		public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object component, Attribute[] attributes )
		{
			List<PropertyDescriptor> cShown = new List<PropertyDescriptor>();
			foreach( PropertyDescriptor cProperty in TypeDescriptor.GetProperties( component, attributes ) )
			{
				OEICategoryAttribute cCategory = cProperty.Attributes[typeof(OEICategoryAttribute)] as OEICategoryAttribute;
				if( ( cCategory != null && cCategory.Key == CategoryName ) || cProperty.Category == CategoryName )
					cShown.Add( cProperty );
			}
			return new PropertyDescriptorCollection( cShown.ToArray() );
		}
	}
}
