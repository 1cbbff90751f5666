using UnityEngine;

/// <summary>
/// The black mirror of WhiteStackScript: captured pieces in a column at layout x -890, left of the
/// board, one fixed slot per type; it can fly a newly made stack piece onto the board.
/// </summary>
public class BlackStackScript : MonoBehaviour 
{
	public Transform pawnPrefab;
	public Transform knightPrefab;
	public Transform bishopPrefab;
	public Transform rookPrefab;
	public Transform queenPrefab;
	public Transform kingPrefab;
	
	private bool isMoving;
	private Vector3 pointStart;
	private Vector3 pointEnd;
	private float ix;
	private Transform movingObject;
	
	private Transform stone;
	
	private GameScript gameScript;
	private float xFactor;
	private float yFactor;
	
	// Use this for initialization
	void Start () 
	{
		xFactor = Screen.width/1024.0f;
		yFactor = Screen.height/768.0f;

		gameScript = GameObject.Find("GameController").GetComponent<GameScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isMoving)
		{
			MoveObject(pointStart, pointEnd, 1.5f);
		}
	}
	
	private void MoveObject(Vector3 startPos, Vector3 endPos, float rate)
	{
		if(ix < 1.0f)
		{
			ix += Time.deltaTime * rate;
		  	movingObject.position = Vector3.Lerp(startPos, endPos, ix);
		} 

		if(ix > 0.98)
		{
			movingObject.position = endPos;
			isMoving = false;

			Destroy(movingObject.gameObject);
			gameScript.PaintScene(true);
			gameScript.notMoveDelay = true;
		}
	}
	
	public void GenerateGrave(int type)
	{
		if(type > 5)
			type = type - 6;
		if(type < 0 || type > 4)
			return;
		
		Transform[] prefabs = { pawnPrefab, knightPrefab, bishopPrefab, rookPrefab, queenPrefab };
		string[] names = { "Pawn", "Knight", "Bishop", "Rook", "Queen" };
		float[] heights = { 538, 382, 223, 82, -78 };
		
		stone = Instantiate(prefabs[type], new Vector3(-890/yFactor, heights[type]/xFactor, 0), Quaternion.identity) as Transform;
		stone.parent = transform;
		stone.name = names[type];
		stone.gameObject.GetComponent<ItemDragScript>().isInStack = true;
	}
	
	public void MoveItem(int type, Vector2 to)
	{
		GenerateGrave(type);
		MoveChild(stone, to);
	}

	private void MoveChild(Transform aChild, Vector2 to)
	{
		ix = 0;
		movingObject = aChild;
		pointStart = aChild.position;
		pointEnd = new Vector3((to.y*160 - 560)/yFactor, (to.x*166 - 580)/xFactor, 0);
		isMoving = true;
	}
}
