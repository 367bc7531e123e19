namespace JaltaBex
{
	// How a scroll layer lays out its items: RIGHT is one item per row.
	public enum JaltaBexLayoutType
	{
		RIGHT
	}
}
