using System;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.IO;
using Sano.PersonalProjects.ColorPicker.Controls;

namespace DaltaVex.UI
{
	/// <summary>
	/// Summary description for Direct3DWrapper.
	/// </summary>
	public class Direct3DWrapper : IDisposable
	{
		#region Singleton Pattern

		/// <summary>
		/// Constructor
		/// </summary>
		public Direct3DWrapper()
		{}

		/// <summary>
		/// Instance property.
		/// </summary>
		public static Direct3DWrapper Instance
		{
			// This returns the one static instance created with the type. The public constructor
			// still allows other instances.
			get
			{
				return ms_cInstance;
			}
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Initialize the instance with the specified parent.
		/// </summary>
		/// <param name="cParent">The parent form that we'll be stuck in</param>
		public void Initialize(Control cParent)
		{
			// Only the handle is kept. Reading Handle creates the parent's native window if it
			// does not exist yet.
			m_cWindowHandle = cParent.Handle;
		}
		#endregion

		#region Member Variables
		/// <summary>
		/// Singleton pattern instance.
		/// </summary>
		private static Direct3DWrapper ms_cInstance = new Direct3DWrapper();

		private IntPtr m_cWindowHandle;
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		
		}

		#endregion
	}
}
