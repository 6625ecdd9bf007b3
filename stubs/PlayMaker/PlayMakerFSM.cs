// Stand-in for PlayMaker's state machines, which drove the menus: an event is logged with the FSM's
// name, and the FSM's int variables are kept by name.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    private Fsm fsm;

    public Fsm Fsm
    {
        get { return fsm ?? (fsm = new Fsm { Name = name }); }
    }
}

public class Fsm
{
    public string Name { get; set; }

    public FsmVariables Variables { get; } = new FsmVariables();

    public void Event(string eventName)
    {
        Debug.Log("FSM " + Name + ": " + eventName);
    }

    public FsmInt GetFsmInt(string name)
    {
        return Variables.GetFsmInt(name);
    }
}

public class FsmVariables
{
    private readonly List<FsmInt> ints = new List<FsmInt>();

    public FsmInt[] IntVariables
    {
        get { return ints.ToArray(); }
    }

    public FsmInt GetFsmInt(string name)
    {
        FsmInt variable = ints.Find(v => v.Name == name);
        if (variable == null)
        {
            variable = new FsmInt { Name = name };
            ints.Add(variable);
        }
        return variable;
    }
}

public class FsmInt
{
    public string Name { get; set; }

    public int Value { get; set; }
}
