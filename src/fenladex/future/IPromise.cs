/*
 * Producer side: Resolve with an object, or Reject with code (default -1), message and data;
 * exposes an IFuture.
 */
namespace fenladex.future
{

	public interface IPromise
	{

		void Resolve(object result);

		void Reject(int code = -1, string message = "", object data = null);

		IFuture Future { get; }

	}

}
