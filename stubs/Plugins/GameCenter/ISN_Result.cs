// Stand-in for the iOS native plugin: whether a request succeeded.
public class ISN_Result
{
	private readonly bool m_isSucceeded;

	public ISN_Result(bool isSucceeded)
	{
		m_isSucceeded = isSucceeded;
	}

	public bool IsSucceeded { get { return m_isSucceeded; } }
}
