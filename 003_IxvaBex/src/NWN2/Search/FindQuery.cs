using System;

namespace IxvaBex.NWN2.Search
{
    /// <summary>
    /// What a Find is being asked for. The text is split into words and every word must be in
    /// one line of what is being searched, which is what someone typing two words means.
    /// </summary>
    internal sealed class FindQuery
    {
        private static readonly char[] Spaces = { ' ', '\t', '\r', '\n' };

        private readonly string[] m_words;

        public FindQuery(string text)
        {
            // Null reads as empty, and runs of whitespace give no empty words. "  a\tb " gives "a"
            // and "b".
            m_words = (text ?? "").Split(Spaces, StringSplitOptions.RemoveEmptyEntries);
        }

        public bool IsEmpty
        {
            get { return m_words.Length == 0; }
        }

        /// <summary>
        /// Where the query first occurs in <paramref name="text"/>, for centring a long line.
        /// </summary>
        public int FirstAt(string text)
        {
            // Only the first word is located, ignoring case. The result is -1 if the query is
            // empty or the word is not there.
            return IsEmpty ? -1 : text.IndexOf(m_words[0], StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True if every word is somewhere in one of the fields, no matter which.
        /// </summary>
        public bool Matches(params string[] fields)
        {
            foreach (string _Word in m_words)
                if (!InAny(_Word, fields)) return false;
            // With no words this is true, so callers that must not match everything test IsEmpty
            // first.
            return true;
        }

        private static bool InAny(string word, string[] fields)
        {
            foreach (string _Field in fields)
                if (_Field != null && _Field.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }
    }
}
