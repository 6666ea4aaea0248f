using UnityEngine;
using UnityEngine.UI;

public class GameRunSliderDrag : MonoBehaviour {
    
	// Use this for initialization
     public Slider sl;
	void Start () {
	
          sl = this.gameObject.GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnSliderDrag()
    {
       
        Single<Global>.m_Instance.AudioRate = sl.value;
        Single<Global>.m_Instance.SetActionValue();
    }
}
