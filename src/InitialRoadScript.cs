/*
 * Puts this road 18 units back, then hides it four seconds after the game starts.
 */
using UnityEngine;

public class InitialRoadScript : MonoBehaviour
{
	bool isInitialized;

	void Start()
	{
		transform.position = Vector3.back * 18;
	}

	void Update()
    {
		if (!isInitialized && GameManager.Instance.IsGameStarted)
		{
			// The flag stops Invoke from being scheduled again on later frames.
			isInitialized = true;
			Invoke("Disable", 4);
		}
	}

	void Disable()
	{
		gameObject.SetActive(false);
	}
}
