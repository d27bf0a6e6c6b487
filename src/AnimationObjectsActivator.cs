using UnityEngine;

/// <summary>
/// Maps animation names to props and hides them all at start.
/// </summary>
public class AnimationObjectsActivator : MonoBehaviour {
    [System.Serializable]
    public struct AnimationObjectData
    {
        public string animName;
        public GameObject gObject;
    }

    public AnimationObjectData[] animObjects;
    public bool OnlyOneObjActive = true;//only one object must be activ for each animation name

	// Use this for initialization
	public void Start () {
        foreach (AnimationObjectData aobj in animObjects)
        {
            if (aobj.gObject == null)
                continue;

            aobj.gObject.SetActive(false);
        }
    }

    public void SetActiveGameObject(string animName, bool isActive)
    {
        foreach (AnimationObjectData aobj in animObjects)
        {
            if (aobj.gObject == null)
                continue;
            // When OnlyOneObjActive is set, every other object is turned off first, so at most the
            // named entries remain on.
            if(OnlyOneObjActive)
                aobj.gObject.SetActive(false);//setting to false all gameobjects(for one specific animation or all of them)

            // Throws if an entry with a non-null object has a null animName.
            if(aobj.animName.Equals(animName))//then trying to set specific gameobject
                aobj.gObject.SetActive(isActive);
        }
    }

    public void DeactivateAll()
    {
        foreach (AnimationObjectData aobj in animObjects)
        {
            if (aobj.gObject == null)
                continue;

            aobj.gObject.SetActive(false);
        }
    }
}
