// Stand-in for the FingerGestures input library's finger events. Selection is the object whose
// collider (radius times scale) holds the finger's point, the nearest when several do, or null on
// empty ground. The host sends the events to the HUDController as OnFingerDown, OnFingerMove and
// OnFingerUp.
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position { get; private set; }

    public GameObject Selection { get; private set; }

    protected FingerEvent(Vector2 position)
    {
        Position = position;
        float best = float.MaxValue;
        foreach (GameObject go in Engine.objects)
        {
            SphereCollider collider = go.GetComponent<SphereCollider>();
            if (collider == null || !go.activeInHierarchy) continue;
            float distance = Vector2.Distance(position, go.transform.position);
            if (distance <= collider.radius * go.transform.localScale.x && distance < best)
            {
                best = distance;
                Selection = go;
            }
        }
    }
}

public class FingerDownEvent : FingerEvent
{
    public FingerDownEvent(Vector2 position) : base(position)
    {
    }
}

public class FingerMotionEvent : FingerEvent
{
    public FingerMotionEvent(Vector2 position) : base(position)
    {
    }
}

public class FingerUpEvent : FingerEvent
{
    public FingerUpEvent(Vector2 position) : base(position)
    {
    }
}
