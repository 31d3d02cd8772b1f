// Stands in for the maker's TimeSingleton: raises OnUpdate once every frame, from the engine's
// Update of its MonoSingleton object.
using System;

public class TimeSingleton : MonoSingleton<TimeSingleton>
{
	public event Action OnUpdate;

	void Update()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}
}
