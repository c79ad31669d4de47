/*
 * Switches a tab between its active and inactive child objects and tints the optional label; Start
 * applies the inspector value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabHeader : MonoBehaviour
{

    public bool active;

    public GameObject objActive;
    public GameObject objInActive;

    public Text text;

    // Use this for initialization
    void Start()
    {
        setActive(active);
    }

    public void setActive(bool isActive)
    {
        active = isActive;
        objActive.SetActive(active);
        objInActive.SetActive(!active);

        if(text != null) {
            text.color = active ? GameConfig.mainColor : GameConfig.disableColor;
        }

        
    }
}
