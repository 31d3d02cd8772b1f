/// <summary>
/// Exposes a single public Ball reference for other scripts to use.
/// </summary>
public class EnvironmentManager: UnityEngine.MonoBehaviour
{
    public Ball ball;
}
