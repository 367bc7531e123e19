/*
 * A plain width and height pair used for design and window sizes.
 */
namespace JaltaBex
{
	public struct JaltaBexSize
	{
		public float width;
		public float height;

		public JaltaBexSize (float w, float h)
		{
			width = w;
			height = h;
		}
	}
}
