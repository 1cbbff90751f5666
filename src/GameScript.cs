using UnityEngine;

/// <summary>
/// Keeps whose pieces may be dragged, paints the board and both stacks from the engine, and marks
/// the squares a pressed piece can reach.
/// </summary>
public class GameScript : MonoBehaviour 
{
	public Transform markPrefab;
	
	public bool isWhite = true;
	public bool isValidMove = false;
	public bool isMovie = false;
	public bool notMoveDelay = false;
	public int[] possibleMoves = new int[64];
	public int possibilityCounter = 0;
	
	private bool isPainted = false;
	private LogikaAI logikaScript;
	private WhiteItemsScript whiteScript;
	private BlackItemsScript blackScript;
	private WhiteStackScript whiteStackScript;
	private BlackStackScript blackStackScript;
	private float xFactor;
	private float yFactor;
	
	// Use this for initialization
	void Start () 
	{
		xFactor = Screen.width/1024.0f;
		yFactor = Screen.height/768.0f;

		logikaScript = GameObject.Find("Logika").GetComponent<LogikaAI>();
		whiteScript = GameObject.Find("ItemsWhite").GetComponent<WhiteItemsScript>();
		blackScript = GameObject.Find("ItemsBlack").GetComponent<BlackItemsScript>();
		whiteStackScript = GameObject.Find("WhiteStack").GetComponent<WhiteStackScript>();
		blackStackScript = GameObject.Find("BlackStack").GetComponent<BlackStackScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Painted here, once every Start has run, since Scene4Script.Start begins the game.
		if(!isPainted)
		{
			isPainted = true;
			PaintScene(false);
		}
		
		// A drag move went through: the side now to move gets its moves and its turn.
		if(isValidMove)
		{
			logikaScript.GenMov(false);
			isWhite = logikaScript.Side == (int) LogikaAI.Ccolor.White;
			isValidMove = false;
		}
		
		// A glide has ended.
		if(notMoveDelay)
		{
			isWhite = logikaScript.Side == (int) LogikaAI.Ccolor.White;
			notMoveDelay = false;
		}
	}
	
	public void PaintScene(bool clear)
	{
		whiteScript.PaintScene(clear);
		blackScript.PaintScene(clear);
		
		// REBUILD BOTH STACKS FROM THE HANDS
		foreach (Transform stone in whiteStackScript.transform) 
			Destroy(stone.gameObject);
		foreach (Transform stone in blackStackScript.transform) 
			Destroy(stone.gameObject);
		
		for(int type = 0; type < 5; type++)
		{
			for(int n = 0; n < logikaScript.Hand[(int) LogikaAI.Ccolor.White, type]; n++)
				whiteStackScript.GenerateGrave(type);
			for(int n = 0; n < logikaScript.Hand[(int) LogikaAI.Ccolor.Black, type]; n++)
				blackStackScript.GenerateGrave(type);
		}
	}
	
	public void CreateMarks()
	{
		for(int i = 0; i < possibilityCounter; i++)
		{
			// Same square-to-position formula as the painted pieces.
			int row = 7 - possibleMoves[i]/8;
			int column = possibleMoves[i]%8;
			
			Transform mark = Instantiate(markPrefab, new Vector3((column*160 - 560)/yFactor, (row*166 - 580)/xFactor, 0), Quaternion.identity) as Transform;
			mark.parent = transform;
		}
	}
	
	public void DestroyMarks()
	{
		foreach (Transform mark in transform) 
			Destroy(mark.gameObject);
		
		possibilityCounter = 0;
	}
}
