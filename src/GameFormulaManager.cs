using System;

/// <summary>The game's formulas, by name.</summary>
public static class GameFormulaManager
{
    public enum FormulaName
    {
        RandomTaskRequirCount,
    }

    /// <summary>The result of the formula for those inputs.</summary>
    public static float GetResult(FormulaName name, float[] values)
    {
        throw new NotImplementedException();
    }
}
