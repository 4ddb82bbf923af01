using System.Collections.Generic;

/// <summary>A purchase in progress, kept in the player's save until its receipt is verified.</summary>
public class IAPData
{
    public enum IAPState
    {
        BeginPurchase,
        FinishPurchase,
        BeginVerify,
        DelayPurchase,
        Verified,
        Failed,
        End,
    }

    public string Receipt { get; set; }
    /// <summary>Store product id.</summary>
    public string ItemID { get; set; }
    public IAPState State { get; set; }
    /// <summary>Ticks of the verification, -1 before it.</summary>
    public long Ticks { get; set; }
    /// <summary>The store's receipt fields, sent for verification.</summary>
    public Dictionary<string, string> tokens { get; set; }

    public IAPData()
    {
    }

    public IAPData(string receipt, string itemId, IAPState state, long ticks, Dictionary<string, string> tokens)
    {
        Receipt = receipt;
        ItemID = itemId;
        State = state;
        Ticks = ticks;
        this.tokens = tokens;
    }
}
