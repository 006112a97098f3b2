// Stand-in for the EZ GUI controls, which can't be had here: panels that a manager brings in, text
// labels and toggle buttons, with only the members that SpawnManager calls. Nothing is drawn; the
// host reads what they would show.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIPanelManager : MonoBehaviour
{
    public UIPanel CurrentPanel;

    /// <summary>
    /// Makes the child panel of that name the current one.
    /// </summary>
    public void BringIn(string panelName)
    {
        foreach (Transform child in transform)
        {
            if (child.name == panelName) CurrentPanel = (UIPanel)child.GetComponent("UIPanel");
        }
    }

    /// <summary>
    /// Host: a button takes the current panel away.
    /// </summary>
    public void Dismiss()
    {
        CurrentPanel = null;
    }
}

public class SpriteText : MonoBehaviour
{
    public string Text = "";
}

public class UIStateToggleBtn : MonoBehaviour
{
    /// <summary>
    /// The state that the button shows.
    /// </summary>
    public string state = "";

    public void SetToggleState(string stateName)
    {
        state = stateName;
    }
}
