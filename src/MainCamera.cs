using UnityEngine;

/// <summary>
/// This component has empty callbacks, so attaching it adds no behaviour.
/// </summary>
public class MainCamera : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void Awake()
    {
    }
}
