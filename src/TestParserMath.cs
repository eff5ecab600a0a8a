/*
 * Test component that, in Start, tokenizes the Expression field and logs the tokens. It then
 * converts them to postfix with the parser's ShuntingYard and logs that sequence. Finally it
 * evaluates the postfix form on integers with an operand stack and logs the value left on top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameLib.Parser.MathExpression;
using UnityEngine;

public class TestParserMath : MonoBehaviour {

    public string Expression;

    void Start() {
        using (StringReader sr = new StringReader(Expression)) {
            
            var parser = new Parser();
            var userInputTokens = parser.Tokenize(sr).ToList();
            foreach (Token item in userInputTokens) {
                Debug.Log(item);
            }
            Debug.Log("-----");
            IEnumerable<Token> postOrder=parser.ShuntingYard(userInputTokens);
            foreach (Token item in postOrder) {
                Debug.Log(item);
            }
            Debug.Log("-----");

            IEnumerable<Token> output= parser.ShuntingYard(userInputTokens);
            var operandStack = new Stack<Token>();
            Token operand1;
            Token operand2;

            foreach (Token item in output) {
                if (item.Type == TokenType.Operator) {
                    // The right operand pops first, so the postfix 8 2 / yields 8 / 2 = 4.
                    operand2 = operandStack.Pop();
                    operand1 = operandStack.Pop();
                    Token result = evaluate(item, operand1, operand2);
                    operandStack.Push(result);
                } else if(item.Type==TokenType.Number) {
                    operandStack.Push(item);
                }
            }

            Debug.Log("Result is on stack "+operandStack.Peek());
        }
    }
    Token evaluate(Token oprtr, Token operand1, Token operand2) {
        // An operator other than + - * / returns this placeholder value unchanged.
        Token evaluationResult=new Token(TokenType.Number, "numeric value");
        if (oprtr.Value=="+") {
            evaluationResult.Value = (int.Parse(operand1.Value) + int.Parse(operand2.Value)).ToString();
        } else if (oprtr.Value == "/") {
            // Integer division truncates: 7 / 2 gives 3.
            evaluationResult.Value = (int.Parse(operand1.Value) / int.Parse(operand2.Value)).ToString();
        } else if (oprtr.Value == "-") {
            evaluationResult.Value = (int.Parse(operand1.Value) - int.Parse(operand2.Value)).ToString();
        } else if (oprtr.Value == "*") {
            evaluationResult.Value = (int.Parse(operand1.Value) * int.Parse(operand2.Value)).ToString();
        }
        return evaluationResult;
    }

}
