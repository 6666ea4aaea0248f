using UnityEngine;

public class StageConfig : MonoBehaviour 
{
    public float LeftBoardPos;
    public float RightBoardPos;
}
