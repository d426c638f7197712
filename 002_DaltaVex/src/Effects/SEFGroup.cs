/*
 * Holds a named set of special-effect events that share one clock, an optional maximum duration, a
 * fog multiplier and a position, and drives them from a per-frame Update. The event collection's
 * insert and remove notifications set each event's Parent to this group and hook its Triggered and
 * Ended events. A triggered event is then activated in the Manager's scene, with FirstObject or
 * SecondObject as its attachment targets. Update advances the elapsed time and switches each event
 * on or off by its own schedule inside one synchronized display operation, and Reset rewinds the
 * clock. The group round-trips through XML as fixed values plus numbered Event groups, and
 * SEFGroupCollection is a typed list of groups.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using OEILocalization;
using ManagedElectron;

using Vector3 = System.Numerics.Vector3;

namespace DaltaVex.Effects
{
	/// <summary>
	/// Contains all elements of a special effect including a maximum duration and position
	/// </summary>
	[Serializable]
	public class SEFGroup : IOEIXmlSerializable
	{
		public SEFGroup m_cChildGroup;

		#region Constructors
		public SEFGroup()
		{
			// Events already exists here because field initializers run before the constructor
			// body.
			Events.Tag = this;

			// From here on, every event added to or removed from Events gets its Parent and its
			// Triggered/Ended handlers set or cleared, including events added by XmlUnserialize.
			Events.Inserted += new OEICollectionWithEvents.ChangeHandler( this.HandleEventInserted );
			Events.Removed += new OEICollectionWithEvents.ChangeHandler( this.HandleEventRemoved );
		}
		#endregion

		#region Public properties
		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Description_Effects_SEFGroup_MaximumDuration")]
		public float MaximumDuration
		{
			get
			{
				return this.m_fMaximumDuration;
			}
			set
			{
				this.m_fMaximumDuration = value;
			}
		}

		/// <summary>
		/// The setter clamps into 0..1, so 1.4 stores 1.0 and -0.3 stores 0.0; a new group starts
		/// at 1.0.
		/// </summary>
		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Description_Effects_SEFGroup_FogMultiplier")]
		public float FogMultiplier
		{
			get
			{
				return this.m_fFogMultiplier;
			}
			set
			{
				if (value < 0.0f)
				{
					this.m_fFogMultiplier = 0.0f;
				}
				else if (value > 1.0f)
				{
					this.m_fFogMultiplier = 1.0f;
				}
				else
				{
					this.m_fFogMultiplier = value;
				}
			}
		}

		/// <summary>
		/// A MaximumDuration of zero or below means the group never times out in
		/// ShouldBeActiveAtTime.
		/// </summary>
		[Browsable( false )]
		public bool HasMaximumDuration
		{
			get
			{
				return (this.m_fMaximumDuration > 0.0f);
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[Browsable( true )]
		[OEIDescription(typeof(DaltaVexResourceDummy), "SpecialTargetPosition")]
		public NWN2_ProceduralPosition SpecialTargetPosition
		{
			get
			{
				return this.m_eSpecialPosition;
			}
			set
			{
				this.m_eSpecialPosition = value;
			}
		}

		[Browsable( false )]
		public SEFEventCollection Events
		{
			get { return this.m_cEvents; }
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "General")]
		public string Name
		{
			get { return this.m_sName; }
			set { this.m_sName = value; }
		}

		[Browsable( false )]
		public object Tag { get { return this.m_oTag; } set { this.m_oTag = value; } }

		[Browsable( false )]
		public SEFManager Manager
		{
			get { return this.m_cManager; }
			set { this.m_cManager = value; }
		}

		[Browsable( false )]
		public NetDisplayObject FirstObject
		{
			get { return this.m_cFirstObject; }
			set { this.m_cFirstObject = value; }
		}

		[Browsable( false )]
		public NetDisplayObject SecondObject
		{
			get { return this.m_cSecondObject; }
			set { this.m_cSecondObject = value; }
		}

		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3 Position 
		{
			get
			{
				return this.m_cPosition;
			}
			set
			{
				// Keeps the previous value so handlers receive both old and new; the event fires
				// on every assignment, even when the value is unchanged.
				Vector3 cOld = this.m_cPosition;
				this.m_cPosition = value;
				if (this.PositionChanged != null)
					this.PositionChanged( this, new PositionChangedEventArgs(cOld, value, false) );
			}
		}
		#endregion

		#region Private attributes
		/// <summary>
		/// Created once per group and never replaced, so the handlers hooked in the constructor
		/// stay attached for the group's lifetime.
		/// </summary>
		private SEFEventCollection m_cEvents = new SEFEventCollection();
		private string m_sName = string.Empty;
		private NWN2_ProceduralPosition m_eSpecialPosition;
		private Vector3Ser m_cPosition = Vector3.Zero;
		/// <summary>
		/// Group clock since the last Reset; only Update advances it, and it is compared against
		/// MaximumDuration and each event's schedule.
		/// </summary>
		private float m_fElapsedTimeFromStart;
		private float m_fFogMultiplier = 1.0f;
		private float m_fMaximumDuration;
		private object m_oTag;

		/// <summary>
		/// Runtime display links are left out of serialization, so after deserialization they are
		/// null until set again.
		/// </summary>
		[NonSerialized] private NetDisplayObject m_cFirstObject;
		[NonSerialized] private NetDisplayObject m_cSecondObject;
		[NonSerialized] private SEFManager m_cManager;
		#endregion

		public event PositionChangedHandler PositionChanged;

		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// Advances the clock by fTimeDelta and updates the events. Example with MaximumDuration
		/// 2.0: at elapsed 1.9 a delta of 0.2 gives 2.1, so all events are set inactive and the
		/// call returns. Later calls see 2.1 &gt;= 2.0 at the first check and return at once, so
		/// the clock stays stopped until Reset.
		/// </summary>
		public void Update( float fTimeDelta )
		{
			if (!ShouldBeActiveAtTime( this.m_fElapsedTimeFromStart ))
				return;

			this.m_fElapsedTimeFromStart += fTimeDelta;
			if (!ShouldBeActiveAtTime( this.m_fElapsedTimeFromStart ))
			{
				lock (this.Events.SyncRoot)
				{
					for (int idx = 0; idx < this.Events.Count; ++idx)
						this.Events[idx].Active = false;
				}

				return;
			}

			// Event updates run between BeginSynchronizedOperation and EndSynchronizedOperation,
			// with End in finally so it still runs if an event's Update throws.
			SynchronousNetDisplayManager cSyncManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;
			try
			{
				cSyncManager.BeginSynchronizedOperation();

				lock (this.Events.SyncRoot)
				{
					for (int idx = 0; idx < this.Events.Count; ++idx)
					{
						ISEFEvent cEvent = this.Events[idx];
						// Each event gets its own local time: with elapsed 3.0 and Delay 1.0,
						// Update receives 2.0. Events that come out inactive are not updated.
						cEvent.Active = cEvent.ShouldBeActiveAtTime( this.m_fElapsedTimeFromStart );
						if (cEvent.Active)
							cEvent.Update( this.m_fElapsedTimeFromStart - cEvent.Delay );
					}
				}
			}
			finally
			{
				cSyncManager.EndSynchronizedOperation();
			}
		}

		/// <summary>
		/// Rewinds the clock to zero and deactivates every event under the events lock, so a group
		/// stopped by Update runs again from the start.
		/// </summary>
		public void Reset()
		{
			lock (this.Events.SyncRoot)
			{
				this.m_fElapsedTimeFromStart = 0;
				foreach (ISEFEvent cEvent in this.Events)
					cEvent.Active = false;
			}
		}

		/// <summary>
		/// Values that are not ISEFEvent are ignored; for events, Parent points here and
		/// Triggered/Ended are routed to the handlers below.
		/// </summary>
		private void HandleEventInserted( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			ISEFEvent cEvent = (oValue as ISEFEvent);
			if (cEvent != null)
			{
				cEvent.Parent = this;
				cEvent.Triggered += new EventHandler( HandleEventTriggered );
				cEvent.Ended += new EventHandler( HandleEventEnded );
			}
		}

		private void HandleEventRemoved( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			ISEFEvent cEvent = (oValue as ISEFEvent);
			if (cEvent != null)
			{
				cEvent.Parent = null;

				// Removing a newly created delegate still detaches the earlier one, because
				// delegates with the same target and method compare equal.
				cEvent.Triggered -= new EventHandler( HandleEventTriggered );
				cEvent.Ended -= new EventHandler( HandleEventEnded );
			}
		}

		/// <summary>
		/// Maps each attachment target: STT_SOURCE picks FirstObject and any other target value
		/// picks SecondObject. Activation uses Manager.Scene, so Manager has to be set before an
		/// event triggers.
		/// </summary>
		private void HandleEventTriggered( object sender, EventArgs e )
		{
			ISEFEvent cEvent = (sender as ISEFEvent);

			// get the objecst for the event
			NetDisplayObject cFirstObject = (cEvent.FirstAttachmentObject == SEFTargetType.STT_SOURCE) ?
				this.m_cFirstObject : this.m_cSecondObject;
			NetDisplayObject cSecondObject = (cEvent.SecondAttachmentObject == SEFTargetType.STT_SOURCE) ?
				this.m_cFirstObject : this.m_cSecondObject;

			cEvent.Activate( this.Manager.Scene, cFirstObject, cSecondObject,
				cEvent.FirstAttachment, cEvent.SecondAttachment );
		}

		private void HandleEventEnded( object sender, EventArgs e )
		{
			ISEFEvent cEvent = (sender as ISEFEvent);

			cEvent.Deactivate();
		}

		/// <summary>
		/// Returns true whenever there is no positive MaximumDuration; otherwise true only while
		/// fTime is below it, so a time equal to the limit already counts as expired.
		/// </summary>
		protected bool ShouldBeActiveAtTime( float fTime )
		{
			if (this.HasMaximumDuration)
			{
				if (fTime >= this.MaximumDuration)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a fresh document with an EventList root and writes it indented; a null encoding
		/// makes XmlTextWriter write UTF-8.
		/// </summary>
		public void XmlSerialize( string sFilename )
		{
			XmlDocument cDoc = new XmlDocument();

			XmlSerialize( cDoc );

			XmlTextWriter cWriter = new XmlTextWriter( sFilename, null );
				cWriter.Formatting = Formatting.Indented;
			cDoc.Save( cWriter );
			cWriter.Close();
		}

		/// <summary>
		/// Serializes the effects group into the given document into the root element,
		/// making an "EventList" the root of the document
		/// </summary>
		public void XmlSerialize( XmlDocument cDocument )
		{
			XmlElement cTopElement = cDocument.CreateElement( "EventList" );
			cDocument.AppendChild( cTopElement );
			XmlSerialize( cDocument, cTopElement );
		}

		/// <summary>
		/// Serializes the effects group as a child of the given document/parent
		/// </summary>
		public void XmlSerialize( XmlDocument cDocument, XmlElement cParent )
		{
			// The writer is positioned at cParent, so each CreateGroup below nests an Event
			// element under it and ExitGroup returns there before the next event.
			TORMERENXmlWriter cWriter = new TORMERENXmlWriter( cDocument );
			cWriter.CurrentNode = cParent;

			XmlUtils.WriteValue( cDocument, cParent, "Name", this.Name );
			XmlUtils.WriteValue( cDocument, cParent, "MaxDuration", this.MaximumDuration );
			XmlUtils.WriteValue( cDocument, cParent, "SpecialTargetPosition", (int)this.SpecialTargetPosition );
			XmlUtils.WriteValue( cDocument, cParent, "FogMultiplier", this.FogMultiplier );

			for (int idx = 0; idx < this.Events.Count; ++idx)
			{
				// Event elements are numbered from Event0 in collection order; XmlUnserialize
				// relies on this unbroken numbering to find them.
				string sGroupString = string.Format( "Event{0}", idx );
				cWriter.CreateGroup( sGroupString );

				this.Events[idx].XmlSerialize( cDocument, cWriter.CurrentNode );

				cWriter.ExitGroup();
			}
		}

		public void XmlUnserialize( string sFilename )
		{
			XmlTextReader cReader = new XmlTextReader( sFilename );
			// With no resolver, external DTDs and entities referenced by the file are not loaded.
			cReader.XmlResolver = null;
			XmlDocument cDoc = new XmlDocument();
			cDoc.Load( cReader );
			XmlUnserialize( cDoc );
			cReader.Close();
		}

		public void XmlUnserialize( Stream cStream )
		{
			XmlTextReader cReader = new XmlTextReader( cStream );
			cReader.XmlResolver = null;
			XmlDocument cDoc = new XmlDocument();
			cDoc.Load( cReader );
			XmlUnserialize( cDoc );
			cReader.Close();
		}

		public void XmlUnserialize( XmlDocument cDocument )
		{
			XmlUnserialize( cDocument, cDocument.DocumentElement );
		}

		/// <summary>
		/// Clears Events first, then reads the fixed values. FogMultiplier is optional: when it is
		/// absent the current value stays, which is 1.0 on a new group.
		/// </summary>
		public void XmlUnserialize( XmlDocument cDocument, XmlElement cParent )
		{
			TORMERENXmlReader cReader = new TORMERENXmlReader( cDocument, cParent );

			this.Events.Clear();

			this.Name = cReader.ReadString( "Name" );
			this.MaximumDuration = cReader.ReadFloat( "MaxDuration" );
			this.SpecialTargetPosition = (NWN2_ProceduralPosition)cReader.ReadInt( "SpecialTargetPosition" );
			if (cReader.Exists( "FogMultiplier" ))
				this.FogMultiplier = cReader.ReadFloat( "FogMultiplier" );

			// Reads Event0, Event1 and so on until a group is missing, so a gap in the numbering
			// ends loading there. Type None is skipped but still advances the index. An unknown
			// type throws, leaving the events read so far in Events.
			int iIndex = 0;
			while (true)
			{
				string sGroupString = string.Format( "Event{0}", iIndex );

				if (!cReader.EnterGroup( sGroupString ))
					break;

				NWN2_GameModelEnums.NWN2_SpecialEffectType eType = (NWN2_GameModelEnums.NWN2_SpecialEffectType)cReader.ReadInt( "Type" );
				switch (eType)
				{
					case NWN2_GameModelEnums.NWN2_SpecialEffectType.None:
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.ParticleSystem:
						SEFParticleSystem cPS = new SEFParticleSystem();
						cPS.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cPS );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.LineParticleSystem:
						SEFLineParticleSystem cLPS = new SEFLineParticleSystem();
						cLPS.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cLPS );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.ParticleMesh:
						SEFParticleMesh cPM = new SEFParticleMesh();
						cPM.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cPM );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Lightning:
						SEFLightning cLightning = new SEFLightning();
						cLightning.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cLightning );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Beam:
						SEFBeam cBeam = new SEFBeam();
						cBeam.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cBeam );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.BillBoard:
						SEFBillboard cBB = new SEFBillboard();
						cBB.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cBB );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Mesh:
						SEFModel cSM = new SEFModel();
						cSM.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cSM );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Sound:
						SEFSound cSound = new SEFSound();
						cSound.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cSound );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Trail:
						SEFTrail cTrail = new SEFTrail();
						cTrail.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cTrail );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.ProjectedTexture:
						SEFProjectedTexture cPT = new SEFProjectedTexture();
						cPT.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cPT );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.Light:
						SEFLight cL = new SEFLight();
						cL.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cL );
						break;

					case NWN2_GameModelEnums.NWN2_SpecialEffectType.GameModelEffect:
						SEFGameModelEffect cGM = new SEFGameModelEffect();
						cGM.XmlUnserialize( cDocument, cReader.CurrentNode );
						this.Events.Add( cGM );
						break;

					default:
						throw( new Exception( "Unknown special effect type" ) );
				}

				cReader.ExitGroup();

				++iIndex;
			}
		}

		/// <summary>
		/// Gets all of the objects contained in the events of this group.
		/// </summary>
		public NetDisplayObjectCollection GetAllNetDisplayObjects()
		{
			// Returns a new collection holding the display objects of every event. Locks are taken
			// outermost first: the manager's Groups (when a manager is set), then Events, then
			// each event's own object list.
			NetDisplayObjectCollection coObjects = new NetDisplayObjectCollection();
			if (this.Manager != null )
			{
				lock (this.Manager.Groups.SyncRoot)
				{
					lock (this.Events.SyncRoot)
					{
						foreach (ISEFEvent cEvent in this.Events)
						{
							lock (cEvent.NetDisplayObjects.SyncRoot)
							{
								foreach (NetDisplayObject cObject in cEvent.NetDisplayObjects)
									coObjects.Add( cObject );
							}
						}
					}
				}
			}
			else
			{
				lock (this.Events.SyncRoot)
				{
					foreach (ISEFEvent cEvent in this.Events)
					{
						lock (cEvent.NetDisplayObjects.SyncRoot)
						{
							foreach (NetDisplayObject cObject in cEvent.NetDisplayObjects)
								coObjects.Add( cObject );
						}
					}
				}
			}

			return coObjects;
		}
	}

    [OEICollectionType(typeof(SEFGroup))]
    public class SEFGroupCollection : OEICollectionWithEvents
    {
        /// <summary>
        /// Each passed group is added in order; with no arguments the collection starts empty.
        /// </summary>
        public SEFGroupCollection(params SEFGroup[] cGroups)
        {
            foreach (SEFGroup g in cGroups)
            {
                this.Add(g);
            }
        }

        public int Add(SEFGroup cGroup)
        {
            return this.List.Add(cGroup);
        }

        /// <summary>
        /// Returns the argument whether or not it was in the list; a group that is not present
        /// leaves the list unchanged.
        /// </summary>
        public SEFGroup Remove(SEFGroup cGroup)
        {
            if (this.List.Contains(cGroup))
                this.List.Remove(cGroup);

            return cGroup;
        }

        public SEFGroup Remove(int iIndex)
        {
            // Reads the group before removing it so it can be returned.
            SEFGroup cGroup = this[iIndex];

            this.List.RemoveAt(iIndex);

            return cGroup;
        }

        public bool Contains(SEFGroup cGroup)
        {
            return this.List.Contains(cGroup);
        }

        /// <summary>
        /// Uses as, so an entry that is not an SEFGroup reads as null.
        /// </summary>
        public SEFGroup this[int iIndex] { get { return this.List[iIndex] as SEFGroup; } }
    }
}
