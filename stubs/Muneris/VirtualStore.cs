// Stand-in for the Muneris virtual store (billing): every purchase answers unpaid through the
// registered callbacks' OnProductPurchaseFail. Only a test's own call (SetPaidForTest) makes it answer
// paid.
using System.Collections;
using UnityEngine;

namespace Muneris.VirtualStore
{
	public class ProductPackage
	{
		public readonly string PackageId;

		internal ProductPackage(string packageId) { PackageId = packageId; }
	}

	public class Product
	{
		public readonly string ProductId;

		internal Product(string productId) { ProductId = productId; }
	}

	// A store message, as the store's dashboard sends it: a product, a quantity and a text.
	public class ProductMessage
	{
		public readonly Product Product;
		public readonly int Quantity;
		readonly string _text;

		public ProductMessage(string productId, int quantity, string text)
		{
			Product = new Product(productId);
			Quantity = quantity;
			_text = text;
		}

		public string GetText(string defaultText) { return string.IsNullOrEmpty(_text) ? defaultText : _text; }
	}

	public class VirtualStoreException : System.Exception
	{
		internal VirtualStoreException(string message) : base(message) { }
	}

	public interface IProductMessageCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}

	public interface IProductPurchaseStatusCallback
	{
		void OnProductPurchaseComplete(ProductPackage productPackage);
		void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e);
		void OnProductPurchaseCancel(ProductPackage productPackage);
		void OnProductRestoreComplete(ArrayList productPackages);
		void OnProductRestoreFail(VirtualStoreException e);
	}

	public static class VirtualStore
	{
		static bool _paid;

		public static void SetPaidForTest(bool paid) { _paid = paid; }

		internal static void Reset() { _paid = false; }

		public static void Purchase(string packageId)
		{
			Debug.Log("Muneris store: purchase " + packageId + (_paid ? " paid" : " not paid"));
			foreach (object callback in Muneris.callbacks.ToArray())
			{
				IProductPurchaseStatusCallback status = callback as IProductPurchaseStatusCallback;
				if (status == null) continue;
				if (_paid) status.OnProductPurchaseComplete(new ProductPackage(packageId));
				else status.OnProductPurchaseFail(new ProductPackage(packageId), new VirtualStoreException("billing is not available"));
			}
		}
	}
}
