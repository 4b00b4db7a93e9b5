/*
 * Holds one product's codes, labels, pricing and size values as public fields that callers set
 * directly.
 */
using System;

public sealed partial class ProductRecord
{
	public ProductRecord()
	{
	}

	public string Code;

	/// <summary>
	/// Created along with the record, so Options is never null on a newly constructed instance.
	/// </summary>
	public AlertData Options = new AlertData();

	public ProductRecord.Dimensions Side;

	public int Quantity;

	public string Label;

	public double Price;

	public double Height;

	public string Unit;

	/// <summary>
	/// Starts at DateTime.MinValue rather than the creation time, so a new record carries the
	/// earliest possible timestamp.
	/// </summary>
	public DateTime UpdatedAt = DateTime.MinValue;

	public double Weight;

	public double Depth;

	public string Sku;

	public double MinPrice;

	public double MaxPrice;

	public string Category;

	public string Supplier;

	public string Description;

	public string ImageUrl;

	public string Barcode;

	public double Discount;

	public double Tax;
}
