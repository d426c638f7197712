/*
 * Lists the settable properties of a lockable, trappable, damageable object: lock and trap
 * settings, saves, hit points, faction, appearance and script hooks. The conversation and each
 * event script are IResourceEntry references. The interface holds only properties, with no methods
 * or events.
 */
#region Using Directives

using System;

using DaltaVex.IO;
using DaltaVex.IO.TwoDA;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2SituatedObject
	{
		#region Properties

		Byte AnimationState           { get; set; }
		TwoDAReference Appearance     { get; set; }
		Boolean AutoRemoveKey         { get; set; }
		/// <summary>
		/// The lock, disarm and trap-detect DCs and the three saves are Byte values, so each holds
		/// 0 to 255.
		/// </summary>
		Byte CloseLockDC              { get; set; }
		IResourceEntry Conversation   { get; set; }
		/// <summary>
		/// CurrentHP and HitPoints are separate Int16 values, each in -32768..32767. Nothing in
		/// this interface ties one to the other.
		/// </summary>
		Int16 CurrentHP               { get; set; }
		Byte DisarmDC                 { get; set; }
		UInt32 Faction                { get; set; }
		Byte FortitudeSave            { get; set; }
		Byte Hardness                 { get; set; }
		Int16 HitPoints               { get; set; }
		Boolean Interruptable         { get; set; }
		Boolean Lockable              { get; set; }
		Boolean Locked                { get; set; }
		/// <summary>
		/// OnClosed through OnUserDefined give twelve event script slots, each an IResourceEntry
		/// reference.
		/// </summary>
		IResourceEntry OnClosed       { get; set; }
		IResourceEntry OnDamaged      { get; set; }
		IResourceEntry OnDeath        { get; set; }
		IResourceEntry OnDisarm       { get; set; }
		IResourceEntry OnHeartbeat    { get; set; }
		IResourceEntry OnLock         { get; set; }
		IResourceEntry OnMeleeAttacked{ get; set; }
		IResourceEntry OnOpen         { get; set; }
		IResourceEntry OnSpellCastAt  { get; set; }
		IResourceEntry OnTrapTriggered{ get; set; }
		IResourceEntry OnUnlock       { get; set; }
		IResourceEntry OnUserDefined  { get; set; }
		Byte OpenLockDC               { get; set; }
		Boolean Plot                  { get; set; }
		Byte ReflexSave               { get; set; }
		/// <summary>
		/// The trap is described by six Booleans, a detect DC and a TrapType 2DA reference.
		/// </summary>
		Boolean TrapDetectable        { get; set; }
		Byte TrapDetectDC             { get; set; }
		Boolean TrapDisarmable        { get; set; }
		Boolean TrapFlag              { get; set; }
		Boolean TrapOneShot           { get; set; }
		Boolean TrapRecoverable       { get; set; }
		Boolean TrapActive            { get; set; }
		TwoDAReference TrapType       { get; set; }
		Byte WillSave                 { get; set; }

		String KeyRequiredFeedbackMessage {get; set;}

		#endregion
	}
}
