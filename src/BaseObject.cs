/*
 * Base component that gives every object a team number, an id, and overridable Awake and Start.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour {

    public int team;

    public string id;

    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

}
