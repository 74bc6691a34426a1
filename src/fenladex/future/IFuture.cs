/*
 * Read side of a result: Done and Error events plus three state flags.
 */
namespace fenladex.future
{
	public interface IFuture
	{

		event FutureObjectDelegate Done;

		event FutureErrorDelegate Error;

		bool HasValue { get; }

		bool HasError { get; }

		bool HasResult { get; }

	}

}
