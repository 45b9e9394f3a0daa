/*
 * Rewrites a table's text columns in place and builds a new text column from an existing text,
 * number or date column by ordered rules. Ae8jX7qX walks the chosen columns row by row and
 * rewrites cells in the column arrays of Aex1xZK, using the first of plainText, wildcard or regex
 * that is set; its case-insensitive plain mode relies on FindOccurrences and its wildcard mode on
 * MatchesWildcard. AeQGwy finds the source column by name in Aejk8zw and passes addColumn a new
 * array of null cells. For each row it then stores the result of the first rule that applies, or a
 * default. Row counts come from Ae2xw3gb and column types from Ae3xzj4x; both public methods
 * return the same table, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Tests whether the whole text, not a part of it, matches a pattern where '?' stands for
        /// one character and '*' for any run, using an explicit stack of (text position, pattern
        /// position) states instead of recursion. Each stacked state points at a '*' or at the
        /// pattern's end. Popping one tries every place the star could stop, matches the literal
        /// segment after it, and pushes the state that segment reaches. The matched table marks
        /// states already pushed, so each is pushed at most once and the stacks, sized to the
        /// number of possible states, cannot overflow.
        /// </summary>
        private bool MatchesWildcard(string text, string wildcardPattern, StringComparison sc)
        {
            char[] value = text.ToCharArray();
            char[] pattern = wildcardPattern.ToCharArray();
            // Case is folded only for CurrentCultureIgnoreCase, by upper-casing both strings in
            // the current culture; any other comparison value matches characters exactly.
            if (sc == StringComparison.CurrentCultureIgnoreCase)
            {
                value = text.ToUpper().ToCharArray();
                pattern = wildcardPattern.ToUpper().ToCharArray();
            } // If
            char single_wildcard = '?';
            char multiple_wildcard = '*';
            // fstab and pstab form one stack: slot k holds a state's text index and pattern index,
            // and no_memos is the index of the top slot, -1 when the stack is empty.
            int[] fstab = new int[(value.Length + 1) * (pattern.Length + 1)];
            int[] pstab = new int[fstab.Length];
            int thisMemo;
            int no_memos = -1;
            // Both sizes are one larger than the strings so that states sitting at the end of the
            // text or pattern can be marked too.
            bool[,] matched = new bool[value.Length + 1, pattern.Length + 1];
            int vi = 0;
            int pi = 0;
            // Matches the literal part before the first '*', with '?' taking any one character; it
            // stops at a '*', at the end of either string, or at a mismatch.
            while (vi < value.Length && pi < pattern.Length && (pattern[pi] != multiple_wildcard) && (value[vi] == pattern[pi] || pattern[pi] == single_wildcard))
            {
                vi++;
                pi++;
            } // While
            // A start state is pushed only if that run consumed the whole pattern or stopped at a
            // '*'; a mismatch before any star leaves the stack empty and the result false. The
            // short-circuit keeps pattern[pi] from being read when pi is already past the end.
            if ((pi == pattern.Length) || (pattern[pi] == multiple_wildcard))
            {
                matched[vi, pi] = true;
                thisMemo = ++no_memos;
                fstab[thisMemo] = vi;
                pstab[thisMemo] = pi;
            } // If
            bool result = false;
            // Pops states until one proves a match or none remain. Example: text "report.txt" with
            // pattern "*.txt" starts at state (0,0); popping it tries index1 from 0 to 9, only
            // index1 6 matches ".txt" through to the end and pushes (10,5), and popping that
            // passes the success test.
            while (no_memos >= 0 && !result)
            {
                // Both halves of the top slot are read before the post-decrement in the next line
                // shrinks the stack.
                vi = fstab[no_memos];
                pi = pstab[no_memos--];
                // Success needs the whole text consumed and the pattern either consumed or left
                // with a single final '*', which may match nothing.
                if (vi == value.Length && (pi == pattern.Length || pi == pattern.Length - 1 && pattern[pi] == multiple_wildcard))
                {
                    result = true;
                } // If
                else
                {
                    // index1 is where the star stops: the star takes value[vi..index1) and the
                    // segment after the star is matched from index1.
                    for (int index1 = vi; index1 < value.Length; index1++)
                    {
                        int mvi = index1;
                        int mpi = pi + 1;
                        // A star at the very end of the pattern swallows all remaining text, so
                        // the next state jumps straight to both ends.
                        if (mpi == pattern.Length)
                        {
                            mvi = value.Length;
                        } // If
                        else
                        {
                            // Same literal-segment match as the prefix loop, starting just after
                            // the star.
                            while (mvi < value.Length && mpi < pattern.Length && (pattern[mpi] != multiple_wildcard) && (value[mvi] == pattern[mpi] || pattern[mpi] == single_wildcard))
                            {
                                mvi++;
                                mpi++;
                            } // While
                        } // If..else
                        // The next state is kept only if the segment reached both ends together or
                        // stopped at the next '*'; a mismatch, or text running out before a
                        // literal, drops this stopping point, and the matched check skips states
                        // already queued.
                        if (((mpi == pattern.Length && mvi == value.Length) || ((mpi < pattern.Length) && (pattern[mpi] == multiple_wildcard))) && !matched[mvi, mpi])
                        {
                            matched[mvi, mpi] = true;
                            thisMemo = ++no_memos;
                            fstab[thisMemo] = mvi;
                            pstab[thisMemo] = mpi;
                        } // If
                    } // For
                } // If..Else
            } // While
            return result;
        } // Method

        /// <summary>
        /// Replaces matching text in each listed column whose type in Ae3xzj4x is 1, writing into
        /// that column's array in Aex1xZK and returning this table. Only the first of plainText,
        /// wildcard and regex that is true is used; if none is, no cell changes. Columns of any
        /// other type are skipped without notice.
        /// </summary>
        public aeTable Ae8jX7qX(List<int> columnIndexes, bool ignoreCase, bool plainText, bool wildcard, bool regex, string find, string replacement)
        {
            // An empty or null find returns at once, which also keeps FindOccurrences from
            // receiving an empty search.
            if (String.IsNullOrEmpty(find)) return this;
            foreach (int column in columnIndexes)
            {
                if (Ae3xzj4x[column] == 1)
                {
                    string[] cells = Aex1xZK[column];
                    // comparison is read only by the wildcard branch; the plain and regex branches
                    // handle case themselves.
                    StringComparison comparison = StringComparison.CurrentCultureIgnoreCase;
                    if (!ignoreCase) comparison = StringComparison.CurrentCulture;
                    if (plainText)
                    {
                        if (ignoreCase)
                        {
                            // Case-insensitive replace: hits are found in upper-cased copies, but
                            // the output is rebuilt from the original characters so text outside
                            // the hits keeps its case. Example: cell "Cat cat", find "cat",
                            // replacement "dog" gives hits 0 and 4, and the builder makes "" +
                            // "dog" + " " + "dog" + "" = "dog dog".
                            int findLength = find.Length;
                            for (int row = 0; row < Ae2xw3gb; row++)
                            {
                                string cell = cells[row];
                                if (!String.IsNullOrEmpty(cell))
                                {
                                    char[] chars = cell.ToCharArray();
                                    List<int> hits = FindOccurrences(cell.ToUpper(), find.ToUpper());
                                    if (hits.Count > 0)
                                    {
                                        StringBuilder builder = new StringBuilder();
                                        int last = 0;
                                        for (int i = 0; i < hits.Count; i++)
                                        {
                                            // Copies the run between the previous hit's end and
                                            // this hit, then the replacement; last then moves past
                                            // the found text by the length of find.
                                            builder.Append(new string(chars, last, hits[i] - last));
                                            builder.Append(replacement);
                                            last = hits[i] + findLength;
                                        } // For
                                        // Appends the tail after the last hit, which is empty when
                                        // the cell ends with a match.
                                        builder.Append(new string(chars, last, chars.Length - last));
                                        cells[row] = builder.ToString();
                                    } // If
                                } // If
                            } // For
                        } // If
                        else
                        {
                            for (int row = 0; row < Ae2xw3gb; row++)
                            {
                                string cell = cells[row];
                                if (!String.IsNullOrEmpty(cell))
                                {
                                    // With string arguments String.Replace searches ordinally and
                                    // replaces every non-overlapping occurrence, so this path is
                                    // case-sensitive.
                                    cells[row] = cell.Replace(find, replacement);
                                } // If
                            } // For
                        } // If..else
                    } // If
                    else if (wildcard)
                    {
                        // Wildcard mode tests the whole cell and replaces the whole cell. A null
                        // cell is tested as empty, so a pattern such as "*" also fills empty and
                        // null cells.
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            string cell = cells[row] ?? String.Empty;
                            if (MatchesWildcard(cell, find, comparison))
                            {
                                // Each '*' in the replacement stands for the whole original cell.
                                // Example: cell "abc", find "a*", replacement "[*]" gives "[abc]";
                                // a replacement without '*' replaces the cell outright.
                                if (replacement.Contains('*'))
                                {
                                    cells[row] = replacement.Replace(Char.ToString('*'), cell);
                                }
                                else cells[row] = replacement;
                            } // If
                        } // For
                    }
                    else if (regex)
                    {
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            string cell = cells[row];
                            // Regex mode takes find as a .NET regular expression and replacement
                            // as a substitution pattern, so group references such as $1 work; null
                            // and empty cells are skipped.
                            if(!String.IsNullOrEmpty(cell)) cells[row] = Regex.Replace(cell, find, replacement);
                        } // For
                    } // If..else
                } // If
            } // For
            return this;
        } // Method

        /// <summary>
        /// Returns the start index of each non-overlapping occurrence of search in value, scanning
        /// left to right and resuming just past each hit. Example: value "AAAA" with search "AA"
        /// gives 0 and 2, not 1. search must be non-empty: an empty one would be found at start
        /// every time and start would never advance.
        /// </summary>
        private List<int> FindOccurrences(string value, string search)
        {
            List<int> locations = new List<int>();
            int index;
            int start = 0;
            while ((index = value.IndexOf(search, start)) != -1)
            {
                locations.Add(index);
                start = index + search.Length;
            } // While
            return locations;
        } // Method

        /// <summary>
        /// Adds a column named newColumnName whose cells come from the column named sourceColumn
        /// through an ordered list of rules, and returns this table. Each rule string is split on
        /// aeCore.Ae3kQKK into an operator name, an operand and a result text. The source type in
        /// Ae3xzj4x selects text (1), number (2) or date (3) handling. For any other type the new
        /// column is still added but gets no values, and if no column has the given name nothing is
        /// added.
        /// </summary>
        public aeTable AeQGwy(string sourceColumn, string newColumnName, string defaultValue, List<string> rules)
        {
            int sourceIndex = -1;
            int sourceType = 0;
            // Takes the first column whose name equals sourceColumn exactly; later columns with
            // the same name are never used.
            for (int column = 0; column < Aejk8zw.Count; column++)
            {
                if (Aejk8zw[column] == sourceColumn)
                {
                    sourceIndex = column;
                    sourceType = Ae3xzj4x[column];
                    break;
                } // If
            } // For
            if (sourceIndex == -1) return this;
            // Rows that end with no non-empty result or default keep the null they start with.
            string[] newColumn = new string[Ae2xw3gb];
            addColumn(newColumn, newColumnName);
            // The target is taken as the last entry of Aejk8zw after addColumn, so this depends on
            // addColumn appending the new name.
            int targetIndex = Aejk8zw.Count - 1;
            int ruleCount = rules.Count;
            if (sourceType == 1)
            {
                // Parallel arrays hold each rule's operator, operand and result text by rule
                // index.
                CommandEngine.TextRuleOperator[] operators = new CommandEngine.TextRuleOperator[ruleCount];
                string[] operands = new string[ruleCount];
                string[] results = new string[ruleCount];
                for (int index1 = 0; index1 < ruleCount; index1++)
                {
                    string rule = rules[index1] ?? String.Empty;
                    // A rule ending in a space and ♦ gets one more space before splitting;
                    // StringSplitOptions.None keeps empty parts in their positions.
                    if (rule.EndsWith(Char.ToString(' ') + "♦")) rule += " ";
                    string[] parts = rule.Split(new string[] { aeCore.Ae3kQKK }, StringSplitOptions.None);
                    // In this text branch, missing parts leave the slot at its default: the enum's
                    // default operator, or a null operand or result. A short rule string therefore
                    // does not throw here.
                    if (parts.Length >= 1) operators[index1] = CommandEngine.AeQ2wz2x(parts[0]);
                    if (parts.Length >= 2) operands[index1] = parts[1];
                    if (parts.Length >= 3) results[index1] = parts[2];
                } // For
                string[] sourceCells = Aex1xZK[sourceIndex];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    string cell = sourceCells[row];
                    string result = null;
                    // Rules are tried in list order, and empty and non-empty cells are handled by
                    // separate branches, so one rule list can route blanks on their own.
                    for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
                    {
                        string operand = operands[ruleIndex];
                        CommandEngine.TextRuleOperator op = operators[ruleIndex];
                        if (String.IsNullOrEmpty(cell))
                        {
                            // For a null or empty cell, Ae7kB8jY and Ae4xQz6b apply only when
                            // their operand is empty too, and AeXg4wV and Ae2jb1wv always apply;
                            // every other operator is passed over.
                            if (op == CommandEngine.TextRuleOperator.Ae7kB8jY || op == CommandEngine.TextRuleOperator.Ae4xQz6b)
                            {
                                if (String.IsNullOrEmpty(operand))
                                {
                                    // In these branches the loop stops on the first applicable
                                    // rule even when its result text is empty, and such a row then
                                    // falls to the default.
                                    result = results[ruleIndex];
                                    break;
                                } // If
                            }
                            else if (op == CommandEngine.TextRuleOperator.AeXg4wV || op == CommandEngine.TextRuleOperator.Ae2jb1wv)
                            {
                                result = results[ruleIndex];
                                break;
                            } // If..else
                        }
                        else
                        {
                            // For a non-empty cell, Ae6j1w1y8j and Aeq0gvQ apply to every cell.
                            // The two pairs after them apply when aeCore.AeXQ6bX(cell) is true and
                            // when it is false. None of these read the operand.
                            if (op == CommandEngine.TextRuleOperator.Ae6j1w1y8j || op == CommandEngine.TextRuleOperator.Aeq0gvQ)
                            {
                                result = results[ruleIndex];
                                break;
                            }
                            else if (op == CommandEngine.TextRuleOperator.AeJ8kW5g || op == CommandEngine.TextRuleOperator.AeqbQv)
                            {
                                // These operators stop at the first rule that matches; a rule
                                // that does not match lets the later rules be tried.
                                if (aeCore.AeXQ6bX(cell))
                                {
                                    result = results[ruleIndex];
                                    break;
                                }
                            }
                            else if (op == CommandEngine.TextRuleOperator.Ae8qYWg || op == CommandEngine.TextRuleOperator.Ae4q2zJb)
                            {
                                if (!aeCore.AeXQ6bX(cell))
                                {
                                    result = results[ruleIndex];
                                    break;
                                }
                            }
                            else if (!String.IsNullOrEmpty(operand))
                            {
                                // The remaining operators compare the cell with a non-empty
                                // operand; a rule whose operand is null or empty is skipped. Plain
                                // forms compare ordinally, and their paired forms ignore case
                                // through OrdinalIgnoreCase or, for contains, by upper-casing both
                                // strings. The negated cases match when the test fails. Example:
                                // AeJqQ8z with operand "Mr" and result "M" turns "Mr X" into "M",
                                // passes over "mr x", and Aexq3zx would match that too.
                                switch (op)
                                {
                                    case CommandEngine.TextRuleOperator.AeJqQ8z:
                                        {
                                            if (cell.StartsWith(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Aexq3zx:
                                        {
                                            if (cell.StartsWith(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Aej5bwJ:
                                        {
                                            if (cell.Contains(operand))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.AeXG4wx:
                                        {
                                            if (cell.ToUpper().Contains(operand.ToUpper()))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.AeJKW3w:
                                        {
                                            if (cell.EndsWith(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.AexbgY:
                                        {
                                            if (cell.EndsWith(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae4xQz6b:
                                        {
                                            if (cell.Equals(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae7kB8jY:
                                        {
                                            if (cell.Equals(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae5qk5kX:
                                        {
                                            if (!cell.StartsWith(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.AejJWV:
                                        {
                                            if (!cell.StartsWith(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae6qgvz:
                                        {
                                            if (!cell.Contains(operand))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.AeJWyq:
                                        {
                                            if (!cell.ToUpper().Contains(operand.ToUpper()))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae1qYWW:
                                        {
                                            if (!cell.EndsWith(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae5jb9w6g:
                                        {
                                            if (!cell.EndsWith(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae5j9jwb:
                                        {
                                            if (!cell.Equals(operand, StringComparison.Ordinal))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae8xXwv:
                                        {
                                            if (!cell.Equals(operand, StringComparison.OrdinalIgnoreCase))
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae9j5bwy:
                                    case CommandEngine.TextRuleOperator.AeQ0ywY:
                                        {
                                            // The operand is a regular expression that may match
                                            // anywhere in the cell; two operator values share the
                                            // match test and two share the no-match test.
                                            if (Regex.Match(cell, operand).Success)
                                                result = results[ruleIndex];
                                            break;
                                        }
                                    case CommandEngine.TextRuleOperator.Ae4q4gvj:
                                    case CommandEngine.TextRuleOperator.AeqQV2k:
                                        {
                                            if (!Regex.Match(cell, operand).Success)
                                                result = results[ruleIndex];
                                            break;
                                        }
                                } // Switch
                                // Unlike the branches above, a switch match whose result text is
                                // empty does not stop the search, so a later rule can still supply
                                // a value.
                                if (!String.IsNullOrEmpty(result)) break;
                            } // If.. If..else
                        } // If..Else
                    } // For
                    // The default fills only rows where no rule gave a non-empty result; an empty
                    // default leaves those rows null.
                    if (String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(defaultValue))
                    {
                        result = defaultValue;
                    } // If
                    if (!String.IsNullOrEmpty(result))
                    {
                        Aex1xZK[targetIndex][row] = result;
                    } // If
                } // For
                return this;
            } // If
            else if (sourceType == 2)
            {
                string[] results = new string[ruleCount];
                CommandEngine.NumberRuleOperator[] operators = new CommandEngine.NumberRuleOperator[ruleCount];
                double?[] operands = new double?[ruleCount];
                for (int index1 = 0; index1 < ruleCount; index1++)
                {
                    // Each number rule must split into at least three parts, because parts[1] and
                    // parts[2] are read without a length check. An operand that Double.TryParse
                    // cannot read in the current culture stays null, and that rule then never
                    // applies.
                    string rule = (rules[index1] ?? String.Empty);
                    if (rule.EndsWith(Char.ToString(' ') + "♦")) rule += " ";
                    string[] parts = rule.Split(new string[] { aeCore.Ae3kQKK }, StringSplitOptions.None);
                    string operatorName = parts[0];
                    operators[index1] = CommandEngine.Aeq4wZj(operatorName);
                    double number;
                    bool parsed = Double.TryParse(parts[1], out number);
                    if (parsed) operands[index1] = number;
                    results[index1] = parts[2];
                } // For
                // Source numbers come from AeJ6bzg, where null marks a row with no number.
                double?[] sourceValues = AeJ6bzg[sourceIndex];
                double? compareA;
                double? compareB;
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? sourceValue = sourceValues[row];
                    string result = null;
                    for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
                    {
                        double? operand = operands[ruleIndex];
                        CommandEngine.NumberRuleOperator op = operators[ruleIndex];
                        // A rule is tried only when both the cell and its operand have values, so
                        // the HasValue tests in the cases always hold. The cases test source
                        // against operand as equal (Ae7kB8jY), greater (AeJ0w6bW), at least
                        // (AeQQV0x), less (AexY5zZ), at most (AeQb5qb) and not equal (Ae8xXwv).
                        // Some cases hold the source in compareB rather than compareA. Example:
                        // source 7.5 with AeJ0w6bW, operand 5 and result "high" gives "high".
                        if (sourceValue != null && operand != null)
                        {
                            switch (op)
                            {
                                case CommandEngine.NumberRuleOperator.Ae7kB8jY:
                                    {
                                        compareA = sourceValue;
                                        compareB = operand;
                                        if (compareA.GetValueOrDefault() == compareB.GetValueOrDefault() &&
                                         compareA.HasValue == compareB.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                                case CommandEngine.NumberRuleOperator.AeJ0w6bW:
                                    {
                                        compareB = sourceValue;
                                        compareA = operand;
                                        if (compareB.GetValueOrDefault() > compareA.GetValueOrDefault() &&
                                         compareB.HasValue && compareA.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                                case CommandEngine.NumberRuleOperator.AeQQV0x:
                                    {
                                        compareA = sourceValue;
                                        compareB = operand;
                                        if (compareA.GetValueOrDefault() >= compareB.GetValueOrDefault() &&
                                         compareA.HasValue && compareB.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                                case CommandEngine.NumberRuleOperator.AexY5zZ:
                                    {
                                        compareB = sourceValue;
                                        compareA = operand;
                                        if (compareB.GetValueOrDefault() < compareA.GetValueOrDefault() &&
                                         compareB.HasValue && compareA.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                                case CommandEngine.NumberRuleOperator.AeQb5qb:
                                    {
                                        compareA = sourceValue;
                                        compareB = operand;
                                        if (compareA.GetValueOrDefault() <= compareB.GetValueOrDefault() &&
                                         compareA.HasValue && compareB.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                                case CommandEngine.NumberRuleOperator.Ae8xXwv:
                                    {
                                        compareB = sourceValue;
                                        compareA = operand;
                                        if (compareB.GetValueOrDefault() != compareA.GetValueOrDefault() ||
                                         compareB.HasValue != compareA.HasValue) result = results[ruleIndex];
                                        break;
                                    }
                            } // Switch
                            // As with text rules, only a non-empty result ends the search;
                            // otherwise later rules are tried.
                            if (!String.IsNullOrEmpty(result)) break;
                        } // If
                    } // For
                    if (String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(defaultValue))
                    {
                        result = defaultValue;
                    } // If
                    if (!String.IsNullOrEmpty(result))
                    {
                        Aex1xZK[targetIndex][row] = result;
                    } // If
                } // For
                return this;
            } // If
            else if (sourceType == 3)
            {
                string[] results = new string[ruleCount];
                CommandEngine.DateRuleOperator[] operators = new CommandEngine.DateRuleOperator[ruleCount];
                DateTime?[] operands = new DateTime?[ruleCount];
                for (int index1 = 0; index1 < ruleCount; index1++)
                {
                    // Date rules are split the same way and must also yield at least three parts;
                    // operands go through DateTime.TryParse in the current culture, and an
                    // unreadable operand stays null.
                    string rule = (rules[index1] ?? String.Empty);
                    if (rule.EndsWith(Char.ToString(' ') + "♦")) rule += " ";
                    string[] parts = rule.Split(new string[] { aeCore.Ae3kQKK }, StringSplitOptions.None);
                    string operatorName = parts[0];
                    operators[index1] = CommandEngine.AeJ3qJw(operatorName);
                    DateTime date;
                    bool parsed = DateTime.TryParse(parts[1], out date);
                    if (parsed) operands[index1] = date;
                    results[index1] = parts[2];
                } // For
                // Source dates come from Ae6xj8wV, where null marks a row with no date.
                DateTime?[] sourceValues = Ae6xj8wV[sourceIndex];
                DateTime? compareA;
                DateTime? compareB;
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? sourceValue = sourceValues[row];
                    string result = null;
                    for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
                    {
                        DateTime? operand = operands[ruleIndex];
                        CommandEngine.DateRuleOperator op = operators[ruleIndex];
                        // A row with a null date gets no rule result and falls to the default.
                        // Each comparison case skips a rule whose operand is null, then tests the
                        // source date as equal (Ae7kB8jY), not equal (Ae8xXwv), later (AeKgzV),
                        // same or later (Aejjwx), earlier (Ae4k5bjV) or same or earlier (Ae1jQZG).
                        if (sourceValue != null)
                        {
                            switch (op)
                            {
                                case CommandEngine.DateRuleOperator.Ae7kB8jY:
                                    {
                                        if (operand != null)
                                        {
                                            compareA = sourceValue;
                                            compareB = operand;
                                            if (compareA.HasValue == compareB.HasValue &&
                                             (!compareA.HasValue || compareA.GetValueOrDefault() == compareB.GetValueOrDefault()))
                                                result = results[ruleIndex];
                                        };
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.Ae8xXwv:
                                    {
                                        if (operand != null)
                                        {
                                            compareB = sourceValue;
                                            compareA = operand;
                                            if (compareB.HasValue != compareA.HasValue ||
                                             (compareB.HasValue && compareB.GetValueOrDefault() != compareA.GetValueOrDefault()))
                                                result = results[ruleIndex];
                                        }
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.AeKgzV:
                                    {
                                        if (operand != null)
                                        {
                                            compareA = sourceValue;
                                            compareB = operand;
                                            if (compareA.HasValue && compareB.HasValue &&
                                             compareA.GetValueOrDefault() > compareB.GetValueOrDefault()) result = results[ruleIndex];
                                        };
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.Aejjwx:
                                    {
                                        if (operand != null)
                                        {
                                            compareB = sourceValue;
                                            compareA = operand;
                                            if (compareB.HasValue && compareA.HasValue &&
                                             compareB.GetValueOrDefault() >= compareA.GetValueOrDefault()) result = results[ruleIndex];
                                        };
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.Ae4k5bjV:
                                    {
                                        if (operand != null)
                                        {
                                            compareA = sourceValue;
                                            compareB = operand;
                                            if (compareA.HasValue && compareB.HasValue &&
                                             compareA.GetValueOrDefault() < compareB.GetValueOrDefault()) result = results[ruleIndex];
                                        };
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.Ae1jQZG:
                                    {
                                        if (operand != null)
                                        {
                                            compareB = sourceValue;
                                            compareA = operand;
                                            if (compareB.HasValue && compareA.HasValue &&
                                             compareB.GetValueOrDefault() <= compareA.GetValueOrDefault()) result = results[ruleIndex];
                                        };
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.Ae8jKg8z:
                                    {
                                        // Ae8jKg8z and AeK1xQQ ignore both the operand and the
                                        // rule's result text: the cell becomes text computed from
                                        // the source date by an aeCore helper. Whenever that text
                                        // is non-empty, it ends the search.
                                        result = (aeCore.AeJ4qX2z(sourceValue.Value)).ToString();
                                        break;
                                    }
                                case CommandEngine.DateRuleOperator.AeK1xQQ:
                                    {
                                        // The computed value is turned into text with
                                        // aeCore.g[945] passed to ToString.
                                        result = (aeCore.Aex3yXq(sourceValue.Value)).ToString(aeCore.g[945]);
                                        break;
                                    }
                            } // Switch
                            // Only a non-empty result stops the rule loop, as in the other two
                            // branches.
                            if (!String.IsNullOrEmpty(result)) break;
                        } // If
                    } // For
                    if (String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(defaultValue))
                    {
                        result = defaultValue;
                    } // If
                    if (!String.IsNullOrEmpty(result))
                    {
                        Aex1xZK[targetIndex][row] = result;
                    } // If
                } // For
                return this;
            } // If
            // Reached only for source types other than 1, 2 and 3; the added column keeps its null
            // cells.
            return this;
        }
    }
}
