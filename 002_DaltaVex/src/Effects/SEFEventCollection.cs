/*
 * Typed list of special-effect events built on an event-raising collection base; items go in and
 * come out as ISEFEvent through the base List.
 */
using System;
using DaltaVex.Utils;

namespace DaltaVex.Effects
{
  [Serializable]
  [OEICollectionType(typeof (ISEFEvent), null)]
  public class SEFEventCollection : OEICollectionWithEvents
  {
    /// <summary>
    /// Items that are not ISEFEvent read back as null because of the as cast.
    /// </summary>
    public ISEFEvent this[int iIndex]
    {
      get
      {
        return this.List[iIndex] as ISEFEvent;
      }
    }

    public int Add(ISEFEvent cEvent)
    {
      return this.List.Add((object) cEvent);
    }

    /// <summary>
    /// Returns the argument whether or not it was in the list, so the result doesn't show whether
    /// anything was removed.
    /// </summary>
    public ISEFEvent Remove(ISEFEvent cEvent)
    {
      if (this.List.Contains((object) cEvent))
        this.List.Remove((object) cEvent);
      return cEvent;
    }

    public ISEFEvent Remove(int iIndex)
    {
      ISEFEvent sefEvent = this[iIndex];
      this.List.RemoveAt(iIndex);
      return sefEvent;
    }

    public bool Contains(ISEFEvent cEvent)
    {
      return this.List.Contains((object) cEvent);
    }
  }
}
