using System;
using System.Linq;
using System.Text;
using Soomla.Store.Example;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for Scene 4. It builds the scene in code as the scene file would,
/// then runs frames for the commands read from standard input, one a line, in screen pixels from
/// the bottom left: drag X1 Y1 X2 Y2, click X Y, wait N (frames), look.
/// </summary>
public static class Program
{
	static readonly string[] kinds = { "Pawn", "Knight", "Bishop", "Rook", "Queen", "King" };

	public static void Main()
	{
		Build();
		string line;
		// Level 0, the menu, is not part of this project: loading it ends the run.
		while(Application.loadedLevel < 0 && (line = Console.ReadLine()) != null)
			Command(line);
	}

	// Builds Scene 4 and runs its first frame, which paints the start position.
	public static void Build()
	{
		Host.Reset();
		new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<TesterScript>();
		new GameObject("Logika").AddComponent<LogikaAI>();

		GameObject controller = new GameObject("GameController");
		GameObject mark = new GameObject("Mark", true);
		mark.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Mark" };
		controller.AddComponent<GameScript>().markPrefab = mark.transform;
		Scene4Script scene = controller.AddComponent<Scene4Script>();
		scene.onBtnTexture = new Texture2D { name = "OnButton" };
		scene.offBtnTexture = new Texture2D { name = "OffButton" };
		scene.manualBtnTexture = new Texture2D { name = "ManualButton" };

		Transform[] white = kinds.Select((kind, id) => Piece(true, kind, id)).ToArray();
		Transform[] black = kinds.Select((kind, id) => Piece(false, kind, id)).ToArray();
		Set(new GameObject("ItemsWhite").AddComponent<WhiteItemsScript>(), white);
		Set(new GameObject("ItemsBlack").AddComponent<BlackItemsScript>(), black);
		Set(new GameObject("WhiteStack").AddComponent<WhiteStackScript>(), white);
		Set(new GameObject("BlackStack").AddComponent<BlackStackScript>(), black);

		new GameObject("Store").AddComponent<InAppScript>();
		Host.Frame();
	}

	static Transform Piece(bool isWhite, string kind, int id)
	{
		string colour = isWhite ? "White" : "Black";
		GameObject piece = new GameObject(colour + kind, true);
		Sprite sprite = new Sprite { name = colour + kind };
		piece.AddComponent<SpriteRenderer>().sprite = sprite;
		piece.AddComponent<Collider>().size = new Vector2(150, 160);
		ItemDragScript drag = piece.AddComponent<ItemDragScript>();
		drag.iAmWhite = isWhite;
		drag.myId = (byte)id;
		drag.normalSprite = sprite;
		drag.promotedSprite = new Sprite { name = colour + "Prom" + kind };
		return piece.transform;
	}

	// The piece sets and stacks hold the same six prefab fields.
	static void Set(MonoBehaviour script, Transform[] prefabs)
	{
		for(int id = 0; id < kinds.Length; id++)
			script.GetType().GetField(kinds[id].ToLower() + "Prefab").SetValue(script, prefabs[id]);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int[] n = words.Skip(1).Select(int.Parse).ToArray();
		switch(words.FirstOrDefault())
		{
			case "drag":
				Step(n[0], n[1], true, false);
				Step(n[2], n[3], false, false);
				Step(n[2], n[3], false, true);
				break;
			case "click":
				Step(n[0], n[1], true, false);
				Step(n[0], n[1], false, true);
				break;
			case "wait":
				for(int i = 0; i < n[0]; i++)
					Step(Input.mousePosition.x, Input.mousePosition.y, false, false);
				break;
			case "look":
				Console.Write(Look());
				break;
			default:
				Console.WriteLine("commands: drag X1 Y1 X2 Y2, click X Y, wait N, look");
				break;
		}
	}

	// One frame with the mouse at x, y; the button goes down or up in it, or stays as it was.
	public static void Step(float x, float y, bool down, bool up)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.down = down;
		Input.up = up;
		Input.held = !up && (down || Input.held);
		Host.Frame();
	}

	// Each visible sprite with its parent, name, sprite and screen position, then what OnGUI drew.
	public static string Look()
	{
		StringBuilder screen = new StringBuilder();
		foreach(SpriteRenderer r in Host.Live<SpriteRenderer>().Where(r => r.enabled))
		{
			Vector3 p = Camera.main.WorldToScreenPoint(r.transform.position);
			screen.AppendLine($"{r.transform.parent?.name}/{r.name} {r.sprite?.name} ({p.x:0}, {p.y:0})");
		}
		GUI.drawn.ForEach(d => screen.AppendLine(d));
		return screen.ToString();
	}
}
