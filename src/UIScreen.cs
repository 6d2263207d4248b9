using UnityEngine;

/// <summary>
/// Marker base type for UI screens. It adds no behaviour.
/// </summary>
public class UIScreen : MonoBehaviour {
	//This Class Use To Define new UI Types
}
