using System;

/// <summary>
/// What a popup shows: its texts, up to three buttons with their actions, the back-key action and
/// its size.
/// </summary>
public class UIWindowInfo
{
    public string Title;
    public string Content;
    public bool UseMargin;

    public bool LBActive;
    public bool MBActive;
    public bool RBActive;

    public string LBttnText;
    public string MBttnText;
    public string RBttnText;

    public Action LBttnAction;
    public Action MBttnAction;
    public Action RBttnAction;
    public Action BackAction;

    public int WidthSize;
    public int HeightSize;
}
