using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlGameScene : MonoBehaviour {

	/// <summary>
	/// Loads the gameplay scene by name; the name must match a scene in the build settings.
	/// </summary>
	public void Play () {
		SceneManager.LoadScene("Gameplay");
	}
}
