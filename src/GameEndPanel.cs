/*
 * Panel exposing mail, rate and reset buttons; behaviour comes from BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndPanel : BasePanel
{
	public Button MailButton;
	public Button RateButton;
	public Button ResetButton;
}
