// Billing stand-in: no app store is reached, so every product answers not purchased.
public static class Store
{
	public static bool IsPurchased(string productId) => false;
}
