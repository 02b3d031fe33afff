// Stand-in for NGUI's UISpriteAnimation and UITextList: settings and lines kept as data; nothing is animated or
// drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";

    public bool loop = true;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }
}

public class UITextList : MonoBehaviour
{
    private readonly List<string> lines = new List<string>();

    /// <summary>The lines added since the last Clear.</summary>
    public IList<string> paragraphs
    {
        get { return lines; }
    }

    public void Add(string text)
    {
        lines.Add(text);
    }

    public void Clear()
    {
        lines.Clear();
    }
}
