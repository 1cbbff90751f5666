using UnityEngine;

/// <summary>
/// Held by ItemDragScript and Scene4Script; nothing calls it yet.
/// </summary>
public class BrainScript : MonoBehaviour 
{
}
