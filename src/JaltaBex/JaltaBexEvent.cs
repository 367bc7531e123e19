/*
 * Carries a type string, an optional payload and the dispatcher it came from; the dispatcher fills
 * in the target only when it is left unset.
 */
namespace JaltaBex
{
	public class JaltaBexEvent
	{
		public const string TOUCH_ENDED = "touch_ended";

		public string type { get; private set; }

		public JaltaBexEventDispatcher target { get; private set; }

		public object data { get; private set; }

		public JaltaBexEvent (string type)
		{
			this.type = type;
		}

		public void setData (object data)
		{
			this.data = data;
		}

		public void setEventDispatcher (JaltaBexEventDispatcher target)
		{
			this.target = target;
		}
	}
}
