/*
 * An interface whose only member is a parameterless Dispose method.
 */
namespace miberen
{
	public interface IManager 
	{
		void Dispose();
	}
}
