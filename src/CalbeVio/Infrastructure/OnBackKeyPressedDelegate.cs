/*
 * Declares the parameterless callback for back-key presses.
 */
namespace CalbeVio.Infrastructure
{
	public delegate void OnBackKeyPressedDelegate();
}
