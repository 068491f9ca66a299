/*
 * Smooths a remotely driven object by buffering the last ten received states and, on each physics
 * step, placing it where it was m_InterpolationBackTime seconds ago. SaveNewState pushes the
 * newest state to index 0 and drops any packet whose number isn't higher than the newest one.
 * FixedUpdate interpolates between the two buffered states around the target time. If nothing that
 * recent exists, it extrapolates from the newest state's velocity, for at most
 * m_ExtrapolationLimit seconds.
 */
using UnityEngine;

public class NetworkRigidbody : MonoBehaviour
{
	public float m_InterpolationBackTime;
	public float m_ExtrapolationLimit;
	float counterTimer;
	int counter;
	
	internal struct State
	{
		/// <summary>
		/// Timestamp is the local arrival time, not the sender's clock.
		/// </summary>
		internal long packetNumber;
		internal float timestamp;
		internal Vector3 pos;
		internal Vector3 velocity;
		internal Quaternion rot;
	}
	
	/// <summary>
	/// Index 0 is newest; m_TimestampCount counts valid entries, up to 10.
	/// </summary>
	private State[] m_BufferedState = new State[10];
	int m_TimestampCount = 0;
	
	void Awake () 
	{
		counter = 0;
		counterTimer = 0.0f;
		m_TimestampCount = 0;
		m_InterpolationBackTime = NetworkOptions.m_InterpolationBackTime;
		m_ExtrapolationLimit = NetworkOptions.m_ExtrapolationLimit; 
	}
	
	
	public void SaveNewState (Vector3 pos, Quaternion rot, Vector3 velocity, long packetNumber )
	{	  
		// Packet numbers must rise; with 12 newest, 12 or 11 is ignored. The zeroed buffer means a
		// first packet numbered 0 or less is also ignored.
		if (m_BufferedState[0].packetNumber >= packetNumber) {
			return;
		}
		// Shifting drops the oldest entry.
		for (int i = m_BufferedState.Length - 1; i >= 1; i--) {
			m_BufferedState [i] = m_BufferedState [i - 1];
		}

		State state;
		state.timestamp = Time.timeSinceLevelLoad;
		state.packetNumber = packetNumber;
		state.pos = pos;
		state.velocity = velocity;
		state.rot = rot;
		m_BufferedState [0] = state;

		m_TimestampCount = Mathf.Min (m_TimestampCount + 1, m_BufferedState.Length);
		// counterTimer grows in FixedUpdate; the first call after a second passes logs the count
		// and restarts it.
		if (counterTimer < 1)
		{
			counter++;
		}
		else
		{
			Debug.Log(this.gameObject.name + "'s receive rate is "+ counter);
			counter = 0;
			counterTimer = 0.0f;
		}
	}

	void FixedUpdate ()
	{
		counterTimer += Time.fixedDeltaTime;
		// Example: at 10.00 s with 0.09 back time, the target is 9.91 s.
		double interpolationTime = Time.timeSinceLevelLoad - m_InterpolationBackTime;
		if (m_BufferedState [0].timestamp > interpolationTime) {
			for (int i = 0; i < m_TimestampCount; i ++) 
			{
				// Walks from newest to oldest to the first state at or before the target, falling
				// back to the oldest valid one.
				if (m_BufferedState [i].timestamp <= interpolationTime || i == m_TimestampCount - 1)
				{
					// rhs is the next newer state; at i = 0 both are the same state.
					State rhs = m_BufferedState [Mathf.Max (i - 1, 0)];
					State lhs = m_BufferedState [i];
					double timeDifference = rhs.timestamp - lhs.timestamp;  
					float t = 0.0F;
					// Example: lhs 9.88, rhs 9.94, target 9.91 gives t = 0.5. Lerp and Slerp clamp
					// t, so the oldest-state fallback snaps to that state.
					if (timeDifference > 0.0001) {
						t = (float)((interpolationTime - lhs.timestamp) / timeDifference);
					}    
					transform.position = Vector3.Lerp (lhs.pos, rhs.pos, t);   
					transform.localRotation = Quaternion.Slerp (lhs.rot, rhs.rot, t);        
					return;
				}
			}
		}
		else
		{
			State latest = m_BufferedState [0];
			float extrapolationTime = (float)(interpolationTime - latest.timestamp);
			// Example: newest at 9.85, target 9.91 gives 0.06 < 0.15, so the object moves by
			// velocity times 0.06; past the limit the transform is left as is.
			if (extrapolationTime < m_ExtrapolationLimit) {
				transform.position = latest.pos + latest.velocity * extrapolationTime;
				transform.rotation = latest.rot;
			}
		}
	}
}
