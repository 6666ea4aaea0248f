using UnityEngine;

public class AttachData : MonoBehaviour {
    public object data;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public T GetData<T>()
    {
        return (T)data;
    }
}
