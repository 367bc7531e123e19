// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which the game only names in using lines.
namespace Microsoft.Xna.Framework.GamerServices
{
	internal static class GamerServicesPlaceholder
	{
	}
}
