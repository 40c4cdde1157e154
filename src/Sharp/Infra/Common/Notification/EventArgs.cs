/*
 * Event argument types: one with a title, and generic ones whose outgoing and incoming data only
 * subclasses can set.
 */
namespace Sharp.Infra.Common.Notification
{
	public class EventArgs : System.EventArgs
	{
		public string Title { get; protected set; }
	}

	public class EventArgs<TOut>
	{
        public TOut OuData { get; protected set; }
	}

    public class EventArgs<TOut, TIn> : EventArgs<TOut>
	{
        public TIn InData { get; protected set; }			
	}
}
