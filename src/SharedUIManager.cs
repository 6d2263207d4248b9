/*
 * Keeps one persistent UI manager across scenes and hands out the top score and shop panels
 * assigned in the Inspector.
 */
using UnityEngine;

public class SharedUIManager : MonoBehaviour
{

    public static SharedUIManager instance { get; private set; }
    private static object lockObj = new object();

    [SerializeField] private TopScorePanelScript _topScorePanelScript;
    [SerializeField] private ShopPanelScript _shopPanelScript;
    public TopScorePanelScript topScorePanelScript
    {
        get{
            return _topScorePanelScript;
            }
        }
    public ShopPanelScript shopPanelScript
    {
         get{
                return _shopPanelScript;
            }
    }

    private void Awake()
    {

        // The first instance to wake becomes the singleton and survives scene loads. Any later
        // copy destroys its own GameObject, so the shared panels exist only once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }

    }

    public void Activate(UIScreen screen)
    {
        screen.gameObject.SetActive(true);
    }
}
