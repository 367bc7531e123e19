namespace JaltaBex
{
	public class JaltaBexUILayer : JaltaBexContainer
	{
		// UI art is made at three times its drawn size.
		public const float UI_SCALE = 0.33333f;
	}
}
