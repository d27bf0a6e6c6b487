using UnityEngine;

/// <summary>
/// The character walking the line event's progress lines: it stands on a line's platform and
/// jumps from a finished line to the next.
/// </summary>
public abstract class UILineEventCharacter : MonoBehaviour
{
    public virtual void AttachToPlatform(UILineProgress line)
    {
        transform.position = line.CharacterPoint.position;
    }

    public abstract void Jump(UILineProgress from);
}
