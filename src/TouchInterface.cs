/// <summary>
/// Callbacks for a touch's begin, move and end, each given x and y.
/// </summary>
public interface TouchInterface  {

	void OnTouchBegin(float x, float y);
	void OnTouchMove(float x, float y);
	void OnTouchEnd(float x, float y);
	
}
