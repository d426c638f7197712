using System;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Names the type of the items a collection holds and the arguments a new item is built
	/// with, for the collection editor.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true )]
	public class OEICollectionTypeAttribute : Attribute
	{
		private readonly Type m_cCollectionType;
		private readonly object[] m_oConstructorParams;

		public OEICollectionTypeAttribute( Type cCollectionType ) : this( cCollectionType, null )
		{
		}

		public OEICollectionTypeAttribute( Type cCollectionType, object[] oConstructorParams )
		{
			m_cCollectionType = cCollectionType;
			m_oConstructorParams = oConstructorParams;
		}

		public Type CollectionType
		{
			get { return m_cCollectionType; }
		}

		public object[] ConstructorParams
		{
			get { return m_oConstructorParams; }
		}

		/// <summary>
		/// The types of the constructor arguments, or null when none are given.
		/// </summary>
		public Type[] ConstructorParamTypes
		{
			get
			{
				if( m_oConstructorParams == null )
					return null;
				return Array.ConvertAll( m_oConstructorParams, o => o.GetType() );
			}
		}
	}
}
