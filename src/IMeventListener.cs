/// <summary>
/// Receives events of type T, a subtype of MeventBase, through OnMevent.
/// </summary>
public interface IMeventListener<T> where T:MeventBase{

	void OnMevent(T mevent);
}
