/*
 * Draws a debug button that shows or hides a GUIConsole. The label shows the console's current
 * isShow value, and each press calls Hide when it is shown and Show otherwise.
 */
using UnityEngine;

/// <summary>
/// GUIConsoleの起動スイッチを押せるようにするGUIボタン。
/// Debug用。
/// </summary>
public class GUIConsoleButton : MonoBehaviour
{
	public GUIConsole console;
	
    /// <summary>
    /// ボタンの矩形
    /// </summary>
    [SerializeField]
    private Rect _buttonRect = new Rect(0, 0, 100, 100);

    private void Awake()
    {
        // With no console assigned in the inspector, this falls back to one on the same object; if
        // none is found there either, OnGUI draws nothing.
        if (console == null)
        {
            console = GetComponent<GUIConsole>();
        }
    }
    /// <summary>
    /// Gui描画のコールバック
    /// </summary>
    private void OnGUI()
    {
        if (console != null)
        {
            string title = string.Format("Console:{0}", console.isShow);
            
            // ボタンが押されたら表示状態を反転する
            if (GUI.Button(_buttonRect, title))
            {
                if (console.isShow)
                {
                    console.Hide();
                }
                else
                {
                    console.Show();
                }
            }
        }
    }
}
