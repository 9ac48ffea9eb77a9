// Stand-in for NGUI's UILabel: a label whose text, when it changes, is written to the console as
// "name: text". That is how the example shows the HUD.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string shownText;

    public string text
    {
        get { return shownText; }
        set
        {
            if (value != shownText)
            {
                shownText = value;
                Console.WriteLine(name + ": " + value);
            }
        }
    }
}
