/*
 * Edits a script functor: the user picks an NSS script resource, edits its parameter values, and
 * sees parameter names read from the script's main and StartingConditional methods. The Functor
 * setter and the Load handler both lead to UpdateFunctor, which copies the functor's script and
 * parameters into the child controls, but only after Load has run and never in design mode. While
 * UpdateFunctor runs, m_bInsideUpdateFunctor makes the ResourceChanged handler do nothing, so only
 * the user's own picks are written back to the functor. The Refresh button asks the compiler which
 * parameters the script needs, makes the functor's count and types match, and then reloads. Every
 * change is reported through FunctorChanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.IO;
using OEILocalization;
using IxvaBex.NWN2.Data;
using QWhale.Syntax;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ScriptFunctorControl : System.Windows.Forms.UserControl
	{
		private DaltaVex.UI.ResourceEntryUIControl resourceEntryUIControl1;
		private ScriptParameterControl scriptParameterControl1;
		private System.Windows.Forms.Button buttonRefresh;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The functor being edited; picks and refreshes change its Script and Parameters on this
		/// object directly.
		/// </summary>
		private NWN2ScriptFunctor m_cFunctor = null;

		/// <summary>
		/// Set by the Load handler; until then the Functor setter only stores the value, and Load
		/// calls UpdateFunctor itself once the picker has been given the NSS resource type.
		/// </summary>
		private bool m_bLoaded = false;

		/// <summary>
		/// True while UpdateFunctor pushes values into the child controls, so
		/// resourceEntryUIControl1_ResourceChanged neither writes back to the functor nor calls
		/// UpdateFunctor again.
		/// </summary>
		private bool m_bInsideUpdateFunctor = false;


		/// <summary>
		/// Raised when the user picks another script or edits a parameter, and when a refresh
		/// changes the parameter list.
		/// </summary>
		public event EventHandler FunctorChanged;

		public NWN2ScriptFunctorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NWN2ScriptFunctor Functor
		{
			get
			{
				return m_cFunctor;
			}
			set
			{
				m_cFunctor = value;

				if( !DesignMode )
				{
					if( m_bLoaded )
						UpdateFunctor();
				}
			}
		}

		public string FilterString
		{
			get{ return resourceEntryUIControl1.FilterString; }
			set{ resourceEntryUIControl1.FilterString = value; }
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ScriptFunctorControl));
			this.resourceEntryUIControl1 = new DaltaVex.UI.ResourceEntryUIControl();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.scriptParameterControl1 = new ScriptParameterControl();
			this.SuspendLayout();
			// 
			// resourceEntryUIControl1
			// 
			resources.ApplyResources(this.resourceEntryUIControl1, "resourceEntryUIControl1");
			this.resourceEntryUIControl1.Name = "resourceEntryUIControl1";
			this.resourceEntryUIControl1.Resource = null;
			this.resourceEntryUIControl1.ResourceRestriction = DaltaVex.IO.ResourceSearchRestriction.All;
			this.resourceEntryUIControl1.ResourceType = 0;
			this.resourceEntryUIControl1.ResourceChanged += new System.EventHandler(this.resourceEntryUIControl1_ResourceChanged);
			// 
			// buttonRefresh
			// 
			resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// scriptParameterControl1
			// 
			resources.ApplyResources(this.scriptParameterControl1, "scriptParameterControl1");
			this.scriptParameterControl1.Name = "scriptParameterControl1";
			this.scriptParameterControl1.ParameterNames = ((System.Collections.Specialized.StringCollection)(resources.GetObject("scriptParameterControl1.ParameterNames")));
			this.scriptParameterControl1.Parameters = null;
			this.scriptParameterControl1.ParameterChanged += new System.EventHandler(this.scriptParameterControl1_ParameterChanged);
			// 
			// NWN2ScriptFunctorControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.scriptParameterControl1);
			this.Controls.Add(this.resourceEntryUIControl1);
			this.MinimumSize = new System.Drawing.Size(200, 23);
			this.Name = "NWN2ScriptFunctorControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2ScriptFunctorControl_Load);
			this.SizeChanged += new System.EventHandler(this.NWN2ScriptFunctorControl_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void NWN2ScriptFunctorControl_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			if( !DesignMode )
			{
				// Set here rather than in InitializeComponent because this lookup is skipped in
				// design mode, and it must happen before the first UpdateFunctor.
				resourceEntryUIControl1.ResourceType = ObleLorTypes.GetResourceType("NSS");
				resourceEntryUIControl1.MakeGrouping = new Func<ResourcePickGrouping>(ScriptPickGroups.Make);
				UpdateFunctor();
			}
		}

		/// <summary>
		/// A null functor clears all three child values. A null or missing script keeps the
		/// parameters but clears the names. Otherwise the script text is parsed and the names are
		/// shown. The finally block resets the guard flag on every path, including the early
		/// returns and any exception.
		/// </summary>
		private void UpdateFunctor()
		{
			try
			{
				m_bInsideUpdateFunctor = true;
				if( m_cFunctor == null )
				{
					resourceEntryUIControl1.Resource = null;
					scriptParameterControl1.Parameters = null;
					scriptParameterControl1.ParameterNames = null;
					return;
				}

				// Any ResourceChanged raised by this assignment is ignored, because the guard flag
				// is already set.
				resourceEntryUIControl1.Resource = m_cFunctor.Script;
				scriptParameterControl1.Parameters = m_cFunctor.Parameters;

				if( m_cFunctor.Script is MissingResourceEntry || m_cFunctor.Script == null )
				{
					scriptParameterControl1.ParameterNames = null;
					return;
				}

				CsParser script = new CsParser();
				StreamReader stream = new StreamReader( m_cFunctor.Script.GetStream( false ) );

				// Splitting on '\n' alone leaves a trailing '\r' on each line of a file that uses
				// "\r\n" line endings.
				script.Lines = stream.ReadToEnd().Split( '\n' );
				stream.Close();
				// The resource is released as soon as its text has been read, before the parse
				// runs.
				m_cFunctor.Script.Release();
				script.ReparseText();

				StringCollection names = new StringCollection();

				// Get the parameters from main and StartingConditional and union the sets.
				ArrayList mainChildren = new ArrayList();
				// Both searches append to one list, so a script with both methods contributes the
				// parameters of each; names are added in traversal order and repeats are kept.
				GetNodesByMethodName(script.SyntaxTree.Root, "main", mainChildren);
				GetNodesByMethodName(script.SyntaxTree.Root, "StartingConditional", mainChildren);

				ArrayList mainParams = new ArrayList();
				foreach(SyntaxNode node in mainChildren)
				{
					GetNodesByType(node, (int)SyntaxNodeType.Parameter, mainParams);
				}

				foreach(SyntaxNode node in mainParams)
				{
					names.Add(node.Name);
				}

				scriptParameterControl1.ParameterNames = names;

			}
			catch {}
			finally
			{
				m_bInsideUpdateFunctor = false;
			}
		}

		/// <summary>
		/// Depth-first walk that appends, in preorder, every Method node whose Name equals
		/// methodName exactly (case-sensitive). It also descends into matching nodes, and it never
		/// clears the caller's list.
		/// </summary>
		public void GetNodesByMethodName( ISyntaxNode parent, string methodName, ArrayList nodeCollection)
		{
			if( parent.NodeType == (int)SyntaxNodeType.Method )
			{
				if( parent.Name == methodName )
				{
					nodeCollection.Add(parent);
				}
			}

			if (parent.ChildCount > 0)
			{
				foreach (ISyntaxNode node in parent.ChildList) 
				{
					GetNodesByMethodName(node, methodName, nodeCollection);
				}
			}
		}

		/// <summary>
		/// Depth-first walk that appends every node whose NodeType equals nodeType. For example, a
		/// method with a ParamList holding two Parameter nodes adds both, in child-list order.
		/// </summary>
		public void GetNodesByType( ISyntaxNode parent, int nodeType, ArrayList nodeCollection)
		{
			if( parent.NodeType == nodeType )
			{
				nodeCollection.Add(parent);
			}

			if (parent.ChildCount > 0)
			{
				foreach (ISyntaxNode node in parent.ChildList) 
				{
					GetNodesByType(node, nodeType, nodeCollection);
				}
			}
		}

		/// <summary>
		/// Writes one line per node, with one '-' for each level of depth. A node named x at depth
		/// 2 gives "--Node Name: x :: Type= Method" followed by its attributes. Its children
		/// follow, and two blank lines are written after each node's subtree.
		/// </summary>
		private void printTheTree(ISyntaxNode root, StreamWriter sw, int indent)
		{
			string sNode = "Node Name: " + root.Name;

			for( int i=0; i<indent; ++i)
			{
				sNode = sNode.Insert(0, "-");
			}

			switch(root.NodeType)
			{
			case (int)SyntaxNodeType.Method:
				sNode += " :: Type= Method";
				break;
			case (int)SyntaxNodeType.Parameter:
				sNode += " :: Type= Parameter";
				break;
			case (int)SyntaxNodeType.ParamList:
				sNode += " :: Type= Parameter List";
				break;
			case (int)SyntaxNodeType.Property:
				sNode += " :: Type= Property";
				break;
			case (int)SyntaxNodeType.Variable:
				sNode += " :: Type= Local Variable";
				break;
			case (int)SyntaxNodeType.Constant:
				sNode += " :: Type= Fixed Variable";
				break;
			case (int)SyntaxNodeType.Comment:
				sNode += " :: Type= Comment";
				break;
			default:
				sNode += " :: Type= Other";
				break;
			}

			if(root.AttributeList != null)
			{
				for( int i=0; i<root.AttributeList.Count; ++i)
				{
					sNode += " :: Attrib=" + root.AttributeList[i].Name;
				}
			}

			sw.Write(sNode + "\n");
							
			foreach (ISyntaxNode node in root.ChildList) 
			{
				printTheTree(node, sw, indent+1);
			}

			sw.Write("\n\n");
		}

		/// <summary>
		/// Acts only on the user's picks: it stores the new resource in the functor, reloads the
		/// parameter names, and then notifies listeners.
		/// </summary>
		private void resourceEntryUIControl1_ResourceChanged(object sender, System.EventArgs e)
		{
			if( !m_bInsideUpdateFunctor )
			{
				m_cFunctor.Script = resourceEntryUIControl1.Resource;

				UpdateFunctor();

				if( this.FunctorChanged != null )
					this.FunctorChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Forwards the child's change as FunctorChanged without reparsing the script.
		/// </summary>
		private void scriptParameterControl1_ParameterChanged(object sender, System.EventArgs e)
		{
			if( this.FunctorChanged != null )
				this.FunctorChanged( this, EventArgs.Empty );
		}

		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			if( !DesignMode )
			{
				// The parameters are reconciled first, so the UpdateFunctor that follows shows the
				// adjusted list.
				UpdateNumberAndTypeOfParams();
				UpdateFunctor();
			}
		}

		private void NWN2ScriptFunctorControl_SizeChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Asks the compiler, using the temp directory, for the script's required parameters, then
		/// pads, trims and retypes the functor's list to match. A null script clears the
		/// parameters; a missing entry leaves them untouched.
		/// </summary>
		private void UpdateNumberAndTypeOfParams()
		{
			if( m_cFunctor == null )
				return;

			if( m_cFunctor.Script == null )
			{
				m_cFunctor.Parameters.Clear();
				return;
			}

			if( m_cFunctor.Script is MissingResourceEntry )
				return;

			bool bFunctorChanged = false;
			bool bValidParameters = true;

			NWN2ScriptParameterCollection requiredParams = IxvaBexMainForm.Compiler.GetParametersForScript( m_cFunctor.Script.ResRef.Value, Path.GetTempPath() );

			// No aborts the refresh. Yes goes on with an empty required list marked invalid, which
			// later removes every parameter whatever the answer to the trimming prompt.
			if( requiredParams == null )
			{
				if( MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message1" ),
					RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ),
					MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2 ) == DialogResult.No )
				{
					return;
				}

				requiredParams = new NWN2ScriptParameterCollection();
				bValidParameters = false;
			}

			// Appends clones of the required entries past the current count and keeps existing
			// entries as they are. For example, with 1 existing and 3 required, clones of
			// requiredParams[1] and [2] are added.
			for( int i=m_cFunctor.Parameters.Count; i<requiredParams.Count; ++i )
			{
				m_cFunctor.Parameters.Add( CommonUtils.SerializationClone( requiredParams[i] ) as NWN2ScriptParameter );
				bFunctorChanged = true;
			}

			if( m_cFunctor.Parameters.Count > requiredParams.Count )
			{
				DialogResult result = MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message2" ),
						RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ),
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );

				if( !bValidParameters || result == DialogResult.Yes )
				{
					bFunctorChanged = true;

					// With 5 parameters and 3 required, the loop runs for i=5 and i=4, and each
					// pass calls Remove with the last index.
					for( int i=m_cFunctor.Parameters.Count; i>requiredParams.Count; --i )
					{
						m_cFunctor.Parameters.Remove( m_cFunctor.Parameters.Count-1 );
					}
				}
			}

			bool bValidParameterTypes = false;

			// The user is asked once for each position whose type differs. A single Yes sets the
			// flag, and the loop below then overwrites the type at every position.
			for( int i=0; i<requiredParams.Count; ++i )
			{
				if( m_cFunctor.Parameters[i].ParameterType != requiredParams[i].ParameterType )
				{
					if( MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message3" ),
						RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ),
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
					{
						bValidParameterTypes = true;
					}
				}
			}

			if( bValidParameterTypes )
			{
				bFunctorChanged = true;

				for( int i=0; i<requiredParams.Count; ++i )
				{
					m_cFunctor.Parameters[i].ParameterType = requiredParams[i].ParameterType;
				}
			}

			// Listeners are notified only when the list was padded, trimmed or retyped.
			if( bFunctorChanged && this.FunctorChanged != null )
				this.FunctorChanged( this, EventArgs.Empty );
		}
	}
}
