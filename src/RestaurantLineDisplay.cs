using UnityEngine;

public class RestaurantLineDisplay : MonoBehaviour
{
    public static RestaurantLineDisplay Instance;
    public UnityEngine.UI.Text lineDisplayText;

    void Awake()
    {
        Instance = this;
        // The display starts out showing the current queue level.
        lineDisplayText.text = PatronQueue.Level.ToString();
    }
    //Change the text that is displayed on the line display
    public void ChangeLineDisplayText(string text)
    {
        if (lineDisplayText)
        {
            lineDisplayText.text = text;
        }
    }
}
