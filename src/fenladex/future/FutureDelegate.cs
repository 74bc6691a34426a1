/*
 * Callback signature that takes a typed result of T and returns nothing.
 */
namespace fenladex.future
{
	public delegate void FutureDelegate<T>(T result);

}
