/*
 * Scans the text left to right in one pass and produces tokens with their start offsets for the
 * boolean Parser. Keywords are matched in any case and stored in lower case, so "AND" and "and"
 * give the same symbol.
 */
using System.Collections.Generic;

namespace BooleanLogicParser
{
    /// <summary>
    /// Splits an expression into parentheses, the keywords and/or/not/true/false (any case) and
    /// variable names (any other run of characters up to white space or a parenthesis, kept as
    /// written).
    /// </summary>
    public class Tokenizer
    {
        private readonly string _text;

        public Tokenizer(string text)
        {
            _text = text;
        }

        public IEnumerable<Token> Tokenize()
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < _text.Length)
            {
                char c = _text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                int start = i;
                // A parenthesis is always a token of its own; any other word runs until white
                // space or a parenthesis, so "a(b" gives "a", "(", "b".
                if (c == '(' || c == ')')
                {
                    i++;
                }
                else
                {
                    while (i < _text.Length && !char.IsWhiteSpace(_text[i]) && _text[i] != '(' && _text[i] != ')') i++;
                }
                string word = _text.Substring(start, i - start);
                Token token;
                switch (word.ToLowerInvariant())
                {
                    case "(": case ")": case "and": case "or": case "not":
                        token = new SymbolToken(word.ToLowerInvariant());
                        break;
                    case "true":
                        token = new TrueToken();
                        break;
                    case "false":
                        token = new FalseToken();
                        break;
                    default:
                        // Any unrecognized word, including a symbol such as "&&", becomes a
                        // variable whose Value starts as false.
                        token = new VariableToken(word);
                        break;
                }
                // The offset of the token's first character, which Parser's error messages report.
                token.Position = start;
                tokens.Add(token);
            }
            return tokens;
        }
    }
}
