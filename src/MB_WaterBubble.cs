/*
 * A rising bubble that waits a random delay, appears at a random x with random scale and speed,
 * climbs until its y reaches m_positionYMax, then hides and restarts. Update runs this state cycle
 * only while the game is playing, or has ended without pause, and relies on Start having found the
 * game.
 */
using UnityEngine;

public class MB_WaterBubble : MonoBehaviour {
	public enum MB_BubbleState {
		MB_BubbleDisable,
		MB_BubbleAlive,
		MB_BubbleDie,
		MB_BubbleDead,
	};

	public int
		m_positionYMax = 50,
		m_timerWaitMax = 3,
		m_speedMax;

	MB_Game 		m_game;
	MB_BubbleState 	m_state;

	float
		m_stateTime,
		m_speed,
		m_timerWait;

	Vector3 m_positionStart;

	public void Start () {
		m_game = (MB_Game)FindObjectOfType(typeof(MB_Game));

		m_positionStart = transform.localPosition;

		renderer.enabled = false;
	}
	
	public MB_BubbleState GetState() {
		return m_state;
	}
	
	public void SetState(MB_BubbleState state) {
		m_state = state;
		m_stateTime = 0;
	}

	/// <summary>
	/// A zero timer draws a random head start, which then counts up to m_timerWaitMax, so the real
	/// delay is the difference: with max 3 and a draw of 1.2, the bubble shows after 1.8 seconds.
	/// </summary>
	public void InitBubble() {
		if (m_timerWait == 0) {
			m_timerWait = Random.Range(0.1f, m_timerWaitMax);
			
			renderer.enabled = false;
		}
		m_timerWait += Time.deltaTime;
		if (m_timerWait >= m_timerWaitMax) {
			transform.localPosition = new Vector3(Random.Range(-200.0f, 200.0f),
                                                  m_positionStart.y,
											      m_positionStart.z);

            // Size falls between half and all of the texture's width.
            float scale = Random.Range(0.5f * renderer.material.mainTexture.width,
                                       1.0f * renderer.material.mainTexture.width);
            
			transform.localScale = new Vector3(scale, scale, scale);
			m_speed = Random.Range(m_speedMax - m_speedMax * 0.5f, m_speedMax);
			
			SetState(MB_BubbleState.MB_BubbleAlive);
			renderer.enabled = true;
		}
	}
	
	public void Update () {
		if (m_game.IsPlaying() || (!m_game.GetPause() && m_game.GetState() == MB_Game.MB_GameState.MB_GameStateEnd)) {
			m_stateTime += Time.deltaTime;
			switch (m_state) {
			    case MB_BubbleState.MB_BubbleDisable:
				    InitBubble();
				    break;
			    case MB_BubbleState.MB_BubbleAlive:
				    transform.localPosition += new Vector3(0, m_speed*Time.deltaTime, 0);
				    if (transform.localPosition.y >= m_positionYMax) {
					    SetState(MB_BubbleState.MB_BubbleDie);
				    }
				    break;
			    // Die lasts one frame, then Dead hides the bubble and clears the timer so the next
			    // wait is drawn.
			    case MB_BubbleState.MB_BubbleDie:
				    SetState(MB_BubbleState.MB_BubbleDead);
				    break;
			    case MB_BubbleState.MB_BubbleDead:
				    m_timerWait = 0;
				    renderer.enabled = false;
				    SetState(MB_BubbleState.MB_BubbleDisable);
				    break;
			}
		}
	}
}
