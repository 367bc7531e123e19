/*
 * A plain record for one shop entry; each field is zero or null until assigned.
 */
namespace JaltaBex
{
	public class ShopConfig
	{
		public ShopConfig ()
		{
		}

		public string name;

		public int type;

		public int cnt;

		public int price;

		public string icon;

		public int pro;

		public int mcf;

		public int mdf;

	}

}
