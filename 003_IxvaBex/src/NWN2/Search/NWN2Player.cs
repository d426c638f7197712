/*
 * Searches one file per call for text that matches a query and turns each hit into a FoundItem for
 * the result list. A FindFile gives the file and its kind, and Search sends it to the script,
 * conversation or area reader. Hits are gathered in a private list and copied to the caller's list
 * only if the whole file was read without an exception. Scripts are scanned as plain text, while
 * conversations and areas are read as GFF structures. An area also reads its instances file and
 * walks each list of placed objects in it. Every hit carries the file's Where and Target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;



using DaltaVex.IO.GFF;
using DaltaVex.Utils;


namespace IxvaBex.NWN2.Search
{
    //A found item to display in the result list.
    internal sealed class FoundItem
    {
        public FoundKind Kind;
        public string What;       //Placed kind, taken from the list's label
        public string Name;       //Object name, or file name
        public string Where;
        public string Match;      //The snippet that matched
        /// <summary>
        /// Copied from FindFile.Target by Item, so each hit points back at whatever the file was
        /// queued for.
        /// </summary>
        public object Target;
        /// <summary>
        /// Set only for conversation hits from ReplyList; stays false everywhere else.
        /// </summary>
        public bool Reply;        //Conversation reply, not entry
        /// <summary>
        /// Set only for placed-object hits.
        /// </summary>
        public string Tag;        //Placed object's tag
        /// <summary>
        /// Meaning depends on Kind: the line reported by FindText for scripts, the index in
        /// EntryList or ReplyList for conversations, the count of earlier objects with the same tag
        /// for placed objects, and 0 for the area itself.
        /// </summary>
        public int Line;
    }

    //One file to search.
    internal sealed class FindFile
    {
        public FoundKind Kind;
        public string Name;         //File name
        public string Where;
        public string Path;         //File to read
        /// <summary>
        /// Read only by Area; the other kinds ignore it.
        /// </summary>
        public string InstancesPath;//Area instances
        public object Target;
    }

    //The per-file work of a search.
    internal static class FindFiles
    {
        /// <summary>
        /// Passed to FindText.Lines as its limit for each script file.
        /// </summary>
        public const int LinesPerFile = 50;
        /// <summary>
        /// Label of the generic item list; Placed shows it as ItemKind rather than as an empty
        /// string.
        /// </summary>
        private const string ItemList = "List";
        private const string ItemKind = "Item";
        //Joins the languages of a string.
        private const string Separator = "\n";

        //Searches one file, adding whatever it finds.  Returns false when the
        //file can't be read; nothing is added then.
        public static bool Search(FindFile cFile, FindQuery cQuery, List<FoundItem> cFound)
        {
            // Hits go into this local list first, so a file that throws partway leaves nothing
            // half-added in cFound.
            List<FoundItem> aFound = new List<FoundItem>();
            try
            {
                // A kind with no case here, such as Placed, adds nothing and still returns true.
                switch (cFile.Kind)
                {
                    case FoundKind.Script:
                        Script(cFile, cQuery, aFound);
                        break;
                    case FoundKind.Conversation:
                        Conversation(cFile, cQuery, aFound);
                        break;
                    case FoundKind.Area:
                        Area(cFile, cQuery, aFound);
                        break;
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                return false;
            }
            cFound.AddRange(aFound);
            return true;
        }

        private static void Script(FindFile cFile, FindQuery cQuery,
                                   List<FoundItem> cFound)
        {
            // Read whole with the system's default ANSI code page, not UTF-8.
            string sText = File.ReadAllText(cFile.Path, Encoding.Default);
            foreach (FoundLine cLine in FindText.Lines(sText, cQuery, LinesPerFile))
            {
                // Script hits have no What, and their Name is the file name.
                cFound.Add(Item(cFile, FoundKind.Script, null, cFile.Name, cLine.Text, cLine.Line));
            }
        }

        //Conversations keep their lines in EntryList and ReplyList.
        private static void Conversation(FindFile cFile, FindQuery cQuery,
                                         List<FoundItem> cFound)
        {
            GFFStruct cGff = Read(cFile.Path);
            // Entries are searched before replies, so entry hits come first in the results.
            Lines(cFile, cQuery, cGff.GetListSafe("EntryList"), false, cFound);
            Lines(cFile, cQuery, cGff.GetListSafe("ReplyList"), true, cFound);
        }

        private static void Lines(FindFile cFile, FindQuery cQuery, GFFList cLines,
                                  bool bReply, List<FoundItem> cFound)
        {
            for (int i = 0; i < cLines.StructList.Count; i++)
            {
                // Text joins every language of the line, so a match in any language counts.
                string sText = Text(cLines[i].GetExoLocStringSafe("Text"));
                // Lines with no text in any language are skipped before the query runs.
                if (sText.Length == 0 || !cQuery.Matches(sText))
                {
                    continue;
                }

                // The list index i is stored as Line, so a hit can be found again in the same list
                // once Reply tells which list it is.
                FoundItem cItem = Item(cFile, FoundKind.Conversation, null, cFile.Name,
                                       FindText.Snippet(sText, cQuery), i);
                cItem.Reply = bReply;
                cFound.Add(cItem);
            }
        }

        //The area itself - name and tag - and each list of placed objects.
        private static void Area(FindFile cFile, FindQuery cQuery, List<FoundItem> cFound)
        {
            GFFStruct cGff = Read(cFile.Path);

            string sTag = cGff.GetStringSafe("Tag");
            if (cQuery.Matches(cFile.Name, sTag, Text(cGff.GetExoLocStringSafe("Name"))))
            {
                cFound.Add(Item(cFile, FoundKind.Area, null, cFile.Name, sTag, 0));
            }

            // The instances file is a separate GFF file; if it can't be read, the area's own hit
            // is discarded along with everything else.
            foreach (GFFField cGffList in Lists(Read(cFile.InstancesPath)))
            {
                Placed(cFile, cQuery, cGffList, cFound);
            }
        }

        //The list fields, ordered by label.
        private static List<GFFField> Lists(GFFStruct cGit)
        {
            List<GFFField> aLists = new List<GFFField>();
            foreach (GFFField cField in cGit.Fields.Values)
            {
                if (cField.Type == GFFFieldType.GFFList)
                {
                    aLists.Add(cField);
                }
            }
            // Field order in the dictionary is not relied on; sorting by label gives the same
            // result order every run.
            aLists.Sort((cA, cB) => string.CompareOrdinal(cA.StringLabel, cB.StringLabel));
            return aLists;
        }

        private static void Placed(FindFile cFile, FindQuery cQuery, GFFField cList,
                                   List<FoundItem> cFound)
        {
            // A label of exactly "List" becomes "Item"; any other label loses every "List" in it
            // and is trimmed, so "CreatureList" becomes "Creature".
            string sWhat = cList.StringLabel == ItemList ? ItemKind : cList.StringLabel.Replace(ItemList, "").Trim();

            //Counts the objects seen so far with each tag.
            Dictionary<string, int> cRow = new Dictionary<string, int>(StringComparer.Ordinal);
            foreach (GFFStruct cObject in cList.ValueList.StructList)
            {
                string sName = ObjectName(cObject);
                string sTag = cObject.GetStringSafe("Tag");
                string sTemplate = cObject.GetResRefSafe("TemplateResRef").Value;
                int iLine;
                // TryGetValue leaves iLine at 0 for a tag not seen yet, so iLine is the zero-based
                // position among objects with that tag.
                cRow.TryGetValue(sTag, out iLine);
                cRow[sTag] = iLine + 1;

                if (!cQuery.Matches(sName, sTag, sTemplate))
                {
                    continue;
                }

                FoundItem cItem = Item(cFile, FoundKind.Placed, sWhat, sName,
                                       sTag + ", " + sTemplate, iLine);
                // Placed hits show the area's file name as Where instead of the FindFile's Where.
                cItem.Where = cFile.Name;
                cItem.Tag = sTag;
                cFound.Add(cItem);
            }
        }

        //FirstName and LastName first, then LocName, then LocalizedName.
        private static string ObjectName(GFFStruct cObject)
        {
            string sFirst = Text(cObject.GetExoLocStringSafe("FirstName"));
            if (sFirst.Length > 0)
            {
                // Trim removes the joining space when LastName is empty, so "Bob" plus an empty
                // last name gives "Bob".
                return (sFirst + " " + Text(cObject.GetExoLocStringSafe("LastName"))).Trim();
            }

            string sLoc = Text(cObject.GetExoLocStringSafe("LocName"));
            // LocalizedName is used when LocName has no text, even if it is empty too.
            return sLoc.Length > 0 ? sLoc : Text(cObject.GetExoLocStringSafe("LocalizedName"));
        }

        //The text of every language the string holds.
        internal static string Text(OEIExoLocString cString)
        {
            List<string> aParts = new List<string>();
            foreach (OEIExoLocSubString cSub in cString.Strings)
            {
                if (!string.IsNullOrEmpty(cSub.Value))
                {
                    aParts.Add(cSub.Value);
                }
            }
            // An empty string results when every language is empty; two languages "Hi" and "Salut"
            // give "Hi\nSalut".
            return string.Join(Separator, aParts);
        }

        private static GFFStruct Read(string sPath)
        {
            // The whole file is loaded into memory and only the top-level struct is kept.
            return new GFFFile(File.ReadAllBytes(sPath)).TopLevelStruct;
        }

        private static FoundItem Item(FindFile cFile, FoundKind eKind, string sWhat,
                                      string sName, string sMatch, int iLine)
        {
            // Reply and Tag are left at their defaults; callers set them where they apply.
            return new FoundItem { Kind = eKind, What = sWhat, Name = sName, Where = cFile.Where,
                                   Match = sMatch, Target = cFile.Target, Line = iLine };
        }
    }
}
