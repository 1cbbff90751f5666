/*
 * Draws and animates the white pieces as children of this object. `PaintScene` rebuilds them from
 * the engine's `Unit` and `Color` arrays. `MoveItem`, `DestroyItem` and `RemoveItem` find a piece
 * by turning its world position back into a board row and column. A move starts a lerp that
 * `Update` advances each frame; when it lands, `GameScript.PaintScene(true)` is called and
 * `notMoveDelay` is set. `Start` computes the screen scale factors and looks up `LogikaAI`,
 * `BlackStackScript` and `GameScript`, so it must run before any of these methods are used.
 */
using UnityEngine;

public class WhiteItemsScript : MonoBehaviour 
{
	// WHITE
	public Transform pawnPrefab;
	public Transform knightPrefab;
	public Transform bishopPrefab;
	public Transform rookPrefab;
	public Transform queenPrefab;
	public Transform kingPrefab;
	
	private int childRow = 0;
	private int childColumn = 0;
	private bool isMoving;
	private Vector3 pointStart;
	private Vector3 pointEnd;
	private float ix;
	private Transform movingObject;
	
	private LogikaAI logikaScript;
	private BlackStackScript blackStackScript;
	private GameScript gameScript;
	private float xFactor;
	private float yFactor;
	
	// Use this for initialization
	void Start () 
	{
		// The scale is relative to 1024x768, so at that size both factors are 1. Board x values
		// are divided by `yFactor` and y values by `xFactor`, and the reverse conversions multiply
		// the same way; both sides must change together.
		xFactor = Screen.width/1024.0f;
		yFactor = Screen.height/768.0f;

		logikaScript = GameObject.Find("Logika").GetComponent<LogikaAI>();
		blackStackScript = GameObject.Find("BlackStack").GetComponent<BlackStackScript>();
		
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

	/// <summary>
	/// At a rate of 1.5, `ix` passes 0.98 after about 0.65 s. `Vector3.Lerp` clamps `ix` to 1 if it
	/// overshoots. Once past 0.98, the piece snaps to `endPos` and the scene is repainted, which
	/// ends the move.
	/// </summary>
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
			gameScript.PaintScene(true);
			gameScript.notMoveDelay = true;
		}
	}
	
	public void MoveItem(Vector2 from, Vector2 to)
	{
		// Every child in the `from` cell becomes the target (x = row, y = column), so if several
		// match, the last one wins. If none match, nothing moves.
		foreach (Transform childUnit in transform) 
		{
			// CALCULATE OBJECT'S CURRENT POSITION ON CHESS DESK
			childRow = (int)((childUnit.transform.position.y*xFactor + 656)/166);
			// This inverts the placement formula and truncates the result. At scale 1, column 3
			// sits at x = -80, and (-80 + 640) / 160 = 3.5 → 3; row 6 sits at y = 416, and (416 +
			// 656) / 166 ≈ 6.46 → 6.
			childColumn = (int)((childUnit.transform.position.x*yFactor + 640)/160);
			
			// GET OBJECT THAT NEED TO BE MOVED
			if(childRow == from.x && childColumn == from.y)
			{
				// Resetting `ix` restarts the lerp, even if another move was still running.
				ix = 0;

				// MOVE UNIT
				movingObject = childUnit;
				pointStart = childUnit.position;
				float column = to.y * 160 - 560;
				float row = to.x*166 - 580;
				pointEnd = new Vector3(column/yFactor, row/xFactor, 0);
				isMoving = true;
			}
		}
	}

	public void DestroyItem(Vector2 from)
	{
		foreach (Transform childUnit in transform) 
		{
			// CALCULATE OBJECT'S CURRENT POSITION ON CHESS DESK
			childRow = (int)((childUnit.transform.position.y*xFactor + 656)/166);
			childColumn = (int)((childUnit.transform.position.x*yFactor + 640)/160);

			// GET OBJECT THAT NEED TO BE HIDDEN
			if(childRow == from.x && childColumn == from.y)
			{
				// The piece is only hidden; it stays a child until `PaintScene(true)` destroys it.
				childUnit.GetComponent<Renderer>().enabled = false;
			}
		}
	}
	
	// CAPTURED WHITE UNIT GENERATE IN BLACK STACK
	public void RemoveItem( byte aRow, byte aCol, byte aType)
	{
		// Each matching child is destroyed and adds one `GenerateGrave(aType)` entry to the black
		// stack. Unity defers `Destroy` to the end of the frame.
		foreach (Transform childUnit in transform) 
		{
			// CALCULATE OBJECT'S CURRENT POSITION ON CHESS DESK
			childRow = (int)((childUnit.transform.position.y*xFactor + 656)/166);

			childColumn = (int)((childUnit.transform.position.x*yFactor + 640)/160);

			// WHITE UNIT CAPTURED -> DISPOSE DESK
			if(childRow == aRow && childColumn == aCol)
			{
				Destroy(childUnit.gameObject);
				
				// ADD CAPTURED WHITE UNIT IN BLACK STACK
				blackStackScript.GenerateGrave(aType);
			}
		}
	}
	
	// ON CHESS DESK PAINT UNITS
	public void PaintScene(bool clear)
	{
		// With `clear` true, all existing children are destroyed before the board is drawn again;
		// with `clear` false, new pieces are added on top.
		if(clear == true)
		{
			foreach (Transform childUnit in transform) 
			{
				Destroy(childUnit.gameObject);
			}
		}

		// GO THROUGH WHOLE CHESS DESK
		for(int i = 0; i < 64; i++)
		{
			 // SKIP EMPTY SQUARES
			if(logikaScript.Unit[i] == (int) LogikaAI.Cunit.Empty)
				continue;

			// Only white squares are drawn here; empty squares were skipped above.
			if(logikaScript.Color[i] == (int) LogikaAI.Ccolor.White)
			{
				// For example, i = 12 gives row 1 → 6 and column 4, so at scale 1 x = 640 - 560 =
				// 80 and y = 996 - 580 = 416.
				int row = i/8;
				int column = i%8;
				row = 7 - row;
								
				float x = (column*160 - 560)/yFactor;
				float y = (row*166 - 580)/xFactor;

				// SET CHESS UNIT BASED ON TYPE
				switch(logikaScript.Unit[i])
				{
					case (int) LogikaAI.Cunit.Pawn:
						Transform pawn = Instantiate(pawnPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						pawn.parent = transform;
						pawn.name = "Pawn";
						break;
					case (int) LogikaAI.Cunit.Knight:
						Transform knight = Instantiate(knightPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						knight.parent = transform;
						knight.name = "Knight";
						break;
					case (int) LogikaAI.Cunit.Bishop:
						Transform bishop = Instantiate(bishopPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						bishop.parent = transform;
						bishop.name = "Bishop";
						break;
					case (int) LogikaAI.Cunit.Rook:
						Transform rook = Instantiate(rookPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						rook.parent = transform;
						rook.name = "Rook";
						break;
					case (int) LogikaAI.Cunit.Queen:
						Transform queen = Instantiate(queenPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						queen.parent = transform;
						queen.name = "Queen";
						break;
					case (int) LogikaAI.Cunit.King:
						Transform king = Instantiate(kingPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						king.parent = transform;
						king.name = "King";
						break;
					// The `Prom*` units reuse the plain prefab and name, then call `Promote` on
					// the piece's `ItemDragScript`.
					case (int) LogikaAI.Cunit.PromPawn:
						Transform ppawn = Instantiate(pawnPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						ppawn.parent = transform;
						ppawn.name = "Pawn";

						ItemDragScript pdws = ppawn.gameObject.GetComponent<ItemDragScript>();
						pdws.Promote();
						break;
					case (int) LogikaAI.Cunit.PromKnight:
						Transform pknight = Instantiate(knightPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						pknight.parent = transform;
						pknight.name = "Knight";

						ItemDragScript pds = pknight.gameObject.GetComponent<ItemDragScript>();
						pds.Promote();
						break;
					case (int) LogikaAI.Cunit.PromBishop:
						Transform pbishop = Instantiate(bishopPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						pbishop.parent = transform;
						pbishop.name = "Bishop";

						ItemDragScript pdbs = pbishop.gameObject.GetComponent<ItemDragScript>();
						pdbs.Promote();
						break;
					case (int) LogikaAI.Cunit.PromRook:
						Transform prook = Instantiate(rookPrefab, new Vector3(x, y, 0), Quaternion.identity) as Transform;
						prook.parent = transform;
						prook.name = "Rook";

						ItemDragScript pdrs = prook.gameObject.GetComponent<ItemDragScript>();
						pdrs.Promote();
						break;
				}
			}
		}
	}
}
