/*
 * Where a text's x falls: centre, left edge or right edge.
 */
namespace JaltaBex
{
	public enum JaltaBexTextAlign
	{
		CENTER,
		LEFT,
		RIGHT
	}
}
