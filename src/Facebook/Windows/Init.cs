/*
 * Declares InitDelegate, a delegate type that takes no arguments and returns nothing.
 */
namespace Facebook.Windows
{
	public delegate void InitDelegate();
}
