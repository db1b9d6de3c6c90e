// Stand-in for the native plugins' event object: its data and the object that sent it.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		private readonly object m_data;
		private readonly object m_dispatcher;

		public CEvent(object data, object dispatcher)
		{
			m_data = data;
			m_dispatcher = dispatcher;
		}

		// What the sender attached: a boxed int for a dialog answer, a BillingResult, an ISN_Result, or null.
		public object data { get { return m_data; } }

		public object dispatcher { get { return m_dispatcher; } }
	}
}
