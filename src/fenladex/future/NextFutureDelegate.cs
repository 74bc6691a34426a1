/*
 * Callback that turns a TResult into a further Future of TFutureResult.
 */
namespace fenladex.future
{

	public delegate Future<TFutureResult> NextFutureDelegate<TResult, TFutureResult>(TResult result);
	
}
