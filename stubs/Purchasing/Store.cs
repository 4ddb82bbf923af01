// Stand-in for Unity IAP (UnityEngine.Purchasing): the builder, the module, UnityPurchasing and
// a store without billing. It initialises on a later frame with the products it was given; every
// purchase fails as unpaid on a later frame unless a test has set
// StandardPurchasingModule.TestPurchasesPay, in which case the purchase is paid with a receipt
// made from the product id and a new transaction id. No network address is contacted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		static StandardPurchasingModule sInstance;

		/// <summary>
		/// For tests only: when true, a purchase started from now on is paid (ProcessPurchase gets
		/// the product with a receipt); when false (the default), it fails as unpaid.
		/// </summary>
		public static bool TestPurchasesPay;

		public static StandardPurchasingModule Instance()
		{
			if (sInstance == null)
			{
				sInstance = new StandardPurchasingModule();
			}
			return sInstance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>Adds a product; an id added before keeps its first definition.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (products.Find(d => d.id == id) == null)
			{
				products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore store = new StandInStore(listener, builder.products);
			Engine.Later(() =>
			{
				if (store.products.all.Length == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				}
				else
				{
					Debug.Log("Purchasing stand-in: store ready with " + store.products.all.Length + " products (no billing)");
					listener.OnInitialized(store, store);
				}
			});
		}
	}

	/// <summary>The controller, extensions and Apple extension of the stand-in store.</summary>
	class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener mListener;
		readonly List<Product> mPending = new List<Product>();

		public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			mListener = listener;
			products = new ProductCollection(definitions.ConvertAll(d => new Product(d)));
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(string productId)
		{
			bool pays = StandardPurchasingModule.TestPurchasesPay;
			Debug.Log("Purchasing stand-in: purchase of " + productId + " started");
			Engine.Later(() =>
			{
				Product product = products.WithID(productId);
				if (product == null)
				{
					Debug.Log("Purchasing stand-in: " + productId + " is not a product of this store");
					mListener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
				}
				else if (!pays)
				{
					Debug.Log("Purchasing stand-in: " + productId + " not paid (this store has no billing)");
					mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
				else
				{
					product.transactionID = Guid.NewGuid().ToString("N");
					product.receipt = MakeReceipt(product, DateTime.UtcNow);
					Debug.Log("Purchasing stand-in: " + productId + " paid by the test switch, transaction " + product.transactionID);
					Deliver(product);
				}
			});
		}

		void Deliver(Product product)
		{
			if (mListener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
			{
				if (!mPending.Contains(product))
				{
					mPending.Add(product);
				}
			}
			else
			{
				mPending.Remove(product);
			}
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (mPending.Remove(product))
			{
				Debug.Log("Purchasing stand-in: purchase of " + product.definition.id + " confirmed");
			}
			else
			{
				Debug.Log("Purchasing stand-in: no pending purchase of " + product.definition.id + " to confirm");
			}
		}

		public T GetExtension<T>()
		{
			return this is T extension ? extension : default(T);
		}

		/// <summary>
		/// Hands the non-consumables and subscriptions paid in this session to ProcessPurchase
		/// again, then reports that the restore ran.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			Engine.Later(() =>
			{
				foreach (Product product in products.all)
				{
					if (product.hasReceipt && product.definition.type != ProductType.Consumable)
					{
						Deliver(product);
					}
				}
				if (callback != null)
				{
					callback(true);
				}
			});
		}

		/// <summary>
		/// A receipt in the unified layout: Store, TransactionID and a Payload whose "json" is the
		/// order (order id, package, product id, purchase time in ms) and whose "signature" is empty,
		/// since nothing here can sign.
		/// </summary>
		static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static string MakeReceipt(Product product, DateTime utcTime)
		{
			var order = new Dictionary<string, object>
			{
				{ "orderId", product.transactionID },
				{ "packageName", Application.identifier },
				{ "productId", product.definition.id },
				{ "purchaseTime", new DateTimeOffset(utcTime).ToUnixTimeMilliseconds() }
			};
			var payload = new Dictionary<string, string>
			{
				{ "json", JsonSerializer.Serialize(order, sJson) },
				{ "signature", string.Empty }
			};
			var receipt = new Dictionary<string, string>
			{
				{ "Store", GooglePlay.Name },
				{ "TransactionID", product.transactionID },
				{ "Payload", JsonSerializer.Serialize(payload, sJson) }
			};
			return JsonSerializer.Serialize(receipt, sJson);
		}
	}
}
