using DaltaVex.Utils;
using System.Collections.Specialized;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Holds sound settings only. Unlike the sphere and trail, none of these setters notifies the
    /// renderer.
    /// </summary>
    public class NetDisplaySound : NetDisplayObject
    {
        #region Fields

        /// <summary>
        /// Starts empty. Replacing it through Sounds can make it null.
        /// </summary>
        private StringCollection m_cSounds = new StringCollection();

        // A bool governing whether or not this particular instance will be updated/played
        private bool m_bActive;

        //
        // These two values are technically part of the SIS struct.  However, putting them
        // out as separate properties will make things a little easier to manage here.
        //
        private bool m_bContinuous;	// Is this sound continuous? (Controls individual sis sounds)
        private bool m_bLooping; // Is this sound looping? (Controls whole-sis sounds)		

        //
        // These values are part of the SIS struct...
        //
        private uint m_nInterval;					// The delay between repetitions
        /// <summary>
        /// Unsigned, so neither interval nor its variation can be negative.
        /// </summary>
        private uint m_nIntervalVariation;		// Amount of random variation in the repetition delay
        private float m_fMaxDistance;					// The range outside of which the sound isn't heard
        /// <summary>
        /// Min and max distance are stored as given, with no ordering check.
        /// </summary>
        private float m_fMinDistance;					// The distance within which the sound is at its max volume
        private float m_fPitchVariation;				// Amount of random pitch variation
        private bool m_bPositional;				// 2D or not
        private byte m_nPriority;					// Priority over other sounds
        private bool m_bRandom;					// If looping, whether or not to randomize which sound plays
        /// <summary>
        /// Byte fields limit volume, its variation and priority to 0..255.
        /// </summary>
        private byte m_nVolume;				    // Volume
        private byte m_nVolumeVariation;		    // Amount of random volume variation
        #endregion

        #region Properties
        //
        // Sound activity...
        //
        public bool Active { get { return m_bActive; } set { m_bActive = value; } }


        //
        // These two values are technically part of the SIS struct.  However, putting them
        // out as separate properties will make things a little easier to manage here.
        //
        public bool Continuous { get { return m_bContinuous; } set { m_bContinuous = value; } }
        /// <summary>
        /// Continuous applies per sound, Looping to the whole set.
        /// </summary>
        public bool Looping { get { return m_bLooping; } set { m_bLooping = value; } }

        //
        // These values are part of the SIS struct...
        //
        public uint Interval { get { return m_nInterval; } set { m_nInterval = value; } }
        public uint IntervalVariation { get { return m_nIntervalVariation; } set { m_nIntervalVariation = value; } }
        public float MaxDistance { get { return m_fMaxDistance; } set { m_fMaxDistance = value; } }
        public float MinDistance { get { return m_fMinDistance; } set { m_fMinDistance = value; } }
        public float PitchVariation { get { return m_fPitchVariation; } set { m_fPitchVariation = value; } }
        public bool Positional { get { return m_bPositional; } set { m_bPositional = value; } }
        public byte Priority { get { return m_nPriority; } set { m_nPriority = value; } }
        public bool Random { get { return m_bRandom; } set { m_bRandom = value; } }
        public byte Volume { get { return m_nVolume; } set { m_nVolume = value; } }
        public byte VolumeVariation { get { return m_nVolumeVariation; } set { m_nVolumeVariation = value; } }

        //
        // Get the sounds this guy knows about
        //
        public StringCollection Sounds { get { return m_cSounds; } set { m_cSounds = value; } }

        #endregion

        #region Methods
        /// <summary>
        /// Type tag the manager uses for this object.
        /// </summary>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_SOUND;
        }
        #endregion
    }
}
