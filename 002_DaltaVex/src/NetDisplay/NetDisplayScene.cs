/*
 * Holds the editor-side state of one renderer scene: its object and selection collections, scene
 * display options, day/night stages, audio settings and a special-effects manager. Changes go out
 * through NetDisplayManager.Instance. Collection events add, remove and select objects in the
 * renderer, option setters push the display options, and stage ValueChanged events push the
 * day/night data. SetSelection uses the m_bInSetSelection flag to fold many selection changes into
 * one Select call. OnSceneCreated, OnSceneFirstWindowOpened and OnSceneDestroyed follow the
 * renderer scene's life, starting and ending the effects manager's updating. The audio properties
 * are only stored here and are sent nowhere by this class.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using DaltaVex.IO;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using DaltaVex.Utils;

using ManagedElectron;

namespace DaltaVex.NetDisplay
{
    public class NetDisplayScene: INetDisplayScene
    {
        #region Fields
        /// <summary>
        /// A plain public delegate field rather than an event; each of the four scene option
        /// setters invokes it when it is not null.
        /// </summary>
        public EventHandler SceneOptionsChanged;

        /// <summary>
        /// Created with the scene and given its Scene back-reference in the constructor;
        /// NetDisplaySEF.RemoveSEF adds groups to its GroupsToRemove list under that list's
        /// SyncRoot.
        /// </summary>
        private DaltaVex.Effects.SEFManager m_cSEFManager = new DaltaVex.Effects.SEFManager();

        //
        // Day/Night Cycle
        //
        private DayNightStage[] m_cDayNightStages = new DayNightStage[Enum.GetValues(typeof(DayNightStageType)).Length];

        //
        // Audio data
        //
        private string m_sAmbientSoundDaytime;
        private int m_nAmbientSoundDaytimeVolume;
        private string m_sAmbientSoundNight;
        private int m_nAmbientSoundNightVolume;
        private int m_nEnvironmentalAudio;
        private string m_sMusicBattle;
        private string m_sMusicDay;
        private string m_sMusicNight;
        private int m_nMusicDelay = 500;

        //
        // The collection of all objects in our scene
        //
        private NetDisplayObjectCollection m_cObjects = new NetDisplayObjectCollection();
        /// <summary>
        /// Holds objects from m_cObjects. SetSelection only adds objects it finds there, and
        /// removing an object from m_cObjects also removes it from here.
        /// </summary>
        private NetDisplayObjectCollection m_cSelection = new NetDisplayObjectCollection();

        /// <summary>
        /// NetDisplaySceneCollection.GetSceneByID and GetSceneByTag look scenes up by these two
        /// values; the tag is compared with == on object, so by reference.
        /// </summary>
        private int m_iID = 0;
        private object m_oTag;

        /// <summary>
        /// True only while SetSelection runs. The three selection handlers then skip their own
        /// Select call, so the manager gets a single call at the end.
        /// </summary>
        private bool m_bInSetSelection = false;

        // scene options
        private bool m_bGroundPlane = false;
        private bool m_bSky = true;
        /// <summary>
        /// Defaults: the sky is shown, the ground plane is hidden, the ground colour is RGB (25,
        /// 50, 100) and the backdrop is black.
        /// </summary>
        private Color m_cGroundPlaneColor = Color.FromArgb(25, 50, 100);
        private Color m_cBackdropColor = Color.Black;
        #endregion

        #region Properties
        [ Browsable( false ) ]
        public DaltaVex.Effects.SEFManager SpecialEffectsManager
        {
            get { return m_cSEFManager; }
        }

        //
        // Object collection (Read/Write)
        //
        public NetDisplayObjectCollection Objects
        {
            get { return m_cObjects; }
            set { m_cObjects = value; }
        }

        //
        // Selection collection (Read/Write)
        //
        public NetDisplayObjectCollection Selection
        {
            get { return m_cSelection; }
            set { m_cSelection = value; }
        }

        //
        // Unique scene ID (Read/Write)
        //
        public int ID
        {
            get { return m_iID; }
            set { m_iID = value; }
        }

        //
        // Unique scene tag (Read/Write)
        //
        public object Tag
        {
            get{ return m_oTag; }
            set{ m_oTag = value; }
        }

        #region Scene Options
            // Ground plane on/off
            [ Browsable( false ) ]
            public bool ShowGroundPlane
            {
                get { return m_bGroundPlane; }
                set
                {
                    m_bGroundPlane = value;
                    // Listeners see the stored new value before the renderer receives it, because
                    // the refresh runs after the event.
                    if ( SceneOptionsChanged != null )
                        SceneOptionsChanged(this, EventArgs.Empty);
                    // RefreshSceneOptionsToRenderer resends all four options, so changing any one
                    // option also pushes the current values of the other three.
                    RefreshSceneOptionsToRenderer();
                }
            }
            
            // Ground plane color
            [ Browsable( false ) ]
            public Color GroundPlaneColor
            {
                get { return m_cGroundPlaneColor; }
                set
                {
                    m_cGroundPlaneColor = value;
                    if ( SceneOptionsChanged != null )
                        SceneOptionsChanged(this, EventArgs.Empty);
                    RefreshSceneOptionsToRenderer();
                }
            }
            
            // Backdrop color
            [ Browsable( false ) ]
            public Color BackdropColor
            {
                get { return m_cBackdropColor; }
                set
                {
                    m_cBackdropColor = value;
                    if ( SceneOptionsChanged != null )
                        SceneOptionsChanged(this, EventArgs.Empty);
                    RefreshSceneOptionsToRenderer();
                }
            }
            
            // Sky on/off
            [ Browsable( false ) ]
            public bool ShowSky
            {
                get { return m_bSky; }
                set
                {
                    m_bSky = value;
                    if ( SceneOptionsChanged != null )
                        SceneOptionsChanged(this, EventArgs.Empty);
                    RefreshSceneOptionsToRenderer();
                }
            }
        #endregion

        #region Day Night Cycle
            //
            // Day/Night cycle - For reading day/night cycle data only! To write a value to the renderer, via the
            // net control, use the equivalent methods/event handlers in NetDisplayManager.
            //
            public DayNightStage[] DayNightCycleStages
            {
                get { return m_cDayNightStages; }
                set
                {
                    // The handlers are unhooked from the old stages before the array is replaced,
                    // so those stages no longer refresh this scene. Passing null makes the refresh
                    // below throw, because it reads the array's Length.
                    RemoveDayNightStageEventHandlers();
                    m_cDayNightStages = value;
                    AddDayNightStageEventHandlers();
                    RefreshDayNightCycleToRenderer();
                }
            }
        #endregion

        #region Audio Properties
            // Ambient sound daytime
            [ Browsable( false ) ]
            public string AmbientSoundDaytime
            {
                get { return m_sAmbientSoundDaytime; }
                set { m_sAmbientSoundDaytime = value; }
            }
            
            // Ambient sound volume daytime
            [ Browsable( false ) ]
            public int AmbientSoundDaytimeVolume
            {
                get { return m_nAmbientSoundDaytimeVolume; }
                set { m_nAmbientSoundDaytimeVolume = value; }
            }
            
            // Ambient sound night
            [ Browsable( false ) ]
            public string AmbientSoundNight
            {
                get { return m_sAmbientSoundNight; }
                set { m_sAmbientSoundNight = value; }
            }
            
            // Ambient sound volume night
            [ Browsable( false ) ]
            public int AmbientSoundNightVolume
            {
                get { return m_nAmbientSoundNightVolume; }
                set { m_nAmbientSoundNightVolume = value; }
            }
            
            // Environmental audio
            [ Browsable( false ) ]
            public int EnvironmentalAudio
            {
                get { return m_nEnvironmentalAudio; }
                set { m_nEnvironmentalAudio = value; }
            }
            
            // Music Battle
            [ Browsable( false ) ]
            public string MusicBattle
            {
                get { return m_sMusicBattle; }
                set { m_sMusicBattle = value; }
            }
            
            // Music Day
            [ Browsable( false ) ]
            public string MusicDay
            {
                get { return m_sMusicDay; }
                set { m_sMusicDay = value; }
            }
            
            // Music Night
            [ Browsable( false ) ]
            public string MusicNight
            {
                get { return m_sMusicNight; }
                set { m_sMusicNight = value; }
            }
            
            // Music Delay
            [ Browsable( false ) ]
            public int MusicDelay
            {
                get { return m_nMusicDelay; }
                set { m_nMusicDelay = value; }
            }
        #endregion

        #endregion

        #region Methods
        public NetDisplayScene()
        {
            // The effects manager gets its back-reference before any collection events can fire.
            m_cSEFManager.Scene = this ;

            // Add event handlers to our object collection
            m_cObjects.Inserted += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler( HandleObjectInserted );
            m_cObjects.Removed += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler( HandleObjectRemoved );
            // HandleObjectsClearing has to read the objects still in the collection, so it is
            // attached to Clearing. The selection only needs its emptied state, so it uses
            // Cleared.
            m_cObjects.Clearing += new DaltaVex.Utils.OEICollectionWithEvents.ClearHandler( HandleObjectsClearing );

            // Add event handlers to our selection collection
            m_cSelection.Inserted += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler( HandleSelectionInserted );
            m_cSelection.Removed += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler( HandleSelectionRemoved );
            m_cSelection.Cleared += new DaltaVex.Utils.OEICollectionWithEvents.ClearHandler( HandleSelectionCleared );

            // Instantiate day/night cycle stages
            Array values = Enum.GetValues (typeof (DayNightStageType));
            for (int i = 0; i < m_cDayNightStages.Length; i++)
            {
                m_cDayNightStages[i] = new DayNightStage ();
                m_cDayNightStages[i].Init ((DayNightStageType)values.GetValue (i));
            }
            // The handlers are attached only once all stages exist, so no stage is left unhooked.
            AddDayNightStageEventHandlers ();
        }

        //
        // Add Day/Night Stage Event Handlers
        //
        public void AddDayNightStageEventHandlers()
        {
            // A null array is skipped here. RemoveDayNightStageEventHandlers has no such check and
            // throws on a null array.
            if (m_cDayNightStages != null)
            {
                for (int i = 0; i < m_cDayNightStages.Length; i++)
                {
                    // Calling this twice without a Remove in between attaches the handler twice,
                    // and each stage change would then refresh the renderer twice.
                    m_cDayNightStages[i].ValueChanged += HandleDayNightDataChanged;
                }
            }
        }

        //
        // Remove Day/Night Stage Event Handlers
        //
        public void RemoveDayNightStageEventHandlers()
        {
            // Must be run on the same array that AddDayNightStageEventHandlers hooked; otherwise
            // the old stages keep their handlers.
            for (int i = 0; i < m_cDayNightStages.Length; i++)
            {
                m_cDayNightStages[i].ValueChanged -= HandleDayNightDataChanged;
            }
        }

        //
        // Set NetDisplay day/night stages to interior settings (interior is no night, hence the name)
        //
        public void SetDayNightStagesToInterior()
        {
            // Replaces the stage objects in place and rehooks their ValueChanged handlers. Nothing
            // is sent to the renderer here.
            RemoveDayNightStageEventHandlers();
            // New stage objects replace the old ones instead of being reset. DayNightStage
            // references taken earlier from DayNightCycleStages therefore stop belonging to this
            // scene, and callers who want the renderer updated must call
            // RefreshDayNightCycleToRenderer themselves.
            Array values = Enum.GetValues (typeof (DayNightStageType));
            for (int i = 0; i < m_cDayNightStages.Length; i++)
            {
                m_cDayNightStages[i] = new DayNightStage();
                m_cDayNightStages[i].Init ((DayNightStageType)values.GetValue (i));
                m_cDayNightStages[i].SetToDefaultInteriorValues();
            }
            AddDayNightStageEventHandlers();
        }

        #region Event Handlers
        private void HandleObjectInserted( DaltaVex.Utils.OEICollectionWithEvents cList, int index, object value)
        {
            // If the value is not a NetDisplayObject, the as cast yields null and the next line
            // throws.
            NetDisplayObject cObject = value as NetDisplayObject;
            // Scene is set before AddObject, so the object already knows its scene when the
            // manager adds it.
            cObject.Scene = this;
            NetDisplayManager.Instance.AddObject(this, cObject);
        }
        private void HandleObjectRemoved( DaltaVex.Utils.OEICollectionWithEvents cList, int index, object value)
        {
            NetDisplayObject cObject = value as NetDisplayObject;
            // Removing from the selection fires HandleSelectionRemoved. The smaller selection is
            // sent while the object is still in the renderer, and RemoveObject runs after that.
            // Scene is cleared last.
            if ( m_cSelection.Contains(cObject) )
                m_cSelection.Remove(cObject);
            NetDisplayManager.Instance.RemoveObject(cObject);
            cObject.Scene = null;
        }

        private void HandleObjectsClearing( DaltaVex.Utils.OEICollectionWithEvents cList )
        {
            // Clearing the selection fires HandleSelectionCleared, which sends an empty selection
            // before any object is removed.
            m_cSelection.Clear();

            // getting an exception about the SyncRoot for Objects here, so I'm using a mini array to copy their contents and loop that.
            // Not sure why that happens, but I think it may be happening because we are iterating through the Objects collection to
            // remove the actual NetDisplay object from memory below.
            System.Collections.ArrayList destroyObjects = new System.Collections.ArrayList();

            // The lock is held only while the objects are copied, and RemoveObject runs outside
            // it. Unlike HandleObjectRemoved, this does not set each object's Scene to null.
            lock (Objects.SyncRoot)
            {
                foreach ( NetDisplayObject obj in Objects )
                {
                    destroyObjects.Add(obj);
                }
            }

            foreach (NetDisplayObject cObject in destroyObjects)
            {
                NetDisplayManager.Instance.RemoveObject ( cObject );
            }
        }

        /// <summary>
        /// Each of the three selection handlers sends the whole current selection, not just the
        /// changed item, so the renderer's selection always matches m_cSelection.
        /// </summary>
        private void HandleSelectionInserted( DaltaVex.Utils.OEICollectionWithEvents cList, int index, object value)
        {
            // Send the selection to the manager
            if ( !m_bInSetSelection )
                NetDisplayManager.Instance.Select(this, m_cSelection);
        }

        private void HandleSelectionRemoved( DaltaVex.Utils.OEICollectionWithEvents cList, int index, object value)
        {
            // Send the selection to the manager
            if ( !m_bInSetSelection )
                NetDisplayManager.Instance.Select(this, m_cSelection);            
        }

        private void HandleSelectionCleared( DaltaVex.Utils.OEICollectionWithEvents cList)
        {
            // Send the selection to the manager
            if ( !m_bInSetSelection )
                NetDisplayManager.Instance.Select(this, m_cSelection);            
        }

        /// <summary>
        /// A change to any one stage resends every stage through RefreshDayNightCycleToRenderer.
        /// </summary>
        private void HandleDayNightDataChanged(object sender, EventArgs args)
        {
            RefreshDayNightCycleToRenderer ();
        }
        #endregion

        //
        // Method used to make selections without each change to the selection collection sending the selection
        // to the manager; the manager is notified once, after the whole selection has been set.
        // We pass in the tags, then internally get the actual NetDisplayObjects.
        //
        public void SetSelection( object[] oSelection)
        {
            m_bInSetSelection = true;
            
            // Clearing here fires no Select call, because m_bInSetSelection is already true.
            m_cSelection.Clear();

            // Tags with no matching object are skipped. For example, tags {A, X} where only A
            // matches give a selection of [objA] and one Select call. An empty array leaves the
            // selection empty, and the manager is told so once.
            foreach(object oTag in oSelection) {
                NetDisplayObject cObject = m_cObjects.GetObjectByTag (oTag);

                if ( cObject != null ) {
                    m_cSelection.Add( cObject );
                }
            }

            NetDisplayManager.Instance.Select(this, m_cSelection);
            m_bInSetSelection = false;
        }

        private void RefreshSceneOptionsToRenderer()
        {        
            // Each option goes out in its own call with a one-element argument array.
            // BackdropColor is sent under the skybox colour selector.
            NetDisplayManager.Instance.SceneOptions (this, GraphicsOptions.NWN2_SceneOptionsSelector.NWN2_ShowGroundPlane, new object[] {ShowGroundPlane});
            NetDisplayManager.Instance.SceneOptions (this, GraphicsOptions.NWN2_SceneOptionsSelector.NWN2_GroundPlaneColor, new object[] {GroundPlaneColor});
            NetDisplayManager.Instance.SceneOptions (this, GraphicsOptions.NWN2_SceneOptionsSelector.NWN2_ShowSky, new object[] {ShowSky});
            NetDisplayManager.Instance.SceneOptions (this, GraphicsOptions.NWN2_SceneOptionsSelector.NWN2_SkyboxColor, new object[] {BackdropColor});
        }

        public void RefreshDayNightCycleToRenderer()
        {
            for (int i = 0; i < m_cDayNightStages.Length; i++)
            {
                // The stage at the index of NetDisplayManager.DefaultDayNightStage is sent only
                // under the Default label. Its Stage is relabelled on the live object and restored
                // right after the call. For example, if that setting casts to 3, stage 3 is sent
                // once as Default.
                if (i == (int)NetDisplayManager.DefaultDayNightStage)
                {
                    DayNightStageType stageType = m_cDayNightStages[i].Stage;
                    m_cDayNightStages[i].Stage = DayNightStageType.Default;
                    NetDisplayManager.Instance.DayNightStageParameters (this, m_cDayNightStages[i]);
                    m_cDayNightStages[i].Stage = stageType;
                }
                else if (i != (int) DayNightStageType.Default)
                {
                    NetDisplayManager.Instance.DayNightStageParameters (this, m_cDayNightStages[i]);
                }
            }
        }

        /// <summary>
        /// Sends the display options and starts effect updates. The day/night stages are not sent
        /// until OnSceneFirstWindowOpened.
        /// </summary>
        public void OnSceneCreated ()
        {
            RefreshSceneOptionsToRenderer();
            SpecialEffectsManager.BeginUpdating ();
        }

        public void OnSceneFirstWindowOpened ()
        {
            RefreshDayNightCycleToRenderer ();
        }

        /// <summary>
        /// Ends the effect updates that OnSceneCreated started.
        /// </summary>
        public void OnSceneDestroyed ()
        {
            SpecialEffectsManager.EndUpdating ();
        }
        #endregion
    }
}
