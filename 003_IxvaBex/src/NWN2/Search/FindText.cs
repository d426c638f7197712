using System;
using System.Collections.Generic;

namespace IxvaBex.NWN2.Search
{
    /// <summary>
    /// Lines of a text and what is to be shown of a line. What is kept is what is displayed, so
    /// a search is not holding a whole toolset in memory no matter how many documents it hits.
    /// </summary>
    internal static class FindText
    {
        public const int SnippetChars = 120;

        private static readonly char[] LineBreaks = { '\r', '\n' };
        private const string Cut = "...";

        /// <summary>
        /// Every line that has everything asked of it, as far as <paramref name="max"/> lines, to
        /// show where in the document a hit is.
        /// </summary>
        public static List<FoundLine> Lines(string text, FindQuery query, int max)
        {
            List<FoundLine> _Found = new List<FoundLine>();
            // An empty query would match every line, so nothing is returned for it.
            if (string.IsNullOrEmpty(text) || query.IsEmpty) return _Found;

            int _Number = 0;
            int _Start = 0;
            // The test is <=, so a text ending in a break gets one more, empty line. NextLine
            // returns Length+1 to end the loop.
            while (_Start <= text.Length && _Found.Count < max)
            {
                int _End = LineEnd(text, _Start);
                string _Line = text.Substring(_Start, _End - _Start);
                // Lines are numbered from 1. FindOpen subtracts one for the editor.
                _Number++;
                if (query.Matches(_Line)) _Found.Add(new FoundLine { Line = _Number, Text = Snippet(_Line, query) });
                _Start = NextLine(text, _End);
            }
            return _Found;
        }

        /// <summary>
        /// Index of the first character that ends a line, or the end of the text.
        /// </summary>
        private static int LineEnd(string text, int start)
        {
            int _Break = text.IndexOfAny(LineBreaks, start);
            return _Break >= 0 ? _Break : text.Length;
        }

        /// <summary>
        /// Start of the line after the break at <paramref name="end"/>, so \r\n is one break.
        /// </summary>
        private static int NextLine(string text, int end)
        {
            if (end >= text.Length) return text.Length + 1;
            // \r\n is one break. A lone \r or \n is one break each, and \n\r counts as two.
            bool _Double = text[end] == '\r' && end + 1 < text.Length && text[end + 1] == '\n';
            return end + (_Double ? 2 : 1);
        }

        /// <summary>
        /// The line, trimmed, and cut to what a list box can show. Where the query is in a long
        /// line, the cut is centred on it so the reason for the hit is what is shown.
        /// </summary>
        public static string Snippet(string line, FindQuery query)
        {
            string _Line = line.Trim();
            if (_Line.Length <= SnippetChars) return _Line;

            // If the first word is not found, the cut starts at the front.
            int _Around = Math.Max(0, query.FirstAt(_Line));
            // The window starts a third of its width before the hit, clamped to fit. For a
            // 300-character line with the hit at 200, From is min(180, 160). Characters 160 to 279
            // are shown, with "..." on both sides.
            int _From = Math.Min(_Line.Length - SnippetChars, Math.Max(0, _Around - SnippetChars / 3));
            string _Cut = _Line.Substring(_From, SnippetChars);
            // Each side is marked only if it was cut there, so a snippet can be up to 126
            // characters.
            return (_From > 0 ? Cut : "") + _Cut + (_From + SnippetChars < _Line.Length ? Cut : "");
        }
    }
}
