// Stand-in for the 2D Toolkit (tk2d), which can't run here: an animation library with no
// frames, and a UI item that a host's tap clicks.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour { }

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnClick;

    // What a user's tap on the item does.
    public void Click()
    {
        if (OnClick != null)
            OnClick();
    }
}
