using UnityEngine;

/// <summary>
/// The black mirror of WhiteItemsScript: one child per black piece, rebuilt from the engine's board
/// arrays, gliding to new squares; captured pieces go to the white stack, drops fly in from the black one.
/// </summary>
public class BlackItemsScript : MonoBehaviour 
{
	// BLACK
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
	private WhiteStackScript whiteStackScript;
	private BlackStackScript blackStackScript;
	private GameScript gameScript;
	private float xFactor;
	private float yFactor;
	
	// Use this for initialization
	void Start () 
	{
		xFactor = Screen.width/1024.0f;
		yFactor = Screen.height/768.0f;

		logikaScript = GameObject.Find("Logika").GetComponent<LogikaAI>();
		whiteStackScript = GameObject.Find("WhiteStack").GetComponent<WhiteStackScript>();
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
		// A DROP COMES AS FROM == TO: THE UNIT FLIES IN FROM THE BLACK STACK
		if(from.x == to.x && from.y == to.y)
		{
			blackStackScript.MoveItem(logikaScript.Unit[(7 - (int)to.x)*8 + (int)to.y], to);
			return;
		}
		
		foreach (Transform childUnit in transform) 
		{
			// CALCULATE OBJECT'S CURRENT POSITION ON CHESS DESK
			childRow = (int)((childUnit.transform.position.y*xFactor + 656)/166);
			childColumn = (int)((childUnit.transform.position.x*yFactor + 640)/160);
			
			// GET OBJECT THAT NEED TO BE MOVED
			if(childRow == from.x && childColumn == from.y)
			{
				ix = 0;
				movingObject = childUnit;
				pointStart = childUnit.position;
				pointEnd = new Vector3((to.y*160 - 560)/yFactor, (to.x*166 - 580)/xFactor, 0);
				isMoving = true;
			}
		}
	}
	
	// CAPTURED BLACK UNIT GENERATE IN WHITE STACK
	public void RemoveItem( byte aRow, byte aCol, byte aType)
	{
		foreach (Transform childUnit in transform) 
		{
			childRow = (int)((childUnit.transform.position.y*xFactor + 656)/166);
			childColumn = (int)((childUnit.transform.position.x*yFactor + 640)/160);

			if(childRow == aRow && childColumn == aCol)
			{
				Destroy(childUnit.gameObject);
				whiteStackScript.GenerateGrave(aType);
			}
		}
	}
	
	// ON CHESS DESK PAINT UNITS
	public void PaintScene(bool clear)
	{
		if(clear == true)
		{
			foreach (Transform childUnit in transform) 
			{
				Destroy(childUnit.gameObject);
			}
		}

		Transform[] prefabs = { pawnPrefab, knightPrefab, bishopPrefab, rookPrefab, queenPrefab, kingPrefab };
		string[] names = { "Pawn", "Knight", "Bishop", "Rook", "Queen", "King" };
		
		for(int i = 0; i < 64; i++)
		{
			if(logikaScript.Unit[i] == (int) LogikaAI.Cunit.Empty || logikaScript.Color[i] != (int) LogikaAI.Ccolor.Black)
				continue;

			int row = 7 - i/8;
			int column = i%8;
			// Promoted units reuse the ordinary prefab and name; Promote marks them.
			int type = logikaScript.Unit[i] % 6;
			
			Transform unit = Instantiate(prefabs[type], new Vector3((column*160 - 560)/yFactor, (row*166 - 580)/xFactor, 0), Quaternion.identity) as Transform;
			unit.parent = transform;
			unit.name = names[type];
			
			if(logikaScript.Unit[i] > (int) LogikaAI.Cunit.King)
				unit.gameObject.GetComponent<ItemDragScript>().Promote();
		}
	}
}
