// Stand-in for ArabicSupport's ArabicFixerTool (not the real package): shapes Arabic letters into their presentation forms and orders a line for a left-to-right renderer.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixerTool
    {
        public static bool showTashkeel = true;
        public static bool useHinduNumbers;

        // Base letter -> first presentation form (isolated, then final, initial, medial) and form count.
        private static readonly Dictionary<char, (int start, int forms)> Forms = BuildForms();
        private static readonly Dictionary<char, int> LamAlef = new Dictionary<char, int>
        {
            { '\u0622', 0xFEF5 }, { '\u0623', 0xFEF7 }, { '\u0625', 0xFEF9 }, { '\u0627', 0xFEFB }
        };

        private static Dictionary<char, (int, int)> BuildForms()
        {
            var map = new Dictionary<char, (int, int)>();
            // U+0621..U+064A map in order onto U+FE80.., with 1, 2 or 4 forms each.
            const string counts = "122224242444442222444444444444444224";
            var letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
            int code = 0xFE80;
            for (int i = 0; i < letters.Length; i++)
            {
                int n = counts[i] - '0';
                map[letters[i]] = (code, n);
                code += n;
            }
            map['\u067E'] = (0xFB56, 4);
            map['\u0686'] = (0xFB7A, 4);
            map['\u0698'] = (0xFB8A, 2);
            map['\u06A9'] = (0xFB8E, 4);
            map['\u06AF'] = (0xFB92, 4);
            map['\u06CC'] = (0xFBFC, 4);
            return map;
        }

        private static bool IsTashkeel(char c) => (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
        private static bool IsArabic(char c) => (c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFEFF');
        private static bool JoinsForward(char c) => c == '\u0640' || (Forms.TryGetValue(c, out var f) && f.forms == 4);
        private static bool Joins(char c) => c == '\u0640' || (Forms.TryGetValue(c, out var f) && f.forms > 1);

        public static string FixLine(string str)
        {
            var chars = new List<char>();
            foreach (var c in str)
            {
                if (IsTashkeel(c) && !showTashkeel)
                {
                    continue;
                }
                chars.Add(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            }

            var shaped = new List<char>();
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (!Forms.TryGetValue(c, out var form))
                {
                    shaped.Add(c);
                    continue;
                }
                int p = i - 1;
                while (p >= 0 && IsTashkeel(chars[p])) p--;
                int n = i + 1;
                while (n < chars.Count && IsTashkeel(chars[n])) n++;
                bool joinPrev = p >= 0 && JoinsForward(chars[p]) && form.forms > 1;
                if (c == '\u0644' && n < chars.Count && LamAlef.TryGetValue(chars[n], out int lig))
                {
                    shaped.Add((char)(lig + (joinPrev ? 1 : 0)));
                    for (int k = i + 1; k < n; k++) shaped.Add(chars[k]);
                    i = n;
                    continue;
                }
                bool joinNext = form.forms == 4 && n < chars.Count && Joins(chars[n]);
                int offset = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
                shaped.Add((char)(form.start + offset));
            }
            return Reorder(shaped);
        }

        // Lays the line out right to left: runs of Latin letters and digits keep their order, the
        // rest is reversed by letter, keeping each letter's marks after it.
        private static string Reorder(List<char> s)
        {
            var runs = new List<string>();
            int i = 0;
            while (i < s.Count)
            {
                if (IsLtr(s[i]))
                {
                    int end = i, j = i;
                    while (j < s.Count && !(IsArabic(s[j]) && !IsDigit(s[j])))
                    {
                        if (IsLtr(s[j])) end = j;
                        j++;
                    }
                    runs.Add(new string(s.GetRange(i, end - i + 1).ToArray()));
                    i = end + 1;
                    continue;
                }
                int start = i++;
                while (i < s.Count && (IsTashkeel(s[i]) || char.GetUnicodeCategory(s[i]) == System.Globalization.UnicodeCategory.NonSpacingMark)) i++;
                var cluster = new string(s.GetRange(start, i - start).ToArray());
                runs.Add(cluster.Length == 1 ? Mirror(cluster[0]).ToString() : cluster);
            }
            var sb = new StringBuilder(s.Count);
            for (int r = runs.Count - 1; r >= 0; r--) sb.Append(runs[r]);
            return sb.ToString();
        }

        private static bool IsDigit(char c) => (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669');
        private static bool IsLtr(char c) => IsDigit(c) || (char.IsLetter(c) && !IsArabic(c));

        private static char Mirror(char c)
        {
            switch (c)
            {
                case '(': return ')';
                case ')': return '(';
                case '[': return ']';
                case ']': return '[';
                case '{': return '}';
                case '}': return '{';
                case '<': return '>';
                case '>': return '<';
                default: return c;
            }
        }
    }
}
