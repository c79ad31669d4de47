/*
 * Steps through sprites paired with descriptions by index. nextStep advances up to the last
 * sprite, then hides the panel and resets to the first step for the next showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    public int currentStep;

    public Sprite[] sprites;
    public string[] descriptions;
    public Image currentImage;
    public Text currentDescription;

    public int maxStep = 3;

    

    // Use this for initialization
    void Start()
    {
        // Overrides the inspector value with the last sprite index. This needs at least one
        // sprite, and at least as many descriptions as sprites.
        maxStep = sprites.Length - 1;
        init();
        

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void nextStep()
    {
        if (currentStep < maxStep)
        {
            currentStep++;
            currentImage.sprite = sprites[currentStep];
            currentDescription.text = descriptions[currentStep];
        }
        else
        {
            hide();
            init();
        }
    }

    public void init()
    {
        currentStep = 0;
        currentImage.sprite = sprites[currentStep];
        currentDescription.text = descriptions[currentStep];
    }
}
