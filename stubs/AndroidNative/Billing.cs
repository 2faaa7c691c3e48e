// Stand-in for the Android Native plug-in's Google Play billing: AndroidInAppPurchaseManager, AndroidInventory,
// BillingResult, GoogleProductTemplate, GooglePurchaseTemplate. Nothing is ever paid: store setup and product
// details succeed (one product per row of the game's Table_Cell), every purchase fails as not paid unless a
// test called MakeNextPurchasePaid first. Answers come in the next frame (see SA_Singleton).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Google Play billing response codes.
	const int RESPONSE_OK = 0;
	const int RESPONSE_USER_CANCELED = 1;
	const int RESPONSE_ITEM_NOT_OWNED = 8;

	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };

	AndroidInventory m_inventory = new AndroidInventory();
	bool m_is_next_paid = false;
	int m_order_count = 0;

	public AndroidInventory inventory { get { return m_inventory; } }

	/// <summary>For tests only (visible to the test assembly alone): the next purchase call is paid (a success that
	/// stays in the inventory until consumed).</summary>
	internal void MakeNextPurchasePaid()
	{
		m_is_next_paid = true;
	}

	public void loadStore()
	{
		Debug.Log("[Billing] loadStore");
		Later(delegate {
			ActionBillingSetupFinished(new BillingResult(RESPONSE_OK, "Billing setup finished", null));
		});
	}

	public void retrieveProducDetails()
	{
		Debug.Log("[Billing] retrieveProducDetails");
		Later(delegate {
			TABLE.ITable<INFO.CELL, INFO.CellInfo> table = TABLE.ITable<INFO.CELL, INFO.CellInfo>.Inst;
			m_inventory.products.Clear();
			for (int i = 0; i < table.Count; ++i)
			{
				INFO.CellInfo info = table.GetByIndex(i);
				m_inventory.products.Add(new GoogleProductTemplate(info.key, info.caption, info.price, "KRW"));
			}
			ActionRetrieveProducsFinished(new BillingResult(RESPONSE_OK, m_inventory.products.Count + " products loaded", null));
		});
	}

	public void purchase(string SKU)
	{
		bool is_paid = m_is_next_paid;
		m_is_next_paid = false;
		Debug.Log("[Billing] purchase " + SKU + (is_paid ? " (paid by the test)" : ""));
		Later(delegate {
			if (is_paid)
			{
				GooglePurchaseTemplate item = new GooglePurchaseTemplate(SKU, "LOCAL." + (++m_order_count));
				m_inventory.purchases.Add(item);
				ActionProductPurchased(new BillingResult(RESPONSE_OK, "Purchased " + SKU, item));
			}
			else
			{
				ActionProductPurchased(new BillingResult(RESPONSE_USER_CANCELED, "Not paid: this store takes no payment (" + SKU + ")", null));
			}
		});
	}

	public void consume(string SKU)
	{
		Debug.Log("[Billing] consume " + SKU);
		Later(delegate {
			GooglePurchaseTemplate item = m_inventory.purchases.Find(p => p.SKU == SKU);
			if (item != null)
			{
				m_inventory.purchases.Remove(item);
				ActionProductConsumed(new BillingResult(RESPONSE_OK, "Consumed " + SKU, item));
			}
			else
			{
				ActionProductConsumed(new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Not owned: " + SKU, null));
			}
		});
	}
}

public class AndroidInventory
{
	List<GoogleProductTemplate> m_products = new List<GoogleProductTemplate>();
	List<GooglePurchaseTemplate> m_purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> products { get { return m_products; } }
	public List<GooglePurchaseTemplate> purchases { get { return m_purchases; } }

	/// <summary>The loaded details of that product, or null.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return m_products.Find(p => p.SKU == SKU);
	}
}

public class BillingResult
{
	public readonly int response;
	public readonly string message;
	public readonly GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == 0; } }
}

public class GoogleProductTemplate
{
	public readonly string SKU;
	public readonly string title;
	public readonly string price;
	public readonly string priceCurrencyCode;

	public GoogleProductTemplate(string SKU, string title, string price, string priceCurrencyCode)
	{
		this.SKU = SKU;
		this.title = title;
		this.price = price;
		this.priceCurrencyCode = priceCurrencyCode;
	}

	/// <summary>The product as the store would describe it in JSON.</summary>
	public string originalJson
	{
		get { return "{\"productId\":\"" + SKU + "\",\"title\":\"" + title + "\",\"price\":\"" + price + "\",\"price_currency_code\":\"" + priceCurrencyCode + "\"}"; }
	}
}

public class GooglePurchaseTemplate
{
	public readonly string SKU;
	public readonly string orderId;

	public GooglePurchaseTemplate(string SKU, string orderId)
	{
		this.SKU = SKU;
		this.orderId = orderId;
	}
}
