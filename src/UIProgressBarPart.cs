/*
 * One progress bar segment that stores an integer value, shows it as text and exposes its image to
 * other code.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIProgressBarPart : MonoBehaviour
{
	#region SerializeField

	[SerializeField] protected TMP_Text      m_Info;
	[SerializeField] protected Image      m_Image;
	[SerializeField] protected int        m_Value;

	[SerializeField] protected UISpriteAssetReference reference;

	#endregion

	public Image Image => m_Image;
	private void Awake()
	{
		// The sprite reference is optional and is loaded once, in Awake.
		if (reference)
		{
			reference.LoadObject();
		}
	}
	public virtual int GetValue()
	{
		return m_Value;
	}

	public virtual void SetValue(int value)
	{
		m_Value = value;
		m_Info.text = value.ToString();
	}
}
