/// <summary>
/// An object a pool reuses, holding its pool, with hooks for start and return.
/// </summary>
public interface IPoolable
{
	IPool Pool{get;set;}
	void Begin();
	void Return();
}
