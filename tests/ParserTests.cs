/*
 * Tests two expression parsers. The boolean parser tokenizes text, binds each variable token to a
 * true or false token, and parses the list to a bool. The math parser's tokens go through a
 * shunting-yard step and are joined as postfix text. Eval and Postfix drive the two parsers, and
 * the tests compare their results or their exception messages.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using B = BooleanLogicParser;
using M = GameLib.Parser.MathExpression;

namespace Game.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Overwrites the Value of every VariableToken in place: TrueToken if its name is in
        /// trueNames, otherwise FalseToken. Unlisted names therefore count as false, and the same
        /// list can be evaluated again with new values.
        /// </summary>
        private static bool Eval(System.Collections.Generic.List<B.Token> tokens, params string[] trueNames)
        {
            foreach (var v in tokens.OfType<B.VariableToken>())
                v.Value = trueNames.Contains(v.Name) ? new B.TrueToken() : (B.Token)new B.FalseToken();
            return new B.Parser(tokens).Parse();
        }

        private static bool Eval(string expression, params string[] trueNames)
        {
            return Eval(new B.Tokenizer(expression).Tokenize().ToList(), trueNames);
        }

        /// <summary>
        /// With only a true, "a or b and c" gives a or (false and false), which is true, because
        /// and binds tighter. The brackets in "(a or b) and c" make it true and false, which is
        /// false. "True" must be read as a literal, since a variable named True would be false
        /// here.
        /// </summary>
        [Theory]
        [InlineData("a or b and c", true, "a")]
        [InlineData("not a or b", true, "a", "b")]
        [InlineData("(a or b) and c", false, "a")]
        [InlineData("not (a AND b) and True", true, "a")]
        [InlineData("Forest and not (x or false)", true, "Forest")]
        public void Boolean_PrecedenceAndGrouping(string expression, bool expected, params string[] trueNames)
        {
            Assert.Equal(expected, Eval(expression, trueNames));
        }

        [Fact]
        public void Boolean_TokenListReusedWithNewValues()
        {
            // Each call replaces every value, so b being true in the second call does not carry
            // into the third.
            var tokens = new B.Tokenizer("a and not b").Tokenize().ToList();
            Assert.True(Eval(tokens, "a"));
            Assert.False(Eval(tokens, "a", "b"));
            Assert.True(Eval(tokens, "a"));
        }

        /// <summary>
        /// Messages must say where parsing failed: the stray second variable at character 2, the
        /// unclosed group at the end, and the leading "or" at 0.
        /// </summary>
        [Theory]
        [InlineData("a b", "position 2")]
        [InlineData("a and (b or c", "end")]
        [InlineData("or a", "position 0")]
        public void Boolean_MalformedSaysWhere(string expression, string where)
        {
            Assert.Contains(where, Assert.Throws<FormatException>(() => Eval(expression)).Message);
        }

        /// <summary>
        /// Reads the text through a StringReader and joins each output token's Value with single
        /// spaces.
        /// </summary>
        private static string Postfix(string expression)
        {
            var parser = new M.Parser();
            var tokens = parser.Tokenize(new StringReader(expression)).ToList();
            return string.Join(" ", parser.ShuntingYard(tokens).Select(t => t.Value));
        }

        /// <summary>
        /// ^ groups right to left ("2 3 ^ ^"), while - groups left to right ("10 2 - … -"). max
        /// appears after its arguments, and the comma leaves no token.
        /// </summary>
        [Theory]
        [InlineData("3 + 4 * 2 / ( 1 - 5 ) ^ 2 ^ 3", "3 4 2 * 1 5 - 2 3 ^ ^ / +")]
        [InlineData("10-2-3*x", "10 2 - 3 x * -")]
        [InlineData("max(1, 2 ^ y) / 4", "1 2 y ^ max 4 /")]
        public void Math_ShuntingYardPostfix(string expression, string expected)
        {
            Assert.Equal(expected, Postfix(expression));
        }

        /// <summary>
        /// An unclosed opening bracket and a stray closing bracket both throw FormatException
        /// mentioning "Mismatched".
        /// </summary>
        [Theory]
        [InlineData("(1 + 2")]
        [InlineData("1 + 2)")]
        public void Math_MismatchedParenthesisThrows(string expression)
        {
            Assert.Contains("Mismatched", Assert.Throws<FormatException>(() => Postfix(expression)).Message);
        }
    }
}
