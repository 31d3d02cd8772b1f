// Stands in for the maker's IAP library (Zenmetor.IAP: IIAP, IIAPProduct, IAPAndroid). Its
// validated products are those the store stand-in (AIAP_Wrapper) listed: none, unless a test
// sets AIAP_Wrapper.TestPurchasesSucceed. Product ids are matched ignoring case.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmetor.IAP
{
	public interface IIAPProduct
	{
		string productIdentifier { get; }
		string priceAsString { get; }
		string currencyCode { get; }
	}

	public interface IIAP
	{
		IIAPProduct GetValidatedProduct(string productId);
		IEnumerable<IIAPProduct> GetValidatedProducts();
		void StartProcessing();
		void StopProcessing();
	}

	public class IAPAndroid : IIAP
	{
		class Product : IIAPProduct
		{
			public string productIdentifier { get; set; }
			public string priceAsString { get { return string.Empty; } }
			public string currencyCode { get { return string.Empty; } }
		}

		public IIAPProduct GetValidatedProduct(string productId)
		{
			return GetValidatedProducts().FirstOrDefault(p => string.Equals(p.productIdentifier, productId, StringComparison.OrdinalIgnoreCase));
		}

		public IEnumerable<IIAPProduct> GetValidatedProducts()
		{
			return AIAP_Wrapper.Instance.StoreItems.Select(id => (IIAPProduct)new Product { productIdentifier = id }).ToList();
		}

		public void StartProcessing()
		{
		}

		public void StopProcessing()
		{
		}
	}
}
