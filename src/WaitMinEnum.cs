/// <summary>Ids of the "Value" table for lives (see GameValueManager).</summary>
public enum WaitMinEnum
{
    StaminaMaxCount = 11,
    StaminaCostAmount = 34,
}
