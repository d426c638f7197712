using System;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
	/// <summary>
	/// Summary description for DirectInput.
	/// </summary>
	public class DirectInputWrapper : IDisposable
	{
		#region Singleton Pattern

		/// <summary>
		/// Constructor
		/// </summary>
		public DirectInputWrapper()
		{}

		/// <summary>
		/// Instance property.
		/// </summary>
		public static DirectInputWrapper Instance
		{
			// This returns the one static instance created with the type. The public constructor
			// still allows other instances.
			get
			{
				return ms_cInstance;
			}
		}
		#endregion

		#region Init/Terminate
		/// <summary>
		/// Initialize 
		/// </summary>
		public void Initialize(Control cParent)
		{
		}		
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up
		/// </summary>
		public void Dispose()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// These modifier properties always return false, whatever keys are held.
		/// </summary>
		public bool ShiftKey
		{
			get
			{
				return false;
			}
		}
		public bool ControlKey
		{
			get
			{
				return false;
			}
		}
		public bool AltKey
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Plumbing
		/// <summary>
		/// Update from DirectInput
		/// </summary>
		public void Update()
		{
		}
		#endregion

		#region Member Variables
		/// <summary>
		/// This is created when the type is first used, not by Initialize.
		/// </summary>
		private static DirectInputWrapper ms_cInstance = new DirectInputWrapper();
		#endregion
	}
}
