/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace galrerel
{
	public delegate void initializerFunc();
}
