using System;

using UnityEngine;

namespace Soomla.Store.Example
{
	/// <summary>
	/// Initializes the in-app store with the game's store assets.
	/// </summary>
	public class InAppScript : MonoBehaviour
	{
		/// <summary>
		/// Store initialization must come before the purchase loop, since the loop reads
		/// StoreInfo.Goods; a purchase that throws is only logged, so the remaining goods are still
		/// attempted.
		/// </summary>
		void Start()
		{
			/* Initializes the store. Starts the SOOMLA inner mechanism. */
			SoomlaStore.Initialize(new EuroShogiAssets());
			
			/* Buys 1 of each virtual good, just as a demonstration. */
			foreach(VirtualGood v in StoreInfo.Goods){
				Debug.Log("SOOMLA/UNITY wants to buy: " + v.Name);
				try{
					StoreInventory.BuyItem(v.ItemId);
				}catch(Exception e){
					Debug.LogError("SOOMLA/UNITY " + e.Message);
				}
			}
		}
		
		public void onSoomlaStoreInitialized(){
		
		}
	}
}
