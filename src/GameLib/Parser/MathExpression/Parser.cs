/*
 * Turns an expression string into tokens with Tokenize, and ShuntingYard puts Tokenize's output
 * into postfix order. Operators wait on a stack until an operator that binds no tighter, a closing
 * parenthesis, a comma or the end of input moves them to the output. Functions wait on the same
 * stack and are emitted right after their closing parenthesis. White space tokens match no case in
 * ShuntingYard and so never reach the output.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameLib.Parser.MathExpression {
    /// <summary>
    /// Splits an expression into tokens and puts them in postfix order (shunting-yard).
    /// </summary>
    internal class Parser {
        private const string Operators = "+-*/^";

        /// <summary>
        /// Numbers, names (a Function when "(" follows at once, else a Variable), parentheses,
        /// operators, commas and runs of white space, each as one token.
        /// </summary>
        public IEnumerable<Token> Tokenize(TextReader reader) {
            var tokens = new List<Token>();
            int position = 0;
            while (reader.Peek() != -1) {
                char c = (char)reader.Peek();
                // Each branch reads its whole token into text before the token is recorded with
                // its type.
                string text = "";
                TokenType type;
                if (char.IsWhiteSpace(c)) {
                    type = TokenType.WhiteSpace;
                    while (reader.Peek() != -1 && char.IsWhiteSpace((char)reader.Peek())) text += (char)reader.Read();
                } else if (char.IsDigit(c) || c == '.') {
                    // Digits and dots are read as one run, so both ".5" and "3." become Number
                    // tokens.
                    type = TokenType.Number;
                    while (reader.Peek() != -1 && (char.IsDigit((char)reader.Peek()) || reader.Peek() == '.')) text += (char)reader.Read();
                } else if (char.IsLetter(c) || c == '_') {
                    while (reader.Peek() != -1 && (char.IsLetterOrDigit((char)reader.Peek()) || reader.Peek() == '_')) text += (char)reader.Read();
                    // Only an immediate "(" makes a Function: "max(" is a function, while "max ("
                    // is a variable followed by white space.
                    type = reader.Peek() == '(' ? TokenType.Function : TokenType.Variable;
                } else {
                    if (c == '(' || c == ')') type = TokenType.Parenthesis;
                    else if (c == ',') type = TokenType.Comma;
                    else if (Operators.IndexOf(c) >= 0) type = TokenType.Operator;
                    else throw new FormatException(string.Format("Unexpected '{0}' at position {1}", c, position));
                    text += (char)reader.Read();
                }
                // Counts the characters consumed so far, so an error reports the bad character's
                // offset; e.g. "2 $" reports position 2.
                position += text.Length;
                tokens.Add(new Token(type, text));
            }
            return tokens;
        }

        /// <summary>
        /// Postfix order: "^" binds tightest and groups to the right, then "* /", then "+ -"
        /// (to the left). White space is dropped; mismatched parentheses throw.
        /// </summary>
        public IEnumerable<Token> ShuntingYard(IEnumerable<Token> tokens) {
            var output = new List<Token>();
            var stack = new Stack<Token>();
            foreach (Token token in tokens) {
                switch (token.Type) {
                    case TokenType.Number:
                    case TokenType.Variable:
                        output.Add(token);
                        break;
                    case TokenType.Function:
                        stack.Push(token);
                        break;
                    case TokenType.Comma:
                        // A comma flushes the current argument's operators but leaves the "(" in
                        // place for the next argument.
                        PopUntilOpenParenthesis(stack, output);
                        break;
                    case TokenType.Operator:
                        // Pops operators that bind tighter, or equally tight when the incoming
                        // operator groups to the left; "^" never pops another "^", so "2^3^2"
                        // gives 2 3 2 ^ ^ while "a-b-c" gives a b - c -.
                        while (stack.Count > 0 && stack.Peek().Type == TokenType.Operator
                               && (Precedence(stack.Peek()) > Precedence(token)
                                   || Precedence(stack.Peek()) == Precedence(token) && token.Value != "^")) {
                            output.Add(stack.Pop());
                        }
                        stack.Push(token);
                        break;
                    case TokenType.Parenthesis:
                        if (token.Value == "(") {
                            stack.Push(token);
                            break;
                        }
                        // Flushes the stack down to the matching "(" and then discards it; a
                        // function just below that "(" goes out after its arguments, e.g.
                        // "max(1,2)" gives 1 2 max.
                        PopUntilOpenParenthesis(stack, output);
                        stack.Pop();
                        if (stack.Count > 0 && stack.Peek().Type == TokenType.Function) output.Add(stack.Pop());
                        break;
                }
            }
            while (stack.Count > 0) {
                // Any "(" still on the stack at the end never met its ")".
                if (stack.Peek().Type == TokenType.Parenthesis) throw new FormatException("Mismatched parentheses: '(' without ')'");
                output.Add(stack.Pop());
            }
            return output;
        }

        private static void PopUntilOpenParenthesis(Stack<Token> stack, List<Token> output) {
            while (stack.Count > 0 && stack.Peek().Type != TokenType.Parenthesis) output.Add(stack.Pop());
            if (stack.Count == 0) throw new FormatException("Mismatched parentheses: ')' or ',' without '('");
        }

        private static int Precedence(Token op) {
            // Any operator other than "^", "*" or "/" gets 1, which covers "+" and "-".
            return op.Value == "^" ? 3 : op.Value == "*" || op.Value == "/" ? 2 : 1;
        }
    }
}
