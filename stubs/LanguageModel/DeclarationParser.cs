// Part of the host stand-in: a small parser of declaration texts (POU header, EXTENDS, attribute pragmas, VAR blocks).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace _3S.CoDeSys.Core.LanguageModel
{
    /// <summary>What a declaration text declares: the unit's kind, name, base, attributes and variables.</summary>
    public class ParsedDeclaration
    {
        public Operator Kind { get; set; }
        public string Name { get; set; }
        public string BaseName { get; set; }
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<ParsedVariable> Variables { get; } = new List<ParsedVariable>();
    }

    /// <summary>One declared variable: `name : TYPE [(FB_init arguments)] [:= initial value];`.</summary>
    public class ParsedVariable
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Initial { get; set; }
    }

    public static class DeclarationParser
    {
        /// <summary>
        /// Only PROGRAM, FUNCTION_BLOCK, FUNCTION and INTERFACE headers are recognised here. A
        /// METHOD, PROPERTY or TYPE text has no match and falls through to the GVL branch.
        /// </summary>
        static readonly Regex s_header = new Regex(@"^\s*(PROGRAM|FUNCTION_BLOCK|FUNCTION|INTERFACE)\s+(?:(?:PUBLIC|PRIVATE|INTERNAL|PROTECTED|ABSTRACT|FINAL)\s+)*([A-Za-z_][\w\.]*)", RegexOptions.IgnoreCase);
        static readonly Regex s_extends = new Regex(@"\bEXTENDS\s+([A-Za-z_][\w\.]*)", RegexOptions.IgnoreCase);
        static readonly Regex s_attribute = new Regex(@"\{\s*attribute\s+'([^']*)'\s*(?::=\s*'([^']*)')?\s*\}", RegexOptions.IgnoreCase);
        static readonly Regex s_varBlock = new Regex(@"\b(VAR_GLOBAL|VAR_INPUT|VAR_OUTPUT|VAR_IN_OUT|VAR_STAT|VAR_INST|VAR_TEMP|VAR)\b(.*?)\bEND_VAR\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex s_qualifiers = new Regex(@"^\s*(?:(?:CONSTANT|RETAIN|PERSISTENT)\b\s*)*", RegexOptions.IgnoreCase);

        /// <summary>Parses the text of a POU, an interface or a GVL (named stGvlName, since a GVL's text carries no name).</summary>
        public static ParsedDeclaration Parse(string stText, string stGvlName)
        {
            var result = new ParsedDeclaration();
            string stCode = RemoveComments(stText ?? string.Empty);
            Match firstBlock = s_varBlock.Match(stCode);
            string stHead = stCode.Substring(0, firstBlock.Success ? firstBlock.Index : stCode.Length);

            Match header = s_header.Match(s_attribute.Replace(stHead, " "));
            if (header.Success)
            {
                switch (header.Groups[1].Value.ToUpperInvariant())
                {
                    case "PROGRAM": result.Kind = Operator.Program; break;
                    case "FUNCTION_BLOCK": result.Kind = Operator.FunctionBlock; break;
                    case "FUNCTION": result.Kind = Operator.Function; break;
                    default: result.Kind = Operator.Interface; break;
                }
                result.Name = header.Groups[2].Value;
                Match ext = s_extends.Match(stHead);
                if (ext.Success)
                    result.BaseName = ext.Groups[1].Value;
            }
            else
            {
                // A DUT's TYPE text lands here and is treated as a GVL. CODESYS gives data types a
                // kind of their own.
                result.Kind = Operator.GVL;
                result.Name = stGvlName;
            }
            foreach (Match m in s_attribute.Matches(stHead))
                result.Attributes[m.Groups[1].Value] = m.Groups[2].Success ? m.Groups[2].Value : string.Empty;

            foreach (Match block in s_varBlock.Matches(stCode))
            {
                string stBody = s_qualifiers.Replace(block.Groups[2].Value, string.Empty, 1);
                foreach (string stDecl in SplitTopLevel(stBody, ';'))
                    ParseVariables(s_attribute.Replace(stDecl, " "), result.Variables);
            }
            return result;
        }

        /// <summary>`a, b : TYPE(args) := init` gives one variable per name; a text with no ':' declares nothing.</summary>
        static void ParseVariables(string stDecl, List<ParsedVariable> variables)
        {
            int nColon = IndexOfTopLevel(stDecl, ":", false);
            if (nColon < 0)
                return;
            string stRest = stDecl.Substring(nColon + 1);
            string stType = stRest, stInitial = null;
            int nAssign = IndexOfTopLevel(stRest, ":=", true);
            if (nAssign >= 0)
            {
                stType = stRest.Substring(0, nAssign);
                stInitial = stRest.Substring(nAssign + 2).Trim();
            }
            stType = stType.Trim();
            // FB_init arguments follow the type in brackets; a bracket without assignments belongs to the type (STRING(16)).
            int nBracket = IndexOfTopLevel(stType, "(", false);
            if (nBracket > 0 && stType.EndsWith(")") && stType.IndexOf(":=", nBracket, StringComparison.Ordinal) > 0)
                stType = stType.Substring(0, nBracket).Trim();
            foreach (string stName in stDecl.Substring(0, nColon).Split(','))
            {
                string stVar = Regex.Replace(stName, @"\bAT\b.*$", string.Empty, RegexOptions.IgnoreCase).Trim();
                if (Regex.IsMatch(stVar, @"^[A-Za-z_]\w*$"))
                    variables.Add(new ParsedVariable { Name = stVar, Type = stType, Initial = stInitial });
            }
        }

        /// <summary>Removes // and (* *) comments, leaving string literals untouched.</summary>
        static string RemoveComments(string stText)
        {
            var sb = new StringBuilder(stText.Length);
            for (int i = 0; i < stText.Length; i++)
            {
                char c = stText[i];
                if (c == '\'' || c == '"')
                {
                    // A literal ends at the next quote of its kind. An IEC escaped quote such as
                    // $' is not skipped here as CODESYS skips it.
                    int nEnd = stText.IndexOf(c, i + 1);
                    if (nEnd < 0)
                        nEnd = stText.Length - 1;
                    sb.Append(stText, i, nEnd - i + 1);
                    i = nEnd;
                }
                else if (c == '/' && i + 1 < stText.Length && stText[i + 1] == '/')
                {
                    while (i < stText.Length && stText[i] != '\n')
                        i++;
                    sb.Append('\n');
                }
                else if (c == '(' && i + 1 < stText.Length && stText[i + 1] == '*')
                {
                    int nEnd = stText.IndexOf("*)", i + 2, StringComparison.Ordinal);
                    i = nEnd < 0 ? stText.Length : nEnd + 1;
                    sb.Append(' ');
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The first position of the token outside brackets and string literals; ":" alone does not match ":=" unless asked.</summary>
        static int IndexOfTopLevel(string st, string stToken, bool bAssignment)
        {
            int nDepth = 0;
            for (int i = 0; i < st.Length; i++)
            {
                char c = st[i];
                if (c == '\'' || c == '"')
                {
                    int nEnd = st.IndexOf(c, i + 1);
                    i = nEnd < 0 ? st.Length : nEnd;
                    continue;
                }
                if (nDepth == 0 && string.CompareOrdinal(st, i, stToken, 0, stToken.Length) == 0)
                {
                    bool bIsAssign = i + 1 < st.Length && st[i] == ':' && st[i + 1] == '=';
                    if (stToken != ":" || bAssignment || !bIsAssign)
                        return i;
                }
                if (c == '(' || c == '[')
                    nDepth++;
                else if (c == ')' || c == ']')
                    nDepth--;
            }
            return -1;
        }

        static IEnumerable<string> SplitTopLevel(string st, char separator)
        {
            int nStart = 0;
            while (nStart < st.Length)
            {
                int n = IndexOfTopLevel(st.Substring(nStart), separator.ToString(), false);
                if (n < 0)
                {
                    yield return st.Substring(nStart);
                    yield break;
                }
                yield return st.Substring(nStart, n);
                nStart += n + 1;
            }
        }
    }
}
