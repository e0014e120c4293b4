/*
 * Panel holding a holder object and a value label; behaviour comes from BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnHintPanel : BasePanel
{
	public GameObject Holder;
	public Text ValueText;
}
