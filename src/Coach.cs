/// <summary>
/// Attached as a component; Start and Update are empty.
/// </summary>
public class Coach : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	    
	}
}
