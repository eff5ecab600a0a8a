/*
 * Recursive-descent evaluator over the tokens from Tokenizer. ParseOr calls ParseAnd, which calls
 * ParseNot, so each method handles one precedence tier. All of them share the _index cursor that
 * Accept advances. Variables are read through their current Value at the moment Parse runs.
 */
using System;
using System.Collections.Generic;

namespace BooleanLogicParser
{
    /// <summary>
    /// Evaluates a token list: "not" binds tightest, then "and", then "or"; parentheses group.
    /// An empty list is true (no filter).
    /// </summary>
    public class Parser
    {
        private readonly List<Token> _tokens;
        private int _index;

        public Parser(List<Token> tokens)
        {
            _tokens = tokens;
        }

        public bool Parse()
        {
            _index = 0;
            // Checked before parsing so that an empty filter counts as true instead of failing for
            // lack of a value.
            if (_tokens.Count == 0) return true;
            bool result = ParseOr();
            // Rejects leftover tokens; e.g. "true )" stops after "true" and throws at ")".
            if (_index < _tokens.Count) throw Error("Unexpected");
            return result;
        }

        private bool ParseOr()
        {
            // Operands after "or" are still parsed when result is already true, since |= evaluates
            // its right side, so a syntax error later in the expression still throws.
            bool result = ParseAnd();
            while (Accept("or")) result |= ParseAnd();
            return result;
        }

        private bool ParseAnd()
        {
            bool result = ParseNot();
            while (Accept("and")) result &= ParseNot();
            return result;
        }

        private bool ParseNot()
        {
            // Recursing lets "not" stack, so "not not x" equals x.
            if (Accept("not")) return !ParseNot();
            if (Accept("("))
            {
                bool result = ParseOr();
                if (!Accept(")")) throw Error("Expected ')' instead of");
                return result;
            }
            Token token = _index < _tokens.Count ? _tokens[_index] : null;
            Token value = token is VariableToken variable ? variable.Value : token;
            if (!(value is TrueToken) && !(value is FalseToken)) throw Error("Expected a value instead of");
            _index++;
            return value is TrueToken;
        }

        private bool Accept(string symbol)
        {
            if (_index < _tokens.Count && _tokens[_index] is SymbolToken s && s.Symbol == symbol)
            {
                _index++;
                return true;
            }
            return false;
        }

        private FormatException Error(string what)
        {
            return new FormatException(_index < _tokens.Count
                ? string.Format("{0} '{1}' at position {2}", what, _tokens[_index], _tokens[_index].Position)
                : what + " the end of the expression");
        }
    }
}
