/// <summary>
/// Game-over screen; the top-score panel shows the result.
/// </summary>
public class GameOverPanelScript : UIScreen {
}
