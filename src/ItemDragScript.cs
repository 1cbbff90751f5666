/*
 * Lets the player drag a piece with the mouse, converts its position to a square of an 8x8 board
 * and asks LogikaAI.Move whether the move is legal. Pressing records the start square and marks
 * the possible targets, dragging follows the cursor, and releasing snaps the piece and computes
 * the end square. A legal move flags GameScript and updates captures, sprites or the stack, while
 * an illegal one animates the piece back through Update and MoveObject.
 */
using UnityEngine;

using DailyCoding.EasyTimer;



public class ItemDragScript : MonoBehaviour {

	public bool iAmWhite = true;
	public byte myId = 0;
	public bool isPromoted = false;
	
	public Sprite normalSprite;
	public Sprite promotedSprite;
	
	public bool isInStack = false;
	
	private int startFieldID = -1;
	private int endFieldID = -1;
	private WhiteItemsScript whiteScript;
	private BlackItemsScript blackScript;
	private LogikaAI logikaScript;
	private BrainScript brainScript;
	private GameScript sceneScript;
	
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 helpPoint;
	private float distance;
	
	private bool isDragging = false;
	private bool isMoveBack = false;
	private Vector3 pointStart;
	private Vector3 pointEnd;
	private float ix;
	
	private SpriteRenderer mySpriteRenderer;

	private float xFactor;
	private float yFactor;

	void Awake(){
		logikaScript = GameObject.Find("Logika").GetComponent<LogikaAI>();
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Use this for initialization
	void Start () {
		// These are the screen size relative to a 1024x768 layout, and world positions are scaled
		// by them whenever they are converted to or from square indices.
		xFactor = Screen.width/1024.0f;
		yFactor = Screen.height/768.0f;
		
		transform.localScale = new Vector3(transform.localScale.x/yFactor, transform.localScale.y/xFactor, transform.localScale.z);
		
		whiteScript = GameObject.Find("ItemsWhite").GetComponent<WhiteItemsScript>();
		blackScript = GameObject.Find("ItemsBlack").GetComponent<BlackItemsScript>();
		sceneScript = GameObject.Find("GameController").GetComponent<GameScript>();

		startFieldID = -1;
		endFieldID = -1;
	}

	void Update(){
		if(isDragging && Input.GetMouseButtonUp(0)){
			OnMouseUpAsButton();
		}
		if(isMoveBack){
			MoveObject(pointStart, pointEnd, 1.5f);
		}
	}
	
	private void MoveObject(Vector3 startPos, Vector3 endPos, float rate){
		// ix grows by 1.5 per second, so the return takes about 0.67 s; past 0.98 the piece snaps
		// to endPos and the animation stops.
		if(ix < 1.0){
			ix += Time.deltaTime * rate;
			transform.position = Vector3.Lerp(startPos, endPos, ix);
		}
		if(ix > 0.98){
			transform.position = endPos;
			isMoveBack = false;
		}
	}

	public void OnMouseDown() {
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
		// With both factors at 1 and the piece at (0,0), row is 656/166.3 = 3 and column is
		// 640/160 = 4, so startFieldID is 4 + 8*(7-3) = 36.
		byte row = (byte)((gameObject.transform.position.y*xFactor + 656)/166.3f);
		byte column = (byte)((gameObject.transform.position.x*yFactor + 640)/160.0f);
		
		startFieldID = column + 8*(7-row);
		// An illegal drop animates back to this press position.
		pointEnd = transform.position;

		if(column >= 0 && column < 8){
			DisplayPosibilityFor(startFieldID);
		}else{
			sceneScript.DestroyMarks();
		}
	}
	
	public void OnMouseDrag() {
		// Dragging is ignored unless it is this side's turn, no move was accepted yet, no return
		// animation runs and no movie plays.
		if(sceneScript.isWhite != iAmWhite ||
			sceneScript.isValidMove ||
			isMoveBack ||
			sceneScript.isMovie){
			return;
		}					 
		
		isDragging = true;

		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		float newX = curPosition.x;
		float newY = curPosition.y;
		
		if(!isInStack){
			if(newX < -600.0f/yFactor){
				newX = -600.0f/yFactor;
			}else if(newX > 600.0f/yFactor){
				newX = 600.0f/yFactor;
			}
			if(newY < -600.0f/xFactor){
				newY = -600.0f/xFactor;
			}else if(newY > 630.0f/xFactor){
				newY = 630.0f/xFactor;
			}
		}
		
		transform.position = new Vector3(newX, newY, 0);
	}
	
	public void OnMouseUpAsButton(){
		isDragging = false;
		//Calculate the field number based on the values 
		byte row = (byte)((gameObject.transform.position.y*xFactor + 656)/166.0f);
		byte column = (byte)((gameObject.transform.position.x*yFactor + 640)/160.0f);
		
		endFieldID = column + 8*(7-row);
		// Snaps the piece to the square centre; column 4 and row 3 with factors of 1 give (80,
		// -82).
		gameObject.transform.position = new Vector3((column*160-560)/yFactor, (row*166-580.0f)/xFactor,0);
		sceneScript.DestroyMarks();
		
		if(startFieldID != endFieldID){
			// This is the occupant of the destination before the move, later passed to the
			// opponent's RemoveItem.
			byte unit = logikaScript.Unit[(7-row)*8 + column];

			if(isInStack){
				// A stack piece has no start square, so from and to are both the drop square and
				// myId is passed as the piece.
				startFieldID = endFieldID;
				
				if(logikaScript.Move((uint)startFieldID, (uint)endFieldID, myId)){
					sceneScript.isValidMove = true;	
					logikaScript.SPly = 0;
					sceneScript.PaintScene(true);//UPDATE THE STACK
					Destroy(gameObject, 0.2f);
				}else{
					ix = 0.0f;
					pointStart = gameObject.transform.position;
					isMoveBack = true;
				}
			}else{
				// normal move on a board
				if(startFieldID != -1 && logikaScript.Move((uint)startFieldID, (uint)endFieldID, (byte) LogikaAI.Cunit.Empty)){
					sceneScript.isValidMove = true;					
					logikaScript.SPly = 0;
					
					if(iAmWhite){
						blackScript.RemoveItem(row, column, unit);
					}else{
						whiteScript.RemoveItem(row, column, unit);
					}
					
					byte unitAfter = logikaScript.Unit[(7-row)*8 + column];
					
					// If the unit code on the square changed, a value higher than myId means the
					// piece is promoted, and the sprite is switched to match.
					if(unitAfter != myId){
						isPromoted = unitAfter > myId;
						
						if(isPromoted){
							mySpriteRenderer.sprite = promotedSprite;
						}else{
							mySpriteRenderer.sprite = normalSprite;
						}							
					}	
				}else{
					ix = 0.0f;
					pointStart = gameObject.transform.position;
					isMoveBack = true;
				}
			}
		}
	}
	
	private void DisplayPosibilityFor(int anId){
		sceneScript.DestroyMarks();
		
		if(anId < 0 || anId > 63){ return; }
		
		// Scans the moves of the current ply, bounded by FMoveI[SPly+1], and copies each target
		// from this square into GameScript's possibleMoves.
		for (int i = 0; i < logikaScript.FMoveI[logikaScript.SPly + 1]; i++){
			if (logikaScript.Moves[i].From == anId){
				sceneScript.possibleMoves[sceneScript.possibilityCounter] = logikaScript.Moves[i].To;
				sceneScript.possibilityCounter++;
			}
        }
        
		sceneScript.CreateMarks();
	}
	
	public void Promote(){
		mySpriteRenderer.sprite = promotedSprite;
	}
}
