/*
 * Declares an internal class whose only member is an empty public constructor.
 */
namespace SecurityDetective
{
	internal class ManagementObjectsSearcher
	{
		public ManagementObjectsSearcher()
        {
        }
	}
}
