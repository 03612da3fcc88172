// Stand-ins for Unity's analytics, Unity Ads, Unity IAP (billing) and Android JNI.
// Analytics records the events; a rewarded video that is shown ends as watched; the store
// initialises and every purchase fails as unpaid, unless a test's own call approves one; JNI has no
// Android to reach and throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();
		/// <summary>
		/// Nothing is returned here; Unity's CustomEvent returns an AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(name, data));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		/// <summary>
		/// Every placement is ready here, whatever its id.
		/// </summary>
		public static bool IsReady(string placementId) { return true; }
		/// <summary>Nothing is shown; the video ends as watched, in the next frame.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) Engine.NextFrame(() => options.resultCallback(ShowResult.Finished));
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string id, string store) { ids[store] = id; }
		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		/// <summary>
		/// Every product can be bought here, whatever the store reports in Unity.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IPurchasingModule { }
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store IDs are ignored here, so storeSpecificId is always the plain id, unlike
			// Unity, which uses the id given for the current store.
			products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	/// <summary>
	/// The billing stand-in: it initialises at once, and every purchase fails as unpaid. Only a test's
	/// own call to Approve completes one.
	/// </summary>
	public class UnityPurchasing : IStoreController, IExtensionProvider
	{
		public static UnityPurchasing Store { get; private set; }
		readonly IStoreListener listener;
		readonly ProductCollection collection = new ProductCollection();

		UnityPurchasing(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			collection.all.AddRange(builder.products.Select(d => new Product { definition = d }));
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store = new UnityPurchasing(listener, builder);
			listener.OnInitialized(Store, Store);
		}

		public ProductCollection products { get { return collection; } }
		public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
		/// <summary>
		/// Every extension is null here, so a call such as RestoreTransactions on IAppleExtensions
		/// throws; Unity returns the store's extension.
		/// </summary>
		public T GetExtension<T>() where T : IStoreExtension { return default(T); }

		/// <summary>For a test only: the store reports the product as paid.</summary>
		public PurchaseProcessingResult Approve(string productId)
		{
			return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = collection.WithID(productId) });
		}
	}
}

namespace UnityEngine
{
	public struct jvalue { }

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) { throw new InvalidOperationException("No Android device here"); }
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr method, jvalue[] args) { throw new InvalidOperationException("No Android device here"); }
		public static string CallStringMethod(IntPtr obj, IntPtr method, jvalue[] args) { throw new InvalidOperationException("No Android device here"); }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr cls, string name, string signature) { return GetMethodID(cls, name, signature, false); }
		public static IntPtr GetMethodID(IntPtr cls, string name, string signature, bool isStatic) { throw new InvalidOperationException("No Android device here"); }
	}

	public class AndroidJavaObject : IDisposable
	{
		public IntPtr GetRawObject() { throw new InvalidOperationException("No Android device here"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new InvalidOperationException("No Android device here"); }
		public T GetStatic<T>(string field) { throw new InvalidOperationException("No Android device here"); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Stand-in for Unity's event system object; the host passes input through Input.</summary>
	public class EventSystem : MonoBehaviour { }
}
