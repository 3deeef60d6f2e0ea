using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types its lines into the Text on this object, a few characters per second. Advance finishes the
/// line being typed, or else starts the next line; after the last line it does nothing.
/// </summary>
public class Typewriter : MonoBehaviour
{
    public string[] lines;
    public float charactersPerSecond = 20f;

    private Text theText;
    private int currentLine;
    private float charactersShown;

    private void Start()
    {
        theText = GetComponent<Text>();
        theText.text = string.Empty;
    }

    private void Update()
    {
        if (currentLine >= lines.Length)
        {
            return;
        }
        charactersShown = Mathf.Min(charactersShown + Time.deltaTime * charactersPerSecond, lines[currentLine].Length);
        theText.text = lines[currentLine].Substring(0, (int)charactersShown);
    }

    public void Advance()
    {
        if (currentLine >= lines.Length)
        {
            return;
        }
        if (charactersShown < lines[currentLine].Length)
        {
            charactersShown = lines[currentLine].Length;
        }
        else if (currentLine < lines.Length - 1)
        {
            currentLine++;
            charactersShown = 0f;
        }
    }
}
