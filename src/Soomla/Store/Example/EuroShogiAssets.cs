namespace Soomla.Store.Example
{
	/// <summary>
	/// The game's store assets: the goods that InAppScript offers.
	/// </summary>
	public class EuroShogiAssets : IStoreAssets
	{
		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[] {
				new VirtualGood("No Ads", "no_ads"),
				new VirtualGood("Full Game", "full_game")
			};
		}
	}
}
