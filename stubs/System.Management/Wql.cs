// Stands in for WMI's WQL query parser, the subset the parts send:
//   SELECT * FROM Class [WHERE term AND term ...]
//     term: [NOT] Prop = literal | [NOT] Prop LIKE 'pattern' | Prop IS [NOT] NULL
//   ASSOCIATORS OF {Class.Key=value} WHERE ResultClass = Class
// Keywords and names are case-insensitive, so are string comparisons; literals are numbers,
// TRUE/FALSE and '…' or "…" strings with \\ and \' (\") escapes.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Parses a WQL query string into a class name, an optional source object path and a list of
    /// terms, using one shared token list and a cursor that moves forward. Any token that does not
    /// fit, or any token left over, throws a ManagementException with InvalidQuery. Matches then
    /// requires every term to hold for an instance. A property the instance lacks makes its term
    /// false before NOT is applied, so "NOT Prop = 1" matches such an instance. ValueOf and
    /// ObjectPath let callers read key values from a query or from an object path.
    /// </summary>
    internal sealed class Wql
    {
        private sealed class Term
        {
            public string Prop;
            public string Op;
            public object Literal;
            public bool Not;
        }

        public string Class;
        /// <summary>The object path of an ASSOCIATORS OF query.</summary>
        public string SourcePath;
        private readonly List<Term> _terms = new List<Term>();
        private readonly List<object> _tokens = new List<object>();
        private int _at;

        private static ManagementException Invalid()
        {
            return new ManagementException(ManagementStatus.InvalidQuery, "Invalid query ");
        }

        public static Wql Parse(string text)
        {
            Wql q = new Wql();
            q.Tokenize(text);
            if (q.Word("SELECT"))
            {
                q.Expect("*");
                q.ExpectWord("FROM");
                q.Class = q.Name();
                if (q.Word("WHERE"))
                {
                    do
                    {
                        q._terms.Add(q.ParseTerm());
                    }
                    while (q.Word("AND"));
                }
            }
            else if (q.Word("ASSOCIATORS"))
            {
                q.ExpectWord("OF");
                Braced source = q.Next() as Braced;
                if (source == null)
                {
                    throw Invalid();
                }
                q.SourcePath = source.Text;
                // Here WHERE is required and only ResultClass is accepted. Real WQL makes the
                // WHERE clause of ASSOCIATORS OF optional and also accepts AssocClass, Role,
                // ResultRole, ClassDefsOnly and other keywords.
                q.ExpectWord("WHERE");
                q.ExpectWord("ResultClass");
                q.Expect("=");
                q.Class = q.Name();
            }
            if (q.Class == null || q._at != q._tokens.Count)
            {
                throw Invalid();
            }
            return q;
        }

        private Term ParseTerm()
        {
            Term t = new Term { Not = Word("NOT") };
            t.Prop = Name();
            if (Word("IS"))
            {
                t.Op = "null";
                t.Not ^= Word("NOT");
                ExpectWord("NULL");
            }
            else if (Word("LIKE"))
            {
                t.Op = "like";
                t.Literal = Next() as string;
                if (t.Literal == null)
                {
                    throw Invalid();
                }
            }
            else
            {
                Expect("=");
                t.Op = "=";
                t.Literal = Literal();
            }
            return t;
        }

        public bool Matches(Instance i)
        {
            foreach (Term t in _terms)
            {
                bool r = false;
                if (i.Has(t.Prop))
                {
                    object v = i[t.Prop];
                    if (t.Op == "null")
                    {
                        r = v == null;
                    }
                    else if (t.Op == "like")
                    {
                        r = v != null && Like(Convert.ToString(v, CultureInfo.InvariantCulture), (string)t.Literal);
                    }
                    else
                    {
                        r = Equal(v, t.Literal);
                    }
                }
                if (r == t.Not)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The literal of the first "Prop = literal" term, or null.</summary>
        public object ValueOf(string prop)
        {
            Term t = _terms.FirstOrDefault(x => x.Op == "=" && string.Equals(x.Prop, prop, StringComparison.OrdinalIgnoreCase));
            return t == null ? null : t.Literal;
        }

        /// <summary>A value against a literal: strings ignoring case, numbers and booleans by value.</summary>
        public static bool Equal(object v, object literal)
        {
            if (v == null || literal == null || v is Array)
            {
                return false;
            }
            if (v is string)
            {
                return string.Equals((string)v, Convert.ToString(literal, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            }
            try
            {
                if (v is bool)
                {
                    return (bool)v == (literal is string ? bool.Parse((string)literal) : Convert.ToDecimal(literal, CultureInfo.InvariantCulture) != 0);
                }
                return Convert.ToDecimal(v) == Convert.ToDecimal(literal is bool ? ((bool)literal ? 1 : 0) : literal, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static bool Like(string value, string pattern)
        {
            // In this stub only % and _ act as wildcards, and [ and ] match themselves. Real WQL
            // LIKE also treats [...] as a character range and ^ inside it as negation.
            string re = "^" + string.Concat(pattern.Select(c => c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()))) + "$";
            return Regex.IsMatch(value, re, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>"Class.Key=value" (the value quoted or a number), or "Class" alone.</summary>
        public static void ObjectPath(string path, out string cls, out string key, out object value)
        {
            Wql q = new Wql();
            q.Tokenize(path);
            cls = q.Name();
            key = null;
            value = null;
            if (q.Next() as string == ".")
            {
                key = q.Name();
                q.Expect("=");
                value = q.Literal();
            }
        }

        private sealed class Braced
        {
            public string Text;
        }

        private sealed class Quoted
        {
            public string Text;
        }

        private void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '{')
                {
                    int end = s.IndexOf('}', i);
                    if (end < 0)
                    {
                        throw Invalid();
                    }
                    _tokens.Add(new Braced { Text = s.Substring(i + 1, end - i - 1).Trim() });
                    i = end + 1;
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (i++; i < s.Length && s[i] != c; i++)
                    {
                        if (s[i] == '\\' && i + 1 < s.Length)
                        {
                            i++;
                        }
                        sb.Append(s[i]);
                    }
                    if (i >= s.Length)
                    {
                        throw Invalid();
                    }
                    i++;
                    _tokens.Add(new Quoted { Text = sb.ToString() });
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '-')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || (s[i] == '-' && i == start)))
                    {
                        i++;
                    }
                    _tokens.Add(s.Substring(start, i - start));
                }
                else
                {
                    _tokens.Add(c.ToString());
                    i++;
                }
            }
        }

        private object Next()
        {
            if (_at >= _tokens.Count)
            {
                throw Invalid();
            }
            object t = _tokens[_at++];
            return t is Quoted ? ((Quoted)t).Text : t;
        }

        private bool Word(string w)
        {
            if (_at < _tokens.Count && _tokens[_at] is string && string.Equals((string)_tokens[_at], w, StringComparison.OrdinalIgnoreCase))
            {
                _at++;
                return true;
            }
            return false;
        }

        private void ExpectWord(string w)
        {
            if (!Word(w))
            {
                throw Invalid();
            }
        }

        private void Expect(string symbol)
        {
            if (Next() as string != symbol)
            {
                throw Invalid();
            }
        }

        private string Name()
        {
            if (_at >= _tokens.Count || !(_tokens[_at] is string) || !Regex.IsMatch((string)_tokens[_at], "^[A-Za-z_]"))
            {
                throw Invalid();
            }
            return (string)_tokens[_at++];
        }

        /// <summary>A quoted string, a number or TRUE/FALSE.</summary>
        private object Literal()
        {
            bool quoted = _at < _tokens.Count && _tokens[_at] is Quoted;
            object t = Next();
            if (quoted)
            {
                return t;
            }
            string w = t as string;
            decimal d;
            if (w != null && (string.Equals(w, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(w, "false", StringComparison.OrdinalIgnoreCase)))
            {
                return bool.Parse(w);
            }
            if (w != null && decimal.TryParse(w, NumberStyles.Integer, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            throw Invalid();
        }
    }
}
