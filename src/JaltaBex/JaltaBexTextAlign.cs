namespace JaltaBex
{
	// The game's files spell the same alignments in several ways.
	public enum JaltaBexTextAlign
	{
		JaltaBexTextAlignCenter,
		Center = JaltaBexTextAlignCenter,
		LEFT,
		START = LEFT,
		TEXT_ALIGN_RIGHT
	}
}
