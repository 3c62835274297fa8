/*
 * A two-way option for when something does not exist: AddNew (0) or ReturnNull (1).
 */
namespace Facebook.Windows
{
	public enum IfNotExist
	{
		AddNew = 0,
		ReturnNull = 1
	}
}
