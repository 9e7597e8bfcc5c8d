/*
 * How a number is shown as an expression; see Script_Game_BaseLogic.GetEquationOfInteger.
 */
public enum Operation
{
    None,
    Addition,
    Subtraction,
    Multiplication,
    Division,
}
