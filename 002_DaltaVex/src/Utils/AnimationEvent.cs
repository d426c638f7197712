/*
 * Stores timed animation events, each a time and an event type, in a collection that can be
 * written to XML, read back from it, and pruned by type and time range. The collection wraps each
 * event in its own "Event" element and passes that element to the event, which writes or reads its
 * Time and Type values inside it. GetColorForEvent maps a type to a drawing color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using ManagedElectron;

namespace DaltaVex.Utils
{
	class AnimationEvent
	{
		public float Time;
		public NWN2_AnimationEventType EventType;

		public void XmlSerialize( XmlDocument cDocument, XmlElement cParent )
		{
			XmlUtils.WriteValue( cDocument, cParent, "Time", Time );
			// The type is stored as its integer value, and reading casts that integer back without
			// checking that it is a defined member.
			XmlUtils.WriteValue( cDocument, cParent, "Type", (int)EventType );
		}

		public void XmlUnserialize( XmlDocument cDocument, XmlElement cParent )
		{
			TORMERENXmlReader cReader = new TORMERENXmlReader( cDocument, cParent );

			Time = cReader.ReadFloat( "Time" );
			EventType = (NWN2_AnimationEventType)cReader.ReadInt( "Type" );
		}

		public static Color GetColorForEvent( NWN2_AnimationEventType cType )
		{
			switch( cType )
			{
				case NWN2_AnimationEventType.LASER_ON:
					{
						return Color.Black;
					}

				case NWN2_AnimationEventType.SWOOSH:
					{
						return Color.Brown;
					}

				case NWN2_AnimationEventType.DODGE:
					{
						return Color.Green;
					}

				case NWN2_AnimationEventType.BLUNT_CONSTANT:
					{
						return Color.Red;
					}

				case NWN2_AnimationEventType.BLUNT_START:
					{
						return Color.Blue;
					}

				case NWN2_AnimationEventType.BLUNT_END:
					{
						return Color.Orange;
					}

				case NWN2_AnimationEventType.BLUNT_OPTIONAL_END:
					{
						return Color.DarkOrange;
					}

				case NWN2_AnimationEventType.CONJURE:
					{
						return Color.Olive;
					}

				case NWN2_AnimationEventType.HIT:
					{
						return Color.DarkOliveGreen;
					}

				case NWN2_AnimationEventType.BLOOD_SPURT:
					{
						return Color.DarkRed;
					}

				// Types without their own case, including any undefined integer read from XML, get
				// Black, the same color as LASER_ON.
				default:
					{
						return Color.Black;
					}
			}
		}
	}

	class AnimationEventCollection : OEICollectionWithEvents
	{
		public int Add( AnimationEvent cEvent )
		{
			return List.Add( cEvent );
		}

		public void XmlSerialize( XmlDocument cDocument, XmlElement cParent )
		{
			foreach( AnimationEvent cEvent in List )
			{
				XmlElement cEventParent = cDocument.CreateElement( "Event" );
				
				cEvent.XmlSerialize( cDocument, cEventParent );
				cParent.AppendChild( cEventParent );
			}
		}

		public void XmlUnserialize( XmlDocument cDocument, XmlElement cParent )
		{
			// Child elements not named "Event" are skipped, and each new event is appended after
			// any already in the list.
			foreach( XmlElement cEventParent in cParent.ChildNodes )
			{
				if( cEventParent.Name == "Event" )
				{
					AnimationEvent cEvent = new AnimationEvent();

					cEvent.XmlUnserialize( cDocument, cEventParent );

					List.Add( cEvent );
				}
			}
		}

		/// <summary>
		/// Removes every event of the given type whose Time lies within the inclusive range and
		/// returns how many were removed. For example, HIT events at 0.5, 1.0 and 1.5 with the
		/// range 1.0 to 1.5 remove two and return 2, and a start after the end removes none.
		/// </summary>
		public int RemoveAllEventsWithinTimeRange( NWN2_AnimationEventType cEventType, float fStartTime, float fEndTime )
		{
			int iCount = 0;

			AnimationEventCollection cRemoveList = new AnimationEventCollection();

			foreach( AnimationEvent cEvent in List )
			{
				if( cEvent.Time >= fStartTime &&
					cEvent.Time <= fEndTime &&
					cEvent.EventType == cEventType )
				{
					cRemoveList.List.Add( cEvent );
				}
			}

			// Matches are gathered first and removed in a second pass, because removing from List
			// while the first foreach enumerates it would invalidate that enumeration.
			foreach( AnimationEvent cEvent in cRemoveList.List )
			{
				List.Remove( cEvent );
				iCount++;
			}

			return iCount;
		}
	}
}
