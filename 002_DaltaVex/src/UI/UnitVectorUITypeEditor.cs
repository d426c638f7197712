using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Numerics;
using System.Windows.Forms.Design;
using DaltaVex.NetDisplay;
using DaltaVex.UI.Input;
using OEILocalization;

namespace DaltaVex.UI
{
	/// <summary>
	/// Edits a direction (a unit Vector3) in a drop-down 3D view: a small sphere stands at the
	/// direction's tip and is turned around the origin by dragging (UnitVectorControlMovementReceiver).
	/// The value is the sphere's position, made unit length, when the drop-down closes.
	/// </summary>
	public class UnitVectorUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			IWindowsFormsEditorService cService = provider == null ? null : provider.GetService( typeof(IWindowsFormsEditorService) ) as IWindowsFormsEditorService;
			if( cService == null || !( value is Vector3 ) )
				return value;

			Vector3 cStart = (Vector3)value;
			NetDisplaySphere cSphere = new NetDisplaySphere();
			cSphere.Position = cStart == Vector3.Zero ? Vector3.UnitZ : Vector3.Normalize( cStart );
			cSphere.Radius = 0.1f;
			Vector3 cInitial = cSphere.Position;

			UnitVectorControlMovementReceiver cReceiver = new UnitVectorControlMovementReceiver();
			cReceiver.UnitObject = cSphere;

			ElectronPanel cPanel = new ElectronPanel();
			cPanel.Name = "cPanel";
			cPanel.Text = RMManager.GetString( GetType(), "ES_UnitVectorUITypeEditor_EditValue_cPanel" );
			cPanel.Size = new Size( 200, 200 );
			cPanel.HandleCreated += delegate
			{
				cPanel.OpenWindow();
				if( cPanel.Scene == null )
					return;
				cPanel.Scene.Objects.Add( cSphere );
				cPanel.AddInputReceiver( cReceiver );
				cPanel.FocusOn( Vector3.Zero );
			};

			try
			{
				cService.DropDownControl( cPanel );
			}
			finally
			{
				cPanel.RemoveInputReceiver( cReceiver );
				if( cPanel.Scene != null )
					cPanel.Scene.Objects.Remove( cSphere );
				cPanel.CloseWindow();
				cPanel.Dispose();
			}

			// Left alone, the value comes back exactly as it was given.
			if( cSphere.Position == cInitial || cSphere.Position == Vector3.Zero )
				return value;
			return Vector3.Normalize( cSphere.Position );
		}
	}
}
