/*
 * Turns text into corrected Arabic lines by passing each line to ArabicFixerTool.FixLine, after
 * setting that tool's static showTashkeel and useHinduNumbers flags. Because those flags are
 * static, every call changes them for whatever runs next. The one-argument overload uses no
 * tashkeel and Hindu numbers. The rtl overload with false splits on spaces, fixes only the runs of
 * non-Latin words, and passes Latin words through unchanged.
 */
namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            return Fix(str, false, true);
        }

        public static string Fix(string str, bool rtl)
        {
            if(rtl)
            {
                return Fix(str);
            }

            // Consecutive non-Latin words collect in tempToEdit, each with a trailing space, and
            // are fixed as one piece when a Latin word ends the run; for the words [A, B, hello]
            // the result is Fix("A B ") + "hello ".
            var temp = str.Split(' ');
            var completedString = string.Empty;
            var tempToEdit = string.Empty;
            foreach (var word in temp)
            {
                // A word counts as Latin when its middle character is a letter that stays lower
                // case after ToLower; an empty word is not Latin.
                if(word.Length > 0 && char.IsLower(word.ToLower()[word.Length / 2]))
                {
                    completedString += Fix(tempToEdit) + word + " ";
                    tempToEdit = string.Empty;
                }
                else
                {
                    tempToEdit += word + " ";
                }
            }

            // Non-Latin words after the last Latin word are fixed here, keeping the trailing space
            // inside the fixed piece.
            if (tempToEdit != string.Empty)
            {
                completedString += Fix(tempToEdit);
            }

            return completedString;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            ArabicFixerTool.showTashkeel = showTashkeel;
            ArabicFixerTool.useHinduNumbers = useHinduNumbers;
            // Bare line feeds become Environment.NewLine so that the split below sees every line
            // break.
            if (str.Contains("\n"))
            {
                str = str.Replace("\n", System.Environment.NewLine);
            }
            if (str.Contains(System.Environment.NewLine))
            {
                var splitted = str.Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.None);
                if (splitted.Length == 0)
                    return ArabicFixerTool.FixLine(str);
                else if (splitted.Length == 1)
                    return ArabicFixerTool.FixLine(str);
                else
                {
                    // Each line is fixed on its own and the lines are rejoined with NewLine in
                    // their original order.
                    var fixedString = ArabicFixerTool.FixLine(splitted[0]);
                    if (splitted.Length > 1)
                    {
                        for (int i = 1; i < splitted.Length; i++)
                        {
                            fixedString += System.Environment.NewLine + ArabicFixerTool.FixLine(splitted[i]);
                        }
                    }
                    return fixedString;
                }
            }
            else
                return ArabicFixerTool.FixLine(str);
        }
    }
}
