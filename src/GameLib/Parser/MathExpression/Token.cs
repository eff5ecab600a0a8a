/*
 * Holds one token's type and text for the expression parser; ToString shows both, e.g. "Operator:
 * +".
 */
namespace GameLib.Parser.MathExpression {
    internal class Token {
        public readonly TokenType Type;
        public string Value;

        public Token(TokenType type, string value) {
            Type = type;
            Value = value;
        }

        public override string ToString() {
            return Type + ": " + Value;
        }
    }
}
