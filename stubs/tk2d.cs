// Stand-in for the 2D Toolkit add-on: sprites that keep their tint and the name of the sprite they show (nothing is
// drawn), a UI item that takes touches from the host and sends its messages by name, and an empty sprite collection.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public string spriteName { get; private set; }

    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    // The sprite's size in world units before scaling, set by the scene.
    public Vector3 dimensions;

    public Bounds GetBounds()
    {
        var scale = transform.localScale;
        return new Bounds { size = new Vector3(dimensions.x * scale.x, dimensions.y * scale.y, 0f) };
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public bool IsPressed { get; private set; }

    public void TouchDown()
    {
        IsPressed = true;
        Send(SendMessageOnDownMethodName);
    }

    public void TouchUp()
    {
        IsPressed = false;
        Send(SendMessageOnUpMethodName);
        Send(SendMessageOnClickMethodName);
    }

    void Send(string methodName)
    {
        if (!string.IsNullOrEmpty(methodName))
            (sendMessageTarget ?? gameObject).SendMessage(methodName);
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour { }
