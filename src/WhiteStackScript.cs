/*
 * Creates white piece icons in a column at a fixed x and can slide one of them onto the board.
 * `GenerateGrave` maps a piece type to a prefab at a per-type height and marks its
 * `ItemDragScript` as `isInStack`. `stone` holds the last piece created, and `MoveItem` relies on
 * that: it calls `GenerateGrave`, then `MoveChild` animates `stone` through `Update`.
 */
using UnityEngine;

public class WhiteStackScript : MonoBehaviour 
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

			// After landing, the moved copy is destroyed, then `GameScript.PaintScene(true)` is
			// called and `notMoveDelay` is set.
			Destroy(movingObject.gameObject);
			gameScript.PaintScene(true);
			gameScript.notMoveDelay = true;
		}
	}
	
	public void GenerateGrave(int type)
	{
		// Types above 5 are shifted down by 6, so 7 becomes 1 (knight). Only 0 to 4 create a
		// piece; any other value leaves `stone` unchanged.
		if(type > 5)
			type = type - 6;
		
		switch(type)
		{
			case 0:
				// All stack pieces share x = 890 / `yFactor` and differ only in height, from 538
				// for pawns down to -78 for the queen.
				stone = Instantiate(pawnPrefab, new Vector3(890/yFactor, 538/xFactor, 0), Quaternion.identity) as Transform;
				stone.parent = transform;
				stone.name = "Pawn";

				ItemDragScript pis = stone.gameObject.GetComponent<ItemDragScript>();
				pis.isInStack = true;
				break;
			case 1:
				stone = Instantiate(knightPrefab, new Vector3(890/yFactor, 382/xFactor, 0), Quaternion.identity) as Transform;
				stone.parent = transform;
				stone.name = "Knight";

				ItemDragScript kis = stone.gameObject.GetComponent<ItemDragScript>();
				kis.isInStack = true;
				break;
			case 2:
				stone = Instantiate(bishopPrefab, new Vector3(890/yFactor, 223/xFactor, 0), Quaternion.identity) as Transform;
				stone.parent = transform;
				stone.name = "Bishop";

				ItemDragScript bis = stone.gameObject.GetComponent<ItemDragScript>();
				bis.isInStack = true;
				break;
			case 3:
				stone = Instantiate(rookPrefab, new Vector3(890/yFactor, 82/xFactor, 0), Quaternion.identity) as Transform;
				stone.parent = transform;
				stone.name = "Rook";

				ItemDragScript ris = stone.gameObject.GetComponent<ItemDragScript>();
				ris.isInStack = true;
				break;
			case 4:
				stone = Instantiate(queenPrefab, new Vector3(890/yFactor, -78/xFactor, 0), Quaternion.identity) as Transform;
				stone.parent = transform;
				stone.name = "Queen";

				ItemDragScript qis = stone.gameObject.GetComponent<ItemDragScript>();
				qis.isInStack = true;
				break;
		}
	}
	
	/// <summary>
	/// `MoveChild` animates `stone`, so it moves whatever `GenerateGrave` last assigned there.
	/// </summary>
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
		// This uses the same cell-to-position formula as `WhiteItemsScript` (x = row, y = column),
		// so the piece lands where `PaintScene` would draw it.
		float column = to.y * 160 - 560;
		float row = to.x*166 - 580;
		pointEnd = new Vector3(column/yFactor, row/xFactor, 0);
		isMoving = true;
	}
}
