/*
 * Runs the black side's computer player and its on-screen controls against the `LogikaAI`
 * component on the "Logika" object. `Awake` finds that engine, and `Start` finds the
 * `BlackItemsScript` on "ItemsBlack", places ten counter labels and starts a game. `OnGUI` draws a
 * "MENU" label, the counters (each fixed at "0") and two texture buttons: one reloads scene 0, the
 * other asks the engine for a move. That move is applied in the engine and animated on the board.
 * `EndTurn` then tests the new position against three end conditions and only logs which one
 * holds.
 */
using UnityEngine;

public class Scene4Script : MonoBehaviour
{
	// BLACK
	public Texture2D onBtnTexture;
	public Texture2D offBtnTexture;
	public Texture2D manualBtnTexture;
	public GameObject actualItem;

	private LogikaAI logikaScript;
	
	private int theHeight = 50; 
	private int theWidth = 50;

	BrainScript brainScript;
	BlackItemsScript blackScript;
	Rect rect1;
	Rect rect2;
	Rect rect3;
	Rect rect4;
	Rect rect5;

	Rect rect1b;
	Rect rect2b;
	Rect rect3b;
	Rect rect4b;
	Rect rect5b;

	// Use this for initialization

	private void Awake() 
	{
		logikaScript = GameObject.Find("Logika").GetComponent<LogikaAI>();
	}

	void Start () 
	{
		blackScript = GameObject.Find("ItemsBlack").GetComponent<BlackItemsScript>();
				
		rect1 = new Rect(Screen.width-60, 125, 20, 20);
		rect2 = new Rect(Screen.width-60, 185, 20, 20);
		rect3 = new Rect(Screen.width-60, 250, 20, 20);
		rect4 = new Rect(Screen.width-60, 315, 20, 20);
		rect5 = new Rect(Screen.width-60, 385, 20, 20);

		rect1b = new Rect(77, 125, 20, 20);
		rect2b = new Rect(77, 185, 20, 20);
		rect3b = new Rect(77, 250, 20, 20);
		rect4b = new Rect(77, 315, 20, 20);
		rect5b = new Rect(77, 385, 20, 20);

		// These engine fields are assigned before `BeginGame`, so the game starts with them in
		// place.
		logikaScript.MaxDepth = 5;
		logikaScript.ChessVari = 8;
		logikaScript.BeginGame();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnGUI() 
	{
		GUIStyle labelStyle;
        // This edits the shared skin's label style in place, so every later `GUI.Label` uses it;
        // size 14 applies to "MENU" and size 18 to the counters.
        labelStyle = GUI.skin.GetStyle ("label");
        labelStyle.fontSize = 14;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.normal.textColor = Color.white;
        labelStyle.fontStyle = FontStyle.Normal;

		GUI.Label(new Rect(Screen.width - 116, 80, 80, 20), "MENU");
		
		labelStyle.fontSize = 18;
		
		GUI.Label(rect1, "0");
		GUI.Label(rect2, "0");
		GUI.Label(rect3, "0");
		GUI.Label(rect4, "0");
		GUI.Label(rect5, "0");

		GUI.Label(rect1b, "0");
		GUI.Label(rect2b, "0");
		GUI.Label(rect3b, "0");
		GUI.Label(rect4b, "0");
		GUI.Label(rect5b, "0");
		
		// Zero padding and content offset let the button texture fill the whole 50x50 button.
		GUIStyle myButtonSmallStyle = new GUIStyle("button");
		myButtonSmallStyle.padding = new RectOffset();
        myButtonSmallStyle.contentOffset = new Vector2();
		
		// BLACK BUTTON - MENU
		if(GUI.Button(new Rect(Screen.width-100, 30, theWidth, theHeight), onBtnTexture, myButtonSmallStyle))
		{			
			Menu();				
		}
		
		// BLACK BUTTON - COMPUTER MOVE
		if(GUI.Button(new Rect(Screen.width-100, 444, theWidth, theHeight), onBtnTexture, myButtonSmallStyle))
		{
			Ideme();		
		}
	}

	private void Menu()
	{									
		Application.LoadLevel(0);
	}
	
	private void Ideme()
	{
		logikaScript.Think();
		
		logikaScript.Move(logikaScript.PriVari[0, 0]);
		// `SPly` is reset and the move list is regenerated because `EndTurn` reads `Moves` up to
		// `FMoveI[1]` right after this.
		logikaScript.SPly = 0;
		// GENERATE MOVES
		logikaScript.GenMov(false);

		// Squares are indices 0..63: row = index / 8, column = the remainder, and the row is
		// flipped for the board display. For example, `From` = 12 gives row 1 → 6 and column 4.
		int row = logikaScript.PriVari[0, 0].From / 8;
		int column = logikaScript.PriVari[0, 0].From - 8 * row;
		row = 7 - row;

		int row2 = logikaScript.PriVari[0, 0].To / 8;
		int column2 = logikaScript.PriVari[0, 0].To - 8 * row2;
		row2 = 7 - row2;

				
		Debug.Log("Row from = " + row + " Column from = " + column);

		blackScript.MoveItem(new Vector2(row, column), new Vector2(row2, column2));

		EndTurn();	
	}

	public void EndTurn()
	{
		// CHECK FOR END OF GAME
		int i = 0;
		// Each listed move is tried with `Move`. The first one it accepts is undone with `Back`,
		// and the loop stops. If none is accepted, `i` ends equal to `FMoveI[1]`, and that is the
		// first condition logged.
		for(i = 0; i < logikaScript.FMoveI[1]; i++)
		{
			Debug.Log("Situacia na riesenie ??????");
			if(logikaScript.Move((LogikaAI.BMove)logikaScript.Moves[i]))
			{
				Debug.Log("Situacia na riesenie BACK");
				logikaScript.Back();
				break;
			}
		}

		if(i == logikaScript.FMoveI[1])
		{
			Debug.Log("Situacia na riesenie AAAAAAAA");
		}
		else if(logikaScript.Reps() == 3)
		{
			Debug.Log("Situacia na riesenie BBBBBBBBB");
		}
		else if(logikaScript.Fifty >= 100)
		{
			Debug.Log("Situacia na riesenie CCCCCCCCCCC");
		}
	}
}
