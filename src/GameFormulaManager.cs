using System;

/// <summary>The game's formulas, by name.</summary>
public static class GameFormulaManager
{
    public enum FormulaName
    {
        RandomTaskRequirCount,
    }

    /// <summary>
    /// The result of the formula for those inputs. RandomTaskRequirCount: values[0] is the quest
    /// tier's minimum time and values[1..] the cooking times of the quest's items; the result is
    /// how many of each item fill that time, e.g. 300 over 60 + 90 gives 2.
    /// </summary>
    public static float GetResult(FormulaName name, float[] values)
    {
        if (name == FormulaName.RandomTaskRequirCount)
        {
            float cookTime = 0;
            for (int i = 1; i < values.Length; ++i)
            {
                cookTime += values[i];
            }
            return values[0] / cookTime;
        }
        throw new ArgumentException("Unknown formula " + name);
    }
}
