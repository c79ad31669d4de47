/*
 * Shows one ball entry in the store: a sprite tinted by id, a status label, and a price panel.
 * setInfo fills the entry. updateState changes only the label and the price panel. selectBall
 * handles a click by buying the ball with diamonds if it is still locked, then moving the
 * "Selected" state from the old ball to this one. Entries are looked up by the object name
 * "BallSelected" plus id, so each entry's GameObject must be named that way.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallInfo : MonoBehaviour
{

    public enum BALL_STATUS
    {
        LOCKED, UNSELECTED, SELECTED
    }

    public Text selectedText;
    public Text priceText;
    public Image img;
    public GameObject priceObj;
    public int price;
    public int id;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setInfo(int id, int price, Sprite sprite, BALL_STATUS status)
    {
        this.id = id;
        this.price = price;
        img.sprite = sprite;
        // The tint is chosen by id modulo 10. For example, id 23 uses ballsColor[3], so ids 3, 13
        // and 23 share a colour.
        img.color = GameStatic.ins.storeController.ballsColor[id % 10];

        // if balls locked, show Locked and price
        if (status == BALL_STATUS.LOCKED && this.price != 0)  //un-lock
        {
            priceText.text = price + string.Empty;
            selectedText.text = "Locked";
            priceObj.SetActive(true);
        }
        else if (status == BALL_STATUS.SELECTED) // selected
        {
            selectedText.text = "Selected";
            priceObj.SetActive(false);
        }
        else
        {
            selectedText.text = string.Empty;
            priceObj.SetActive(false);
        }
    }

    public void updateState(BALL_STATUS status)
    {
        if (status == BALL_STATUS.LOCKED)  //un-lock
        {
            selectedText.text = "Locked";
            priceObj.SetActive(true);
        }
        else if (status == BALL_STATUS.SELECTED) // selected
        {
            selectedText.text = "Selected";
            priceObj.SetActive(false);
        }
        else
        {
            selectedText.text = string.Empty;
            priceObj.SetActive(false);
        }
    }

    public void selectBall()
    {
        // Clicking the ball that is already selected only plays the click sound.
        int ballSelect = GameStatic.getBallSelected();
        GameSounds.ins.playButtonClick();
        if (ballSelect != id)
        {
            GameObject ball = GameObject.Find("BallSelected" + id);
            BallInfo ballInfo = ball.GetComponent<BallInfo>();
            if (!GameStatic.isUnlockBall(id))
            {
                // Example: with 150 diamonds and price 100, the balance drops to 50, the ball is
                // unlocked and the store counter is refreshed. With 80 diamonds, the method
                // returns and the selection stays unchanged.
                if (GameStatic.getNumDiamond() >= ballInfo.price)
                {
                    GameStatic.addDiamond(-ballInfo.price);
                    GameStatic.unLockBall(id);
                    GameStatic.ins.storeController.updateDiamondNum(GameStatic.getNumDiamond());
                }
                else
                {
                    Debug.Log("Not enough diamond!");
                    return;
                }
            }
            // The saved selection is read again before saveBallSelected, so it still names the
            // previous ball. Saving first would make this lookup find the new ball.
            GameObject ballBefore = GameObject.Find("BallSelected" + GameStatic.getBallSelected());
            BallInfo ballBeforeInfo = ballBefore.GetComponent<BallInfo>();
            ballBeforeInfo.updateState(BALL_STATUS.UNSELECTED);    // update get ball to old ball
            GameStatic.saveBallSelected(id);

            ballInfo.updateState(BALL_STATUS.SELECTED);    // set new ball selected
        }
    }
}
