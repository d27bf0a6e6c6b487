/*
 * Plays a random clip for the current animation when an animation event fires. It plays only once
 * the GameController's locations are applied and the active skin mesh is on screen. Visibility
 * comes from VisibleMesh components on the skinned meshes. A context-menu command removes the old
 * ones and adds a fresh one to every child skinned mesh.
 */
using System;
using UnityEngine;

public class RandomAudioPlayAnimEvent : MonoBehaviour
{
	[SerializeField]
	private AnimationNameSounds[] states;

	[SerializeField]
	private Animator animator;

	private string currentAnimName;

	public VisibleMesh[] visibleMesh;

	private VisibleMesh[] visibleMeshesTMP;

	public RandomAudioPlayAnimEvent()
	{
	}

	private bool IsActiveSkinVisible()
	{
		bool result = false;
		// The result is the isOn flag of the last active entry; for example, with meshes
		// [inactive, active and visible, active and hidden] it is false, and with none active it
		// is false.
		for (int i = 0; i < this.visibleMesh.Length; i++)
		{
			if (this.visibleMesh[i] != null && this.visibleMesh[i].gameObject.activeSelf)
			{
				result = this.visibleMesh[i].isOn;
			}
		}
		return result;
	}

	public void PlayAnimationEventSound()
	{
		if (!MonoSingleton<GameController>.HasInstance || !MonoSingleton<GameController>.Instance.Locations.IsApplied)
		{
			return;
		}
		if (this.visibleMesh != null && this.IsActiveSkinVisible())
		{
			if (this.animator != null)
			{
				AnimatorClipInfo[] currentAnimatorClipInfo = this.animator.GetCurrentAnimatorClipInfo(0);
				this.currentAnimName = currentAnimatorClipInfo[0].clip.name;
			}
			// Every state whose animName equals the current clip name plays a sound, so duplicate
			// entries each play once.
			for (int i = 0; i < this.states.Length; i++)
			{
				if (this.currentAnimName == this.states[i].animName && this.animator != null && this.states[i] != null)
				{
					// One entry is drawn at random; if it has an empty source nothing plays, and
					// no other entry is tried.
					int num = UnityEngine.Random.Range(0, this.states[i].assetBundleSounds.Length);
					if (!string.IsNullOrEmpty(this.states[i].assetBundleSounds[num].m_Source))
					{
						// The state's volumeScale is passed as the UI sound volume.
						MonoSingleton<AudioManager>.Instance.PlayUISound(this.states[i].assetBundleSounds[num].GetSource(), this.states[i].volumeScale, true);
					}
				}
			}
		}
	}

	[ContextMenu("CreateVisibleMeshInstanceAndFill")]
	public void CreateVisibleMeshInstanceAndFill()
	{
		this.RamoveVisibleMesh();
		this.animator = base.gameObject.GetComponent<Animator>();
		SkinnedMeshRenderer[] componentsInChildren = base.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		this.visibleMesh = null;
		this.visibleMesh = new VisibleMesh[componentsInChildren.Length];
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// The old VisibleMesh components were destroyed first, so each skinned mesh object
			// gets one fresh component that GetComponent then returns.
			componentsInChildren[i].gameObject.AddComponent<VisibleMesh>();
			this.visibleMesh[i] = componentsInChildren[i].gameObject.GetComponent<VisibleMesh>();
		}
	}

	private void RamoveVisibleMesh()
	{
		this.visibleMeshesTMP = base.GetComponentsInChildren<VisibleMesh>(true);
		for (int i = 0; i < this.visibleMeshesTMP.Length; i++)
		{
			if (this.visibleMeshesTMP != null)
			{
				VisibleMesh visibleMesh = this.visibleMeshesTMP[i];
				// DestroyImmediate also works in edit mode, where the context-menu command runs.
				UnityEngine.Object.DestroyImmediate(visibleMesh);
			}
		}
	}
}
