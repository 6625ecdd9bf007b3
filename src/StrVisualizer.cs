using UnityEngine;

public class StrVisualizer : MonoBehaviour {


    private int str;
    public PlayMakerFSM vizualizer;
    public GameObject[] strVisualizers;
    private void Start()
    {
        str = vizualizer.Fsm.Variables.GetFsmInt("stat_strength_i").Value;
	}
	
	// Update is called once per frame
	private void Update()
	{
	    int newStr = vizualizer.Fsm.Variables.GetFsmInt("stat_strength_i").Value;
        // Only increases are shown. A lower value is ignored and the current visual stays.
        if (newStr > str)
	    {
            for (int k = 0; k < strVisualizers.Length; k++)
            {
                // Only the object whose index equals the strength is shown. A value past the array
                // end hides them all.
                if (newStr == k)
                {
                    strVisualizers[k].SetActive(true);
                }
                else
                {
                    strVisualizers[k].SetActive(false);
                }
            }
            str = newStr;
	    }
	}

    public void Init()
    {
        str = vizualizer.Fsm.Variables.GetFsmInt("stat_strength_i").Value;
        for (int i = 0; i < strVisualizers.Length; i++)
        {
            strVisualizers[i].SetActive(false);
        }
        // The FSM value must be a valid index into strVisualizers.
        strVisualizers[str].SetActive(true);
    }
}
