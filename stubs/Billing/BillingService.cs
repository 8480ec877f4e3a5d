// Stands in for the store's billing service for gem packs: lists its products and answers each purchase on a later frame, unpaid unless a test sets it paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BillingProduct
{
	public string Id;
	public string Price;
	public string CurrencySymbol;

	public BillingProduct(string id, string price, string currencySymbol)
	{
		Id = id;
		Price = price;
		CurrencySymbol = currencySymbol;
	}
}

public static class BillingService
{
	static bool s_bPaid;

	public static readonly List<BillingProduct> Products = new List<BillingProduct>
	{
		new BillingProduct("gems_pack_1", "0.99", "$"),
		new BillingProduct("gems_pack_2", "4.99", "$"),
		new BillingProduct("gems_pack_3", "9.99", "$"),
		new BillingProduct("gems_pack_4", "19.99", "$")
	};

	/// <summary>Only a test's own call makes purchases paid.</summary>
	public static void SetPaidForTests(bool paid)
	{
		s_bPaid = paid;
	}

	/// <summary>Answers done(paid, productId) on a later frame; an unknown product is never paid.</summary>
	public static void Purchase(string productId, Action<bool, string> done)
	{
		Debug.Log("Billing: purchase of " + productId + " requested");
		PluginCallbackRunner.Later(() =>
		{
			bool paid = s_bPaid && Products.Exists(p => p.Id == productId);
			Debug.Log("Billing: purchase of " + productId + (paid ? " paid" : " not paid"));
			done(paid, productId);
		});
	}
}
