/*
 * Declares callback delegates, one taking an FBResult and one taking whether Unity is shown.
 */
using System.Runtime.CompilerServices;
namespace Facebook.Windows
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void HideUnityDelegate(bool isUnityShown);
}
