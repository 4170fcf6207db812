// Stand-in for the Amazon In-App Purchasing plugin's item data (AmazonItem, AmazonReceipt): plain records.
public class AmazonItem
{
	public string sku;
	public string title;
}

public class AmazonReceipt
{
	public string sku;
}
