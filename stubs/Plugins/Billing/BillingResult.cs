// Stand-in for the Android billing plugin: the answer to a store request (response 0 is success).
public class BillingResult
{
	public const int RESPONSE_OK = 0;
	public const int RESPONSE_USER_CANCELED = 1;
	public const int RESPONSE_BILLING_UNAVAILABLE = 3;

	private readonly int m_response;
	private readonly string m_message;
	private readonly GooglePurchaseTemplate m_purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		m_response = response;
		m_message = message;
		m_purchase = purchase;
	}

	public bool isSuccess { get { return m_response == RESPONSE_OK; } }

	public int response { get { return m_response; } }

	public string message { get { return m_message; } }

	// The purchase made, on a successful purchase; null otherwise.
	public GooglePurchaseTemplate purchase { get { return m_purchase; } }
}
