using System;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Views;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Search
{
    /// <summary>
    /// Opens what a Find result points at. A placed item and a conversation line are located
    /// once the file they are in has opened.
    /// </summary>
    internal static class FindOpen
    {
        /// <summary>
        /// Opens what <paramref name="cItem"/> points at and, where it can, shows the place in it.
        /// </summary>
        public static void Open(FoundItem cItem, FindQuery cQuery)
        {
            // Kinds not listed here open nothing.
            switch (cItem.Kind)
            {
                // A blueprint has no viewer of its own, so it opens in a property panel instead.
                case FoundKind.Blueprint: App.CreateNewPropertyPanel(new object[] { cItem.Target }, App.Module, false, cItem.Name); break;
                case FoundKind.Area: App.ShowResource(cItem.Target); break;
                case FoundKind.Placed: Placed(cItem); break;
                case FoundKind.Script: Script(cItem); break;
                case FoundKind.Conversation: Conversation(cItem, cQuery); break;
            }
        }

        private static IxvaBexMainForm App
        {
            get { return IxvaBexMainForm.App; }
        }

        private static void Script(FoundItem cItem)
        {
            App.ShowResource(cItem.Target);
            NWN2ScriptViewer _Viewer = App.GetActiveViewer() as NWN2ScriptViewer;
            // ShowResource may leave another viewer active. The caret moves only when the active
            // viewer shows this very script.
            if (_Viewer?.Script != cItem.Target) return;
            _Viewer.Editor.MoveTo(0, cItem.Line - 1);
            _Viewer.Editor.Focus();
        }

        /// <summary>
        /// The conversation opens and the line the find recorded is selected in its tree.
        /// </summary>
        private static void Conversation(FoundItem cItem, FindQuery cQuery)
        {
            NWN2GameConversation _Conversation = (NWN2GameConversation)cItem.Target;
            App.ShowResource(_Conversation);
            NWN2ConversationViewer _Viewer = App.GetActiveViewer() as NWN2ConversationViewer;
            // Either link may be missing. A null node ends the open with the conversation shown
            // and nothing selected.
            GTLTreeNode _Node = LineOf(_Conversation, cItem, cQuery)?.OwningConnector?.TreeNode;
            if (_Viewer?.Conversation != _Conversation || _Node == null) return;

            // Every node in sequence is cleared first, so the found line ends up the only one
            // selected.
            for (GTLTreeNode _Each = _Viewer.TreeRootNode; _Each != null; _Each = CommonUtils.GetNextTreeNodeInSequence(_Each))
                _Each.Selected = false;
            _Node.Selected = true;
            _Node.EnsureVisible();
        }

        /// <summary>
        /// The NPC or player line with the flat list position the find recorded, if what is
        /// still there is still that line.
        /// </summary>
        private static NWN2ConversationLine LineOf(NWN2GameConversation cConversation, FoundItem cItem, FindQuery cQuery)
        {
            NWN2ConversationLineCollection _Lines = cItem.Reply ? cConversation.Replies : cConversation.Entries;
            // Here Line is an index in the flat list of entries or replies. The recorded index is
            // tried first. If the conversation has changed since the find, the first line giving
            // the same snippet is taken instead.
            if (cItem.Line < _Lines.Count && Says(_Lines[cItem.Line], cItem, cQuery)) return _Lines[cItem.Line];
            foreach (NWN2ConversationLine _Line in _Lines)
                if (Says(_Line, cItem, cQuery)) return _Line;
            return null;
        }

        private static bool Says(NWN2ConversationLine cLine, FoundItem cItem, FindQuery cQuery)
        {
            // A line counts as the same if it gives the same trimmed, cut snippet it gave when it
            // was found.
            return FindText.Snippet(FindFiles.Text(cLine.Text), cQuery) == cItem.Match;
        }

        /// <summary>
        /// The area opens, the instance is found by the tag and spot the find recorded and the
        /// camera goes to it.
        /// </summary>
        private static void Placed(FoundItem cItem)
        {
            NWN2GameArea _Area = (NWN2GameArea)cItem.Target;
            App.ShowResource(_Area);

            INWN2Instance _Instance = InstanceOf(_Area, cItem);
            NWN2AreaViewer _Viewer = App.GetActiveViewer() as NWN2AreaViewer;
            if (_Instance == null || _Viewer?.Area != _Area) return;
            
            // Only situated instances have a spot for the camera. Others still get their property
            // panel.
            if (_Instance is INWN2SituatedInstance)
                _Viewer.MoveCameraTo((INWN2SituatedInstance)_Instance);

            App.CreateNewPropertyPanel(new object[] { _Instance }, _Area, false, cItem.Name);
        }

        private static INWN2Instance InstanceOf(NWN2GameArea cArea, FoundItem cItem)
        {
            NWN2ObjectType _Type;
            // A What that parses as an object type narrows the walk to that type's list. Anything
            // else walks every list.
            NWN2InstanceCollection[] _Lists = Enum.TryParse(cItem.What, out _Type)
                ? new[] { cArea.GetInstancesForObjectType(_Type) } : cArea.AllInstances;

            int _Match = cItem.Line;
            foreach (NWN2InstanceCollection _Collection in _Lists)
                foreach (INWN2Instance _Instance in _Collection)
                    if ((_Instance as INWN2Object)?.Tag == cItem.Tag && _Match-- == 0) return _Instance;
            return null;
        }
    }
}
