using UnityEngine;

namespace Template
{
	/// <summary>
	/// A panel that opens and closes with the effects its keys name in EditorUtils; closed, its
	/// GameObject is inactive.
	/// </summary>
	public class DefaultPanel : MonoBehaviour
	{
		[SerializeField]
		private string OpenEffectKey = "None";
		[SerializeField]
		private string CloseEffectKey = "None";

		public void OpenPanel()
		{
			gameObject.SetActive(true);
			EditorUtils.GetPanelEffectByKey(OpenEffectKey).Play(this, () => { });
		}

		public void ClosePanel()
		{
			EditorUtils.GetPanelEffectByKey(CloseEffectKey).Play(this, () => gameObject.SetActive(false));
		}
	}
}
