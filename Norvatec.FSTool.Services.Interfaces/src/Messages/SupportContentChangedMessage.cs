namespace Norvatec.FSTool.Services.Interfaces.Messages
{
	/// <summary>
	/// Defines the support content changed event args.
	/// </summary>
	public class SupportContentChangedMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SupportContentChangedMessage"/> class.
		/// </summary>
		/// <param name="area1Url">The area1 URL.</param>
		/// <param name="area2Url">The area2 URL.</param>
		/// <param name="area2FlashUrl">The area2 Flash URL.</param>
		public SupportContentChangedMessage(string area1Url, string area2Url, string area2FlashUrl)
		{
			this.Area1Url = area1Url;
			this.Area2Url = area2Url;
			this.Area2FlashUrl = area2FlashUrl;
		}

		/// <summary>
		/// Gets or sets the area1 URL.
		/// </summary>
		/// <value>
		/// The area1 URL.
		/// </value>
		public string Area1Url { get; set; }

		/// <summary>
		/// Gets or sets the area2 URL.
		/// </summary>
		/// <value>
		/// The area2 URL.
		/// </value>
		public string Area2Url { get; set; }

		/// <summary>
		/// Gets or sets the flash area2 URL.
		/// </summary>
		/// <value>
		/// The flash area2 URL.
		/// </value>
		public string Area2FlashUrl { get; set; }

		/// <summary>
		/// Converts to string.
		/// </summary>
		/// <returns>Returns a string.</returns>
		public override string ToString()
		{
			return string.Format("Area1Uri: {0}, Area2Uri: {1}, Area2FlashUri: {2}", this.Area1Url, this.Area2Url, this.Area2FlashUrl);
		}
	}
}
