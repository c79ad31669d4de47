/*
 * Animates a Text from one number to another by adding a fixed integer step each frame while
 * running, then snaps to the target and calls the optional callback. startRun sizes the step from
 * the frame time at the moment it is called, so the run lasts about timeRun only if later frames
 * take as long.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberRunning : MonoBehaviour {
    public Text text;
    public double numFrom;
    public double numTo;
    public string prefix;
    public string suffix;
    public float timeRun;
    public bool isDotFormat;

    System.Action _callback;
    /// <summary>
    /// The per-frame step, which is negative when counting down; _isRunning gates Update.
    /// </summary>
    int _offset;
    bool _isRunning;

	// Use this for initialization
	void Start () {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (_isRunning)
        {
            // Counting up steps until one more step would reach the target, then snaps. For
            // example, 0 to 100 with step 2 goes 2, 4, … 98, then 100.
            if (_offset > 0)
            {
                if (numFrom < numTo - _offset)
                {
                    numFrom += _offset;
                }
                else
                {
                    numFrom = numTo;
                    _isRunning = false;
                    if (_callback != null)
                    {
                        _callback();
                    }
                }
            }
            else
            {
                // Counting down mirrors this, since numTo - _offset lies above numTo. For example,
                // 100 to 0 with step -2 stops stepping at 2 and snaps to 0.
                if (numFrom > numTo - _offset)
                {
                    numFrom += _offset;
                }
                else
                {
                    numFrom = numTo;
                    _isRunning = false;
                    if (_callback != null)
                    {
                        _callback();
                    }
                }
            }

            text.text = prefix + getNumberStr(numFrom) + suffix;
        }
	}

    public void startRun(double numFrom, double numTo, float timeRun, System.Action cb = null)
    {
        this.numFrom = numFrom;
        this.numTo = numTo;
        // The step is the range divided by the expected frame count; e.g. 0 to 100 over 1 s at
        // 0.02 s per frame gives 100 / 50 = 2. The cast truncates, so a range smaller than the
        // frame count gives 0, which is bumped to ±1 below.
        _offset = (int) ((numTo - numFrom) / (timeRun / Time.deltaTime));
        if(_offset == 0 && this.numFrom < this.numTo)
        {
            _offset = 1;
        }
        else if(_offset == 0 && this.numFrom > this.numTo)
        {
            _offset = -1;
        }
        _isRunning = true;
        _callback = cb;
        Debug.Log("numFrom :: " + numFrom);
        Debug.Log("numTo :: " + numTo);
        Debug.Log("offset :: " + _offset);

        // Equal from and to values leave the step at 0, and the callback runs here at once; the
        // run then only sets the text.
        if(_offset == 0 && cb != null) {
            _callback = null;
            cb();
        }
    }

    public void setText(string txt)
    {
        text.text = txt;
    }

    public void setPrefix(string txt)
    {
        prefix = txt;
    }

    public void setSuffic(string txt)
    {
        suffix = txt;
    }

    string getNumberStr(double number)
    {
        // Dot format goes through CommonFunction.getNumberDot; otherwise the double's default
        // string is used.
        if (isDotFormat)
            return CommonFunction.getNumberDot(number);

        return number + string.Empty;
    }
}
