/*
 * Sent by a tab group when a tap selects a different tab.
 */
namespace JaltaBex
{
	public class JaltaBexTabGroupEvent : JaltaBexEvent
	{
		public int index { get; private set; }

		public JaltaBexTabGroupEvent (int index) : base ("tab_index_change")
		{
			this.index = index;
		}
	}
}
