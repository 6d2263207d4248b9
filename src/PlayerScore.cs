/*
 * Writes the level's current score into a TextMesh every frame.
 */
using UnityEngine;

public class PlayerScore : MonoBehaviour
{
    [SerializeField]
    private TextMesh textMesh;
	void Update ()
	{
        textMesh.text = LevelManager.instance.currentScore.ToString();
	}
}
