/*
 * Enumerates the seven token categories of the math expression parser.
 */
namespace GameLib.Parser.MathExpression {
    internal enum TokenType {
        Number,
        Variable,
        Function,
        Parenthesis,
        Operator,
        Comma,
        WhiteSpace
    }
}
