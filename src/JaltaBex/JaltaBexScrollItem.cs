namespace JaltaBex
{
	// One cell of a scroll layer; its children are placed about the cell's centre.
	public class JaltaBexScrollItem : JaltaBexContainer
	{
		public int id { get; set; }
	}
}
