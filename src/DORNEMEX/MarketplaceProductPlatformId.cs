namespace DORNEMEX {
	/// <summary>
	/// Marketplace product platform I.
	/// </summary>
	public struct MarketplaceProductPlatformId {
		/// <summary>
		/// Each store reads only its own id; the other fields can stay empty.
		/// </summary>
		public string xb1_id;
		public string ps4_id;

		public string steam_id;
	}
}
