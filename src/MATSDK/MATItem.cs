/*
 * Value type describing one purchased item with a name, an optional price, quantity and revenue,
 * and five free-text attributes.
 */
namespace MATSDK
{
	public struct MATItem
	{
		public string name;
		public double? unitPrice;
		public int? quantity;
		public double? revenue;
		public string attribute1;
		public string attribute2;
		public string attribute3;
		public string attribute4;
		public string attribute5;

		/// <summary>
		/// Every field but the name starts as null.
		/// </summary>
		public MATItem(string name)
		{
			this.name = name;
			
			unitPrice = quantity = null;
			revenue = null;
			attribute1 = attribute2 = attribute3 = attribute4 = attribute5 = null;
		}
	}
}
