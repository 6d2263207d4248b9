using MyNamespace;
using UnityEngine;

/// <summary>
/// A numbered block; its value adds to the score when the player touches it.
/// </summary>
public class Block : MonoBehaviour
{
    [SerializeField] private TextMesh textMesh;
    /// <summary>
    /// Spread over the values -5 to 5.
    /// </summary>
    [SerializeField] private Color[] colors;

    private int _value;

    public int value
    {
        get { return _value; }
        set
        {
            _value = value;
            textMesh.text = value.ToString();
            textMesh.color = Utils.ValueToColor(value, new Vector2(-5, 5), colors);
        }
    }

    /// <summary>
    /// used mirrors the GameObject's active flag, as for rewards.
    /// </summary>
    public bool used
    {
        get => !gameObject.activeSelf;
        set => gameObject.SetActive(!value);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameCollisionHandler.instance.OnBlockCollision(this, other);
        }
    }
}
