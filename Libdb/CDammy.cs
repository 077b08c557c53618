/*
 * Declares an empty public class with only a default constructor.
 */
namespace Libdb
{
	public class CDammy
	{
		public CDammy()
		{
		}
	}
}
