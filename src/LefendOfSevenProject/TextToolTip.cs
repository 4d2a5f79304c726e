/*
 * Shows a text popup through the static script. callTextToolTip writes the message into
 * textToDisplay, then clones the template under the template's own parent and activates the clone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
	public class TextToolTip : MonoBehaviour
	{
		public GameObject toolTipObject;
		public Text textToDisplay;

		public static TextToolTip script;

		private void Awake()
		{
			script = this;
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update ()
		{
		}
		public void callTextToolTip(string m_textoToDisplay)
		{
			textToDisplay.text = m_textoToDisplay;
			GameObject newToolTip = Instantiate (toolTipObject.gameObject, toolTipObject.transform.parent.transform);
			newToolTip.gameObject.SetActive(true);
		}
	}
}
