/// <summary>
/// Empty behaviour whose Start, Update and rateOnStore methods do nothing.
/// </summary>
public class WindowsGame : UnityEngine.MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }

    public void rateOnStore()
    {
    }
}
