using UnityEngine;

public class CellSelector : MonoBehaviour
{
    public Transform target;
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
	if (target)
	    {
	        transform.position = target.position;
	    }
	}

    /// <summary>
    /// Cleared so a reused marker does not follow its old cell.
    /// </summary>
    private void OnDespawned()
    {
        target = null;
    }
} 
