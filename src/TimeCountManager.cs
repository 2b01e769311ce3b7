using UnityEngine;

/// <summary>
/// Sorgt für den Timecounter bei den Gegner. Die Zeit läuft nur wenn der AI Path nicht geblockt ist.
/// </summary>
public class TimeCountManager 
{
	/* ###### PRIVATE -> Variablen ###### */
	private float m_fStartTime;
	private float m_fPauseTime;
	
	/* ###### PUBLIC -> Variablen/Methoden/Eigenschaften ###### */	
	/// <summary>
	/// Methode abfragen checken wie viel Zeit vergangen ist.
	/// </summary>
	public float TimePassed
	{
		get
		{
			// Example: Time.time 10, started at 4, m_fPauseTime 0 gives 6 seconds passed.
			return Time.time-m_fStartTime - m_fPauseTime;
		}
	}
	
	/// <summary>
	/// Zählt die Zeit t.
	/// </summary>
	public void Start()
	{
		// Calling Start again restarts the count from the current time, without earlier pauses.
		this.m_fStartTime = Time.time;
		this.m_fPauseTime = 0;
	}
	
	/// <summary>
	/// Pause the count for this frame
	/// </summary>
	public void Pause()
	{
		this.m_fPauseTime += Time.deltaTime;
	}
}
