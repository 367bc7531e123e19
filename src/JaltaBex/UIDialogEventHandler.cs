namespace JaltaBex
{
	// Told which dialog button was pressed.
	public delegate void UIDialogEventHandler (string tag, string name);
}
