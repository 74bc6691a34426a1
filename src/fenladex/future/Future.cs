/*
 * A promise that marks itself resolved or rejected and hands the value or error to whoever
 * subscribed by then; a later subscriber gets no call, and the value is not kept.
 */
namespace fenladex.future
{
	public class Future<T> : IFuture, IPromise
	{
		public event FutureObjectDelegate Done;

		public event FutureErrorDelegate Error;

		public bool HasValue { get; private set; }

		public bool HasError { get; private set; }

		public bool HasResult { get { return HasValue || HasError; } }

		IFuture IPromise.Future { get { return this; } }

		public void Resolve(object result)
		{
			HasValue = true;
			if (Done != null)
				Done(result);
		}

		public void Reject(int code = -1, string message = "", object data = null)
		{
			HasError = true;
			if (Error != null)
				Error(code, message, data);
		}
	}
}
