// Stands in for SQL Server's T-SQL dialect: turns the T-SQL that LINQ to SQL (SQL Server 2008 mode)
// and the code's own SQL strings emit into PostgreSQL, token by token; strings, parameter names and
// comments pass untouched. Each command text is translated once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServer
{
    public static class TSqlTranslator
    {
        /// <summary>Kind: ' ' space, '-' comment, '\'' string, '"' identifier, '@' variable, '0' number, 'w' word, 's' symbol, '(' group.</summary>
        class Node
        {
            public char Kind;
            public string Text;
            public List<Node> Items;
            public bool Is(string word) { return Kind == 'w' && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        }

        static readonly ConcurrentDictionary<string, string> cache = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// A WITH group naming only these hints is dropped, so UPDLOCK, HOLDLOCK, READPAST and
        /// NOWAIT lose the locking they have on SQL Server.
        /// </summary>
        static readonly string[] TableHints = { "NOLOCK", "READUNCOMMITTED", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "NOWAIT" };
        static readonly string[] Keywords = { "WHERE", "ORDER", "GROUP", "HAVING", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "JOIN", "UNION", "ON" };

        public static string Translate(string sql)
        {
            return cache.GetOrAdd(sql, s => Emit(Parse(Tokenize(s)), 0));
        }

        static List<Node> Tokenize(string s)
        {
            var tokens = new List<Node>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                char kind;
                string text = null;
                if (char.IsWhiteSpace(c)) { kind = ' '; while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
                else if (c == '-' && At(s, i + 1) == '-') { kind = '-'; while (i < s.Length && s[i] != '\n') i++; }
                else if (c == '/' && At(s, i + 1) == '*') { kind = '-'; i = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = i < 0 ? s.Length : i + 2; }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(s, i + 1) == '\''))
                {
                    kind = '\'';
                    if (c != '\'') start = ++i;
                    for (i++; i < s.Length; i++)
                        if (s[i] == '\'') { if (At(s, i + 1) == '\'') i++; else { i++; break; } }
                }
                else if (c == '[' || c == '"')
                {
                    kind = '"';
                    char close = c == '[' ? ']' : '"';
                    var name = new StringBuilder();
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == close) { if (At(s, i + 1) == close) i++; else { i++; break; } }
                        name.Append(s[i]);
                    }
                    text = "\"" + name.ToString().ToLowerInvariant().Replace("\"", "\"\"") + "\"";
                }
                else if (c == '@') { kind = '@'; for (i++; i < s.Length && (s[i] == '@' || IsWordChar(s[i])); i++) { } }
                else if (char.IsDigit(c)) { kind = '0'; while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++; }
                else if (IsWordChar(c)) { kind = 'w'; while (i < s.Length && IsWordChar(s[i])) i++; }
                else
                {
                    kind = 's';
                    i += i + 1 < s.Length && new[] { "<=", ">=", "<>", "!=", "::", "||" }.Contains(s.Substring(i, 2)) ? 2 : 1;
                }
                tokens.Add(new Node { Kind = kind, Text = text ?? s.Substring(start, i - start) });
            }
            return tokens;
        }

        static char At(string s, int i) { return i < s.Length ? s[i] : '\0'; }
        static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$'; }

        /// <summary>Nests the tokens between parentheses into groups.</summary>
        static List<Node> Parse(List<Node> tokens)
        {
            var stack = new Stack<List<Node>>();
            var current = new List<Node>();
            foreach (Node token in tokens)
            {
                if (token.Kind == 's' && token.Text == "(") { stack.Push(current); current = new List<Node>(); }
                else if (token.Kind == 's' && token.Text == ")" && stack.Count > 0)
                {
                    var group = new Node { Kind = '(', Items = current };
                    current = stack.Pop();
                    current.Add(group);
                }
                else current.Add(token);
            }
            while (stack.Count > 0) { var group = new Node { Kind = '(', Items = current }; current = stack.Pop(); current.Add(group); }
            return current;
        }

        static int NextCode(List<Node> items, int i)
        {
            while (i < items.Count && (items[i].Kind == ' ' || items[i].Kind == '-')) i++;
            return i;
        }

        static List<List<Node>> Arguments(Node group)
        {
            var args = new List<List<Node>> { new List<Node>() };
            foreach (Node n in group.Items)
                if (n.Kind == 's' && n.Text == ",") args.Add(new List<Node>()); else args.Last().Add(n);
            return args;
        }

        /// <summary>Translates one query level: the statements at the top, or the inside of a parenthesis.</summary>
        static string Emit(List<Node> items, int depth)
        {
            var o = new List<string>();
            string limit = null;
            int onTrueAfter = -1;
            bool orderBy = false;
            // SQL Server sorts NULL as the lowest value; PostgreSQL as the highest.
            Action nullsOrder = () =>
            {
                int last = o.FindLastIndex(t => t.Trim() != "");
                if (orderBy && last >= 0) o.Insert(last + 1, o[last].Equals("DESC", StringComparison.OrdinalIgnoreCase) ? " NULLS LAST" : " NULLS FIRST");
            };
            Action flushLimit = () =>
            {
                nullsOrder();
                orderBy = false;
                if (limit != null) { o.Add(" LIMIT " + limit); limit = null; }
            };
            for (int i = 0; i < items.Count; i++)
            {
                Node n = items[i];
                int j = NextCode(items, i + 1);
                Node next = j < items.Count ? items[j] : null;
                bool call = next != null && next.Kind == '(';
                string name = n.Kind == 'w' ? n.Text.ToUpperInvariant() : null;
                if (n.Kind == '(') o.Add("(" + Emit(n.Items, depth + 1) + ")");
                else if (n.Kind == ' ' && depth == 0 && n.Text.Count(ch => ch == '\n') >= 2 && j < items.Count && o.FindLast(t => t.Trim() != "") != ";")
                {
                    // Whitespace holding a blank line at the top level ends a statement here,
                    // though T-SQL needs no separator; statements on consecutive lines stay one
                    // text.
                    flushLimit();
                    o.Add(";" + n.Text);
                }
                else if (n.Kind == 's' && n.Text == ";") { flushLimit(); o.Add(";"); }
                else if (n.Kind == 's' && n.Text == ",") { nullsOrder(); o.Add(","); }
                else if (name == "BY" && string.Equals(o.FindLast(t => t.Trim() != ""), "ORDER", StringComparison.OrdinalIgnoreCase)) { o.Add(n.Text); orderBy = true; }
                else if (n.Kind == '@' && n.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) o.Add("lastval()");
                else if (n.Kind == '@' && n.Text.Equals("@@DATEFIRST", StringComparison.OrdinalIgnoreCase)) o.Add("7");
                else if (name == "TOP" && next != null)
                {
                    limit = next.Kind == '(' ? Emit(next.Items, depth + 1) : next.Text;
                    i = j;
                }
                else if (name == "WITH" && call && next.Items.All(t => t.Kind != 'w' && t.Kind != '"' || TableHints.Contains(t.Text.ToUpperInvariant()))) i = j;
                else if ((name == "OUTER" || name == "CROSS") && next != null && next.Is("APPLY"))
                {
                    int k = NextCode(items, j + 1);
                    // A parenthesized join tree takes no LATERAL; its own subqueries still see the left side.
                    bool subquery = k < items.Count && items[k].Kind == '(' && items[k].Items.Count > 0 && items[k].Items[NextCode(items[k].Items, 0)].Is("SELECT");
                    o.Add((name == "OUTER" ? "LEFT JOIN" : "CROSS JOIN") + (subquery ? " LATERAL" : ""));
                    i = j;
                    if (name == "OUTER")
                    {
                        int end = NextCode(items, j + 1), alias = NextCode(items, end + 1);
                        if (alias < items.Count && items[alias].Is("AS")) alias = NextCode(items, alias + 1);
                        onTrueAfter = alias < items.Count && (items[alias].Kind == '"' || items[alias].Kind == 'w' && !Keywords.Contains(items[alias].Text.ToUpperInvariant())) ? alias : end;
                    }
                }
                else if (name == "LIKE")
                {
                    // Every LIKE becomes case-insensitive ILIKE whatever the column's collation,
                    // and T-SQL bracket patterns such as [a-c] pass unchanged, so PostgreSQL
                    // matches them as plain characters.
                    int last = o.FindLastIndex(t => t.Trim() != "");
                    o.Insert(last >= 0 && o[last].Equals("NOT", StringComparison.OrdinalIgnoreCase) ? last : o.Count, "COLLATE \"default\" ");
                    o.Add("ILIKE");
                }
                else if (call && Function(name, next, depth + 1) is string translated) { o.Add(translated); i = j; }
                else o.Add(n.Text);
                if (i >= onTrueAfter && onTrueAfter >= 0) { o.Add(" ON TRUE"); onTrueAfter = -1; }
            }
            flushLimit();
            return string.Concat(o);
        }

        static string Function(string name, Node group, int depth)
        {
            List<List<Node>> args = Arguments(group);
            Func<int, string> arg = k => Emit(args[k], depth).Trim();
            switch (name)
            {
                // A third CONVERT argument, the style, is dropped, so dates and numbers are not
                // formatted as SQL Server's styles would format them.
                case "CONVERT": return "CAST(" + arg(1) + " AS " + PgType(args[0], depth) + ")";
                case "CAST":
                    int at = group.Items.FindLastIndex(t => t.Is("AS"));
                    return at < 0 ? null : "CAST(" + Emit(group.Items.GetRange(0, at), depth).Trim() + " AS " + PgType(group.Items.Skip(at + 1).ToList(), depth) + ")";
                // COALESCE takes its type from all its arguments, where ISNULL takes the first
                // one's: ISNULL of a varchar(3) column and 'abcdef' gives 'abc' on SQL Server.
                case "ISNULL": return "COALESCE(" + Emit(group.Items, depth) + ")";
                case "COUNT_BIG": return "COUNT(" + Emit(group.Items, depth) + ")";
                // PostgreSQL searches no text of a nondeterministic collation.
                case "REPLACE": return "replace((" + arg(0) + ") COLLATE \"default\", " + arg(1) + ", " + arg(2) + ")";
                case "LEN": return "length(rtrim(" + Emit(group.Items, depth) + "))";
                // LOCALTIMESTAMP is the transaction's start time, so every statement of one
                // transaction gets the same value, unlike GETDATE.
                case "GETDATE": case "SYSDATETIME": return "LOCALTIMESTAMP";
                case "GETUTCDATE": return "(now() AT TIME ZONE 'UTC')";
                case "NEWID": return "gen_random_uuid()";
                // lastval() is the last value of any sequence in the session, triggers included,
                // where SCOPE_IDENTITY keeps to the current scope.
                case "SCOPE_IDENTITY": return "lastval()";
                case "DATEDIFF": return "datediff('" + Part(args[0]) + "', " + arg(1) + ", " + arg(2) + ")";
                case "DATEADD":
                    string unit;
                    switch (Part(args[0]))
                    {
                        case "quarter": unit = "3 month"; break;
                        case "week": unit = "7 day"; break;
                        case "dayofyear": case "weekday": unit = "1 day"; break;
                        default: unit = "1 " + Part(args[0]); break;
                    }
                    return "(" + arg(2) + " + (" + arg(1) + ") * INTERVAL '" + unit + "')";
                case "DATEPART":
                    string x = arg(1);
                    switch (Part(args[0]))
                    {
                        // Sunday is 1, as under SQL Server's default DATEFIRST 7; @@DATEFIRST
                        // likewise always reads 7 here, where SQL Server follows SET DATEFIRST.
                        case "weekday": return "(CAST(EXTRACT(DOW FROM " + x + ") AS integer) + 1)";
                        case "dayofyear": return "CAST(EXTRACT(DOY FROM " + x + ") AS integer)";
                        case "millisecond": return "(CAST(floor(EXTRACT(MILLISECONDS FROM " + x + ")) AS integer) % 1000)";
                        case "week": return "(CAST(floor((EXTRACT(DOY FROM " + x + ") + EXTRACT(DOW FROM date_trunc('year', " + x + ")) - 1) / 7) AS integer) + 1)";
                        default: return "CAST(floor(EXTRACT(" + Part(args[0]).ToUpperInvariant() + " FROM " + x + ")) AS integer)";
                    }
                default: return null;
            }
        }

        /// <summary>The canonical name of a DATEPART/DATEADD/DATEDIFF date part.</summary>
        static string Part(List<Node> arg)
        {
            string p = arg.First(t => t.Kind != ' ').Text.Trim('\'', '"').ToLowerInvariant();
            switch (p)
            {
                case "yy": case "yyyy": return "year";
                case "qq": case "q": return "quarter";
                case "mm": case "m": return "month";
                case "dy": case "y": return "dayofyear";
                case "dd": case "d": return "day";
                // The ISO week parts become the plain week, so the Monday-based ISO 8601 numbering
                // of SQL Server's ISO_WEEK is not kept.
                case "wk": case "ww": case "iso_week": case "isowk": case "isoww": return "week";
                case "dw": case "w": return "weekday";
                case "hh": return "hour";
                case "mi": case "n": return "minute";
                case "ss": case "s": return "second";
                case "ms": return "millisecond";
                default: return p;
            }
        }

        static string PgType(List<Node> type, int depth)
        {
            List<Node> code = type.Where(t => t.Kind != ' ').ToList();
            string name = code[0].Text.Trim('"').ToLowerInvariant();
            string size = code.Count > 1 && code[1].Kind == '(' ? Emit(code[1].Items, depth).Trim() : null;
            switch (name)
            {
                case "int": case "integer": return "integer";
                case "bigint": return "bigint";
                case "smallint": case "tinyint": case "bit": return "smallint";
                // float(n) becomes double precision for every n, where SQL Server makes float(1)
                // to float(24) a real.
                case "float": return "double precision";
                case "real": return "real";
                case "decimal": case "numeric": return size == null ? "numeric" : "numeric(" + size + ")";
                case "money": case "smallmoney": return "numeric";
                case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
                case "date": return "date";
                case "time": return "time";
                // timestamptz keeps the instant but not the offset that datetimeoffset stores.
                case "datetimeoffset": return "timestamptz";
                case "uniqueidentifier": return "uuid";
                case "nvarchar": case "varchar":
                    // Without a length this is unbounded, where SQL Server's CAST and CONVERT to
                    // varchar or nvarchar default to 30 characters.
                    return size == null ? "varchar" : size.Equals("max", StringComparison.OrdinalIgnoreCase) ? "text" : "varchar(" + size + ")";
                case "nchar": case "char": return size == null ? "varchar" : "char(" + size + ")";
                case "ntext": case "text": case "xml": case "sysname": return "text";
                case "varbinary": case "binary": case "image": return "bytea";
                default: return Emit(type, depth).Trim();
            }
        }
    }
}
