/*
 * Callback signature for failures: an integer code, a message string and an extra data object.
 */
namespace fenladex.future
{

	public delegate void FutureErrorDelegate(int code, string message, object data);

}
