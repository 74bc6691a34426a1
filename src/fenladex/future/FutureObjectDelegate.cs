/*
 * Callback signature that takes an untyped result as object and returns nothing.
 */
namespace fenladex.future
{

	public delegate void FutureObjectDelegate(object result);

}
