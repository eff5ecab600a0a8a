namespace BooleanLogicParser
{
    public abstract class Token
    {
        /// <summary>
        /// Where the token starts in the expression, for error messages.
        /// </summary>
        internal int Position;
    }

    public class TrueToken : Token
    {
        public override string ToString() { return "true"; }
    }

    public class FalseToken : Token
    {
        public override string ToString() { return "false"; }
    }

    /// <summary>
    /// A name whose Value (a TrueToken or FalseToken) is set before each Parse.
    /// </summary>
    public class VariableToken : Token
    {
        public readonly string Name;
        public Token Value = new FalseToken();

        public VariableToken(string name)
        {
            Name = name;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// "and", "or", "not", "(" or ")".
    /// </summary>
    internal class SymbolToken : Token
    {
        public readonly string Symbol;

        public SymbolToken(string symbol)
        {
            Symbol = symbol;
        }

        public override string ToString() { return Symbol; }
    }
}
