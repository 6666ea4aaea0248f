using UnityEngine;
using TallaFen.Tools.Shop;
using TallaFen;

public class StageConfig : MonoBehaviour
{
	public float LeftBoardPos, RightBoardPos;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
