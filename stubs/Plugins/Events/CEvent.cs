// Stand-in for the native plugins' event object: the event's name, its data and the object that sent it.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		private readonly string m_name;
		private readonly object m_data;
		private readonly object m_dispatcher;

		public CEvent(string name, object data, object dispatcher)
		{
			m_name = name;
			m_data = data;
			m_dispatcher = dispatcher;
		}

		public string name { get { return m_name; } }

		// What the sender attached: a boxed int for a dialog answer, a BillingResult, an ISN_Result, or null.
		public object data { get { return m_data; } }

		public object dispatcher { get { return m_dispatcher; } }
	}
}
