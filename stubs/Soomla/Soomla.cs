// A plain stand-in for the Soomla store plug-in and its billing service, which no registry reachable
// here serves: only what InAppScript calls. The billing service answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public class VirtualGood
	{
		public string Name;
		public string ItemId;

		public VirtualGood(string name, string itemId)
		{
			Name = name;
			ItemId = itemId;
		}
	}

	public static class StoreInfo
	{
		public static List<VirtualGood> Goods = new List<VirtualGood>();
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Goods = new List<VirtualGood>(storeAssets.GetGoods());
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("no virtual item with id " + itemId) { }
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			VirtualGood good = StoreInfo.Goods.Find(g => g.ItemId == itemId) ?? throw new VirtualItemNotFoundException(itemId);
			throw new InvalidOperationException("the billing service did not take payment for " + good.Name);
		}
	}
}
