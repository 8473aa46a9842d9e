/*
 * A single-field text box that takes focus when its own collider is clicked and loses it when the
 * click lands elsewhere or Escape is pressed. While it has focus, its backing object is shown.
 * Typed characters are appended, and text is word-wrapped across up to maxLines lines using
 * per-line character counts and last-space positions. Awake must run before Initiate or ClearText,
 * because it allocates the arrays they index.
 */
using UnityEngine;

[System.Serializable]
public class TextArea : MonoBehaviour
{
    public Collider areaCollider;

    public GUIText gUIText;

    public GameObject backing;

    public Camera hUDCam;

    public GameObject globalFunctions;

    private Component globalGameControls;

    private bool typeActive;

    private Ray ray;

    private RaycastHit hit;

    /// <summary>
    /// Bits 19 and 20 are set, so the ray considers layers 19 and 20 only.
    /// </summary>
    private int layerMask = (int) Mathf.Pow(2f, 19f) + (int) Mathf.Pow(2f, 20f);

    private GameObject
        hitObject;

    public bool defaultActive;

    public int lineCharLimit = 23;

    public int maxLines = 2;

    private string inputString = "Something";

    /// <summary>
    /// A 1-based count of lines in use, so lineChars[lines - 1] is the line being typed on.
    /// </summary>
    private int lines = 1;

    private int[] lineChars;

    /// <summary>
    /// Index in inputString of the last space on each line, or -1 when the line has none.
    /// </summary>
    private int[] lastSpaces;

    private string newstring;

    private int tempChars;

    public void Awake()
    {
        globalGameControls = globalFunctions.GetComponent(typeof (GlobalGameControls));
        lineChars = new int[maxLines];
        lastSpaces = new int[maxLines];
    }

    public void Initiate()
    {
        ClearText();
        typeActive = defaultActive;
        // Reallocating zeroes every line's count, while ClearText only resets the first.
        lineChars = new int[maxLines];
        backing.SetActive(typeActive);
    }

    public void ClearText()
    {
        inputString = string.Empty;

            // With -1, wrapping a full line inserts a bare newline rather than moving a word.
            for (int i = 0; i < lastSpaces.Length; i++)
                lastSpaces[i] = -1;

        lines = 1;
        lineChars[0] = 0;
        UpdateText();
    }

    public void UpdateText()
    {
        gUIText.text = inputString;
    }

    /// <summary>
    /// Wrapping keeps the space before each inserted newline, so words stay separated here.
    /// </summary>
    public string GetPureString()
    {
        return inputString.Replace("\n", string.Empty);
    }

    public void Update()
    {
        ray = hUDCam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 1000f, layerMask)) {
            hitObject = hit.transform.gameObject;
            // Click on self to enable
            if (Input.GetMouseButtonDown(0)) {
                if (!typeActive && hitObject == areaCollider.gameObject) {
                    typeActive = true;
                    backing.SetActive(true);
                }

                // Click outside of self to disable
                if (typeActive && hitObject != areaCollider.gameObject) {
                    typeActive = false;
                    backing.SetActive(false);
                }
            }
        } else {
            // Click outside of self to disable
            if (Input.GetMouseButtonDown(0) && typeActive) {
                typeActive = false;
                backing.SetActive(false);
            }
        }

        if (typeActive) {
            foreach (char character in Input.inputString) {
                // Backspace - Remove the last character
                if (character == "\b"[0]) {
                    // Backspacing at the start of a wrapped line first steps back over the
                    // newline. It then recomputes that line's last space from the whole string.
                    if (inputString.EndsWith("\n") && lines > 1) {
                        inputString = inputString.Remove(inputString.Length - 1);
                        lines--;

                        lastSpaces[lines - 1] = inputString.LastIndexOf(" "[0]);
                    }

                    // A zero count on the current line blocks deletion.
                    if (inputString.Length > 0 && lineChars[lines - 1] != 0) {
                        inputString = inputString.Remove(inputString.Length - 1);
                        lineChars[lines - 1] -= 1;
                    }

                    if (inputString.Length == 0)
                        lastSpaces[0] = -1;

                    UpdateText();
                } else if (character != "\n"[0] && character != "\r"[0] && lineChars[lines - 1] <= lineCharLimit && lines <= maxLines) {
                    if (inputString.Length > 0 && lines < maxLines && lineChars[lines - 1] >= lineCharLimit) {
                        if (lastSpaces[lines - 1] >= 0) {
                            newstring = inputString.Remove(0, lastSpaces[lines - 1] + 1);
                            tempChars = newstring.Length;
                            inputString = inputString.Remove(lastSpaces[lines - 1]);
                            inputString += " \n" + newstring;
                        } else {
                            inputString += "\n";
                            tempChars = 0;
                        }
                        lines++;
                        // Add the number of chars carried over to the new line
                        lineChars[lines - 1] = tempChars;
                    }

                    inputString += character;
                    // Add one to each line's chars
                    lineChars[lines - 1]++;

                    UpdateText();
                    if (character == " "[0])
                        lastSpaces[lines - 1] = inputString.Length - 1;
                }
            }

            // Escape to remove focus from the text box
            if (Input.GetKeyDown(KeyCode.Escape)) {
                typeActive = false;
                backing.SetActive(false);
            }
        }
    }
}
