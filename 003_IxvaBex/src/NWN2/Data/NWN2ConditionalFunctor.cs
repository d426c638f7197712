using System.Text;
using DaltaVex.IO.GFF;
using OEILocalization;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Functor class that has a condition and calls a script and has a return value (Conditional script)
	/// </summary>
	[ System.Serializable ]
	public class NWN2ConditionalFunctor : NWN2ScriptFunctor
	{
		/// <summary>
		/// Conditional functor condition
		/// </summary>
		public NWN2ConditionalType	Condition
		{
			get { return m_eCondition; }
			set { m_eCondition = value; }
		}

		/// <summary>
		/// Conditional functor NOT flag
		/// </summary>
		public bool		Not
		{
			get { return m_bNot; }
			set { m_bNot = value; }
		}

		// internal
		private NWN2ConditionalType m_eCondition = NWN2ConditionalType.And;
		private bool				m_bNot			= false;
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public NWN2ConditionalFunctor()
		{
		}

		/// <summary>
		/// String representation of functor includes the condition, NOT flag if set
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.ToString( true );
		}
		
		/// <summary>
		/// String representation of functor includes the NOT flag if set, and optionally the condition
		/// </summary>
		/// <param name="bShowConnector">Should show the condition (and / or)</param>
		/// <returns></returns>
		public string ToString( bool bShowConnector )
		{
			// Each prefix is inserted at index 0, so the connector added last ends up first:
			// connector, then NOT text, then the script text.
			StringBuilder cBuilder	= new StringBuilder( base.ToString() );
				
			if ( m_bNot )
			{
				cBuilder.Insert( 0, RMManager.GetString( GetType(), "ES_NWN2ConditionalFunctor_ToString_NOT" ) );
			}

			if ( bShowConnector )
			{
				cBuilder.Insert( 0, m_eCondition.ToString() + " " );
			}
			return cBuilder.ToString();
		}

        /// <summary>
        /// Create From GFF Struct
		/// </summary>
		/// <param name="cStruct">GFF struct containing information</param>
		/// <returns>NWN2ConditionalFunctor</returns>
		public static NWN2ConditionalFunctor CreateFromStruct( GFFStruct cStruct )
		{
			NWN2ConditionalFunctor cFunctor	= new NWN2ConditionalFunctor();
			
			cFunctor.LoadFromStruct( cStruct );
			// The "And" field holds the whole condition enum as an int. The cast keeps undefined
			// values as they are.
			cFunctor.m_eCondition	= (NWN2ConditionalType)cStruct.GetIntSafe( "And" );
			// Any nonzero value counts as NOT.
			cFunctor.m_bNot			= ( cStruct.GetIntSafe( "Not" ) != 0 );
			
			return cFunctor;
		}

		/// <summary>
		/// Save functor to GFF struct
		/// </summary>
		/// <returns>GFFStruct</returns>
		public override GFFStruct SaveToStruct()
		{
			GFFStruct cStruct		= base.SaveToStruct();

			// These field names must match those read in CreateFromStruct, so a saved functor
			// loads back unchanged.
			cStruct.Fields.Add( GFFField.CreateGFFField( "And",	(int)m_eCondition  ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Not",	m_bNot ? (int)1 : (int)0 ) );

			return cStruct;
		}
	}
}
