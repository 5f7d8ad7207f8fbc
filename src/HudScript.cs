/*
 * Keeps one list of action names per colour and shows each list as a line of text on a matching UI
 * object. UpdateText toggles an action in the named colour's list, then rebuilds that colour's
 * text from the list in order. It adds the action if it is absent and removes it if present. Reset
 * empties all six lists and all six texts. Start must have run before either method is called,
 * because Start creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudScript : MonoBehaviour
{
    // Prefab object for the Hud to display actions on
    public GameObject redText;
    public GameObject blueText;
    public GameObject greenText;
    public GameObject greyText;
    public GameObject yellowText;
    public GameObject pinkText;

    /// <summary>
    /// Each list holds actions in the order they were first added. An action appears at most once,
    /// because UpdateText removes an action that is already present instead of adding it again.
    /// </summary>
    List<string> redList;
    List<string> blueList;
    List<string> greenList;
    List<string> yellowList;
    List<string> pinkList;
    List<string> greyList;

    //Start function for initializations
    void Start()
    {
        redList = new List<string>();
        blueList = new List<string>();
        greenList = new List<string>();
        yellowList = new List<string>();
        pinkList = new List<string>();
        greyList = new List<string>();
    }

    //Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Lists and texts are cleared together. If only the texts were cleared, the next UpdateText
    /// would rebuild the old entries back onto the screen.
    /// </summary>
    public void Reset()
    {
        redList.Clear();
        greenList.Clear();
        yellowList.Clear();
        greyList.Clear();
        pinkList.Clear();
        blueList.Clear();

        redText.GetComponent<Text>().text = string.Empty;
        blueText.GetComponent<Text>().text = string.Empty;
        greenText.GetComponent<Text>().text = string.Empty;
        yellowText.GetComponent<Text>().text = string.Empty;
        greyText.GetComponent<Text>().text = string.Empty;
        pinkText.GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Colour strings other than the six handled here are ignored. Example: toggling Jump, then
    /// Left, then Jump for red leaves the red list holding only Left, and the red text shows Left
    /// followed by the separator.
    /// </summary>
    public void UpdateText(string action, string colour)
    {
        if (colour == "red")
        {
            // The text is emptied first and then rebuilt by appending, so entries never pile up
            // across calls.
            redText.GetComponent<Text>().text = string.Empty;
            if (redList.Contains(action))
            {
                redList.Remove(action);
            }
            else
            {
                redList.Add(action);
            }


            foreach(string temp in redList)
            {
                // Every entry, including the last, is followed by the separator, so the line
                // always ends with one.
                redText.GetComponent<Text>().text += temp + " >  ";
            }
        } else if(colour == "blue")
        {
            blueText.GetComponent<Text>().text = string.Empty;
            if (blueList.Contains(action))
            {
                blueList.Remove(action);
            }
            else
            {
                blueList.Add(action);
            }


            foreach (string temp in blueList)
            {
                blueText.GetComponent<Text>().text += temp + " > ";
            }
        } else if (colour == "yellow")
        {
            yellowText.GetComponent<Text>().text = string.Empty;
            if (yellowList.Contains(action))
            {
                yellowList.Remove(action);
            }
            else
            {
                yellowList.Add(action);
            }


            foreach (string temp in yellowList)
            {
                yellowText.GetComponent<Text>().text += temp + " > ";
            }
        } else if (colour == "green")
        {
            greenText.GetComponent<Text>().text = string.Empty;
            if (greenList.Contains(action))
            {
                greenList.Remove(action);
            }
            else
            {
                greenList.Add(action);
            }


            foreach (string temp in greenList)
            {
                greenText.GetComponent<Text>().text += temp + " > ";
            }
        } else if (colour == "grey")
        {
            greyText.GetComponent<Text>().text = string.Empty;
            if (greyList.Contains(action))
            {
                greyList.Remove(action);
            }
            else
            {
                greyList.Add(action);
            }


            foreach (string temp in greyList)
            {
                greyText.GetComponent<Text>().text += temp + " > ";
            }
        } else if (colour == "pink")
        {
            pinkText.GetComponent<Text>().text = string.Empty;
            if (pinkList.Contains(action))
            {
                pinkList.Remove(action);
            }
            else
            {
                pinkList.Add(action);
            }


            foreach (string temp in pinkList)
            {
                pinkText.GetComponent<Text>().text += temp + " > ";
            }
        }
    }
}
