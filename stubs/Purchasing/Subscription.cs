// Stand-in for Unity IAP's SubscriptionManager, SubscriptionInfo and Result
// (UnityEngine.Purchasing). The stand-in store sells no subscription term, so every product
// answers "not subscribed": the term is zero and ends at the purchase time read from the
// product's receipt (DateTime.MinValue when it has none).
using System;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum Result
	{
		True,
		False
	}

	public class SubscriptionManager
	{
		readonly Product mProduct;

		public SubscriptionManager(Product product, string intro_json)
		{
			mProduct = product;
		}

		public SubscriptionInfo getSubscriptionInfo()
		{
			return new SubscriptionInfo(mProduct.definition.id, PurchaseTime(mProduct.receipt));
		}

		/// <summary>The "purchaseTime" (ms, UTC) of the order inside the receipt's Payload.</summary>
		static DateTime PurchaseTime(string receipt)
		{
			string payload = Field(receipt, "Payload");
			string order = Field(payload, "json");
			if (order != null)
			{
				using (JsonDocument doc = JsonDocument.Parse(order))
				{
					if (doc.RootElement.TryGetProperty("purchaseTime", out JsonElement time) && time.TryGetInt64(out long ms))
					{
						return DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime;
					}
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>A string field of a JSON object, or null.</summary>
		static string Field(string json, string name)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String)
				{
					return value.GetString();
				}
			}
			return null;
		}
	}

	public class SubscriptionInfo
	{
		readonly string mProductId;
		readonly DateTime mPurchaseDate;
		readonly TimeSpan mPeriod = TimeSpan.Zero;

		internal SubscriptionInfo(string productId, DateTime purchaseDate)
		{
			mProductId = productId;
			mPurchaseDate = purchaseDate;
		}

		public string getProductId() { return mProductId; }
		public DateTime getPurchaseDate() { return mPurchaseDate; }
		public DateTime getExpireDate() { return mPurchaseDate + mPeriod; }
		public TimeSpan getSubscriptionPeriod() { return mPeriod; }

		public TimeSpan getRemainingTime()
		{
			TimeSpan left = getExpireDate() - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}

		public Result isSubscribed() { return getRemainingTime() > TimeSpan.Zero ? Result.True : Result.False; }
		public Result isExpired() { return isSubscribed() == Result.True ? Result.False : Result.True; }
		public Result isCancelled() { return Result.False; }
		public Result isFreeTrial() { return Result.False; }
		public Result isAutoRenewing() { return Result.False; }
	}
}
