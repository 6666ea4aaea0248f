using UnityEngine;

public class MarathonConfig : MonoBehaviour
{
    /// <summary> 画面左边界  </summary>
    public float ViewleftBoard;
    /// <summary>  距离上一块地面的距离 </summary>
    public float DisBetweenGround;

    public Vector3 HeroBornPos;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
