/*
 * A typed list of templates on the event-raising collection base, with add, remove and contains
 * members over the inner list.
 */
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2TemplateCollection : OEICollectionWithEvents
	{
		public INWN2Template this[int iIndex]
		{
			get
			{
				// The "as" cast returns null for an element that is not a template.
				return List[iIndex] as INWN2Template;
			}
		}

		public int Add(INWN2Template cTemplate)
		{
			return (List.Add(cTemplate));
		}

		/// <summary>
		/// Returns the argument whether or not it was present.
		/// </summary>
		public INWN2Template Remove(INWN2Template cTemplate)
		{
			if (List.Contains(cTemplate))
			{
				List.Remove(cTemplate);
			}

			return cTemplate;
		}

		public INWN2Template Remove(int iIndex)
		{
			INWN2Template cTemplate = this[iIndex];
			List.RemoveAt(iIndex);
			return cTemplate;
		}

		public bool Contains(INWN2Template cTemplate)
		{
			return List.Contains(cTemplate);
		}
	}
}
