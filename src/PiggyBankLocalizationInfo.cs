/*
 * Builds localized piggy bank texts by fetching a format string by key and sheet, then filling it
 * with current, bounds and derived values.
 */
using System;
using UnityEngine;

[Serializable]
public class PiggyBankLocalizationInfo
{
	[SerializeField] protected int m_Min;
	[SerializeField] protected int m_Max;
	protected int m_Current;
	[SerializeField] protected string m_SheetKey;
	[SerializeField] protected string m_MainDescriptionKey;
	[SerializeField] protected string m_ConfirmDescriptionKey;

	public int Current
	{
		get { return m_Current; }
		set { m_Current = value; }
	}

	public string MainDescription
	{
		// Slots: {0} current, {1} min, {2} max, {3} max minus current, {4} current minus min; e.g.
		// 30 within 10..50 gives 20 and 20.
		get { return string.Format(Language.Get(m_MainDescriptionKey, m_SheetKey), m_Current, m_Min, m_Max, m_Max - m_Current, m_Current - m_Min); }
	}

	public string ConfirmDescription
	{
		get { return string.Format(Language.Get(m_ConfirmDescriptionKey, m_SheetKey), m_Current, m_Min, m_Max, m_Max - m_Current, m_Current - m_Min); }
	}
}
